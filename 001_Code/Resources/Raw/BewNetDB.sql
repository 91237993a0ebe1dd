-- Schema script of BewNetDB.db3, the app package file that DBLayer.CreateDB copies on first start:
--   sqlite3 BewNetDB.db3 < BewNetDB.sql
-- It holds what the code reads before App.InitDB runs the DBManager steps; the columns and tables that DBManager adds
-- (Name_<language>, Country, LocalArea, ZIPPlus4Code, PostBox, PostCode8, PostalCode1, DefaultAppTitle,
-- PopUpMessageDate, tbl_resume_docs, tbl_jobs_exchange, tbl_job_offers, tbl_app_settings, the StartView setting)
-- are left to it. Dates are stored as text in the user's short date format.
CREATE TABLE tbl_contact_persons (
  Id INTEGER PRIMARY KEY, FirstName VARCHAR (50), LastName VARCHAR (50), Salutation VARCHAR (15),
  Position VARCHAR (50), Phone VARCHAR (30), EMail VARCHAR (100), Comment VARCHAR);
CREATE TABLE tbl_firms (
  Id INTEGER PRIMARY KEY, CP_Id INTEGER REFERENCES tbl_contact_persons (Id), Name VARCHAR (100), Comment VARCHAR,
  AddedOn DATE, Street VARCHAR (50), HouseNumber VARCHAR (10), PostalCode INTEGER, City VARCHAR (50));
-- state ids: 1-6 events of an application (options), 7 reminder, 8 no answer, 9 rejection, 10 not sent, 11 sent,
-- 12 employment; Name is German, Name_en the fallback of languages without a column of their own, and the texts of
-- it/fr/es (those of DBManager) are there already, so that a device language changed later finds its column
CREATE TABLE tbl_states (Id INTEGER PRIMARY KEY, Name VARCHAR (30), Name_en VARCHAR (30), Name_it VARCHAR (30),
  Name_fr VARCHAR (30), Name_es VARCHAR (30));
CREATE TABLE tbl_resumes (
  Id INTEGER PRIMARY KEY, Firm_Id INTEGER REFERENCES tbl_firms (Id), State_Id INTEGER REFERENCES tbl_states (Id),
  CP_Id INTEGER REFERENCES tbl_contact_persons (Id), DateResume DATE, Title VARCHAR (100), ReferenceNumber VARCHAR (50),
  Site VARCHAR (100), Url VARCHAR (256), Salary VARCHAR (20), DateStart DATE, Comment VARCHAR,
  IsDeleted INTEGER NOT NULL DEFAULT 0, RemainderSetDate DATE);
CREATE TABLE tbl_resume_states (Id INTEGER PRIMARY KEY, Resume_Id INTEGER REFERENCES tbl_resumes (Id),
  State_Id INTEGER REFERENCES tbl_states (Id), Date DATE);
CREATE TABLE tbl_firm_contacts (Id INTEGER PRIMARY KEY, Resume_Id INTEGER REFERENCES tbl_resumes (Id),
  Firm_Id INTEGER REFERENCES tbl_firms (Id), Date DATE);
CREATE TABLE tbl_user_data (Id INTEGER PRIMARY KEY, FirstName VARCHAR (50), LastName VARCHAR (50), Street VARCHAR (50),
  MobilePhone VARCHAR (30), LandlinePhone VARCHAR (30), HouseNumber VARCHAR (10), PostalCode INTEGER, City VARCHAR (50));
CREATE TABLE tbl_user_settings (Id INTEGER PRIMARY KEY, Name VARCHAR (30), Value VARCHAR (30));
-- replaced at first start by DBManager.AlterViewResumesCP, which drops it first
CREATE VIEW view_resumes_cp AS SELECT tbl_contact_persons.FirstName, tbl_contact_persons.LastName,
  tbl_contact_persons.Salutation, tbl_contact_persons.Position, tbl_contact_persons.Phone, tbl_contact_persons.EMail,
  tbl_contact_persons.Comment AS CPComment, tbl_firms.Name AS FirmName, tbl_firms.Street, tbl_firms.HouseNumber,
  tbl_firms.PostalCode, tbl_firms.City, tbl_firms.Comment AS FirmComment, tbl_resumes.Id, tbl_resumes.Firm_Id,
  tbl_resumes.CP_Id, tbl_resumes.State_Id, tbl_resumes.Title, tbl_resumes.ReferenceNumber, tbl_resumes.Site,
  tbl_resumes.Url, tbl_resumes.Salary, tbl_resumes.Comment AS ResumeComment, tbl_resumes.DateResume,
  tbl_resumes.DateStart, tbl_resumes.IsDeleted
  FROM tbl_contact_persons INNER JOIN tbl_resumes ON tbl_contact_persons.Id = tbl_resumes.CP_Id
  INNER JOIN tbl_firms ON tbl_firms.Id = tbl_resumes.Firm_Id;
-- the contact person of each firm (DBLayer.ValidateIfContactPersonExists)
CREATE VIEW view_firm_cp AS SELECT tbl_firms.Id, tbl_firms.Name, tbl_firms.CP_Id, tbl_contact_persons.FirstName,
  tbl_contact_persons.LastName
  FROM tbl_firms INNER JOIN tbl_contact_persons ON tbl_contact_persons.Id = tbl_firms.CP_Id;
INSERT INTO tbl_states (Id, Name, Name_en, Name_it, Name_fr, Name_es) VALUES
 (1, 'Eingangsbestätigung am', 'Confirmation of receipt on', 'Conferma di ricevimento il', 'Confirmation de réception le', 'Confirmación de recepción el'),
 (2, 'Tel. Interview am', 'Phone interview on', 'Tel. intervista su', 'Tel. interview sur', 'Tel. entrevista en'),
 (3, 'Vorstellungsgespräch am', 'Interview on', 'Intervista su', 'Interview sur', 'Entrevista en'),
 (4, 'Antwort der Firma am', 'Response of the company on', 'Risposta dall''azienda su', 'Réponse de la société sur', 'Respuesta de la empresa en'),
 (5, 'Anfrage an die Firma am', 'Inquiry to the company on', 'Richiesta all''azienda su', 'Demande à l''entreprise le', 'Solicitud a la empresa el'),
 (6, 'Meine Antwort am', 'My response on', 'La mia risposta su', 'Ma réponse sur', 'Mi respuesta en'),
 (7, 'Erinnerung am', 'Reminder on', 'Promemoria attivo', 'Rappel sur', 'Recordatorio en'),
 (8, 'Keine Antwort', 'No answer', 'Nessuna risposta', 'Pas de réponse', 'Sin respuesta'),
 (9, 'Absage', 'Rejection', 'Cancellazione', 'Annulation', 'Cancelación'),
 (10, 'Nicht gesendet', 'Not sent', 'Non inviato', 'Pas envoyé', 'No enviado'),
 (11, 'Gesendet', 'Sent', 'Inviato', 'Envoyé', 'Enviado'),
 (12, 'Anstellung', 'Employment', 'Occupazione', 'Emploi', 'Empleo');
-- the settings DBSelect.SelectUserSettings reads (days, switches, index of the salary range)
INSERT INTO tbl_user_settings (Name, Value) VALUES
 ('CheckJobOfferTerm', '14'), ('ResumeTerm', '60'), ('CalculateRouteOn', 'True'), ('CheckJobOfferOn', 'False'),
 ('ResumeTermOn', 'False'), ('SalaryBenchmark', '0');
