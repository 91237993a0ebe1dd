/*
 * Writes the app's records into the SQLite database at DBLayer.DataBaseDirectory. Each method
 * opens its own connection and catches only SqliteException, so a failed write shows up as a
 * returned 0, as false, or (for the void methods) not at all. The resume path runs
 * InsertResumeDetails, which splits the details into resume, firm and contact-person models for
 * InsertResume. InsertResume resolves existing firm and contact rows through DBLayer, inserts the
 * contact person, then the firm carrying that contact id, then the resume row pointing at both.
 * The other methods each write a single row: JSON job data, reminder contacts, resume states,
 * documents or app settings.
 */
#region Using Directives

using Microsoft.Data.Sqlite;

using Newtonsoft.Json;

using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;

#endregion

namespace ResumeManagerApp.Code.DB;

/// <summary>
/// T is only the parameter type of the two JSON inserts; the other static methods ignore it, but
/// every call still needs a type argument on the class, e.g.
/// DBInsert&lt;string&gt;.InsertFirm(...).
/// </summary>
public class DBInsert<T>
{
    /// <summary>
    /// The value is bound to the JSON column exactly as passed, with no serialization here, so the
    /// caller must hand over the form that should be stored; any SqliteException is swallowed and
    /// the caller gets no signal.
    /// </summary>
    public static void InsertJobOffer(T json)
    {
        try
        {
            SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
            connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
            // ReadWrite opens an existing database file but never creates one, so a missing file
            // makes Open throw a SqliteException that the catch below absorbs.
            connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

            using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

            string sqlInsert = "INSERT INTO tbl_job_offers (JSON) VALUES(@json); ";
            cnn.Open();
            SqliteCommand? insertCmd = new SqliteCommand(sqlInsert, cnn);
            _ = insertCmd.Parameters.AddWithValue("@json", json);
            _ = insertCmd.ExecuteNonQuery();
            cnn.Close();
        }
        catch (SqliteException)
        {

        }

    }

    /// <summary>
    /// Same single-row insert as InsertJobOffer, but into tbl_jobs_exchange; the value is stored
    /// unchanged and database errors are silently dropped.
    /// </summary>
    public static void InsertSearchAgent(T json)
    {

        try
        {
            SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
            connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
            connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

            using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

            string sqlInsert = "INSERT INTO tbl_jobs_exchange (JSON) VALUES(@json); ";
            cnn.Open();
            SqliteCommand? insertCmd = new SqliteCommand(sqlInsert, cnn);
            _ = insertCmd.Parameters.AddWithValue("@json", json);
            _ = insertCmd.ExecuteNonQuery();
            cnn.Close();

        }
        catch (SqliteException)
        {

        }

    }

    /// <summary>
    /// Returns the new tbl_resumes id, or 0 when resumeDetails is null or InsertResume fails. The
    /// details go by ref to DBLayer's model builders, so anything they assign to that reference is
    /// visible to the caller.
    /// </summary>
    public static int InsertResumeDetails(ref ResumeDetails resumeDetails)
    {
        int resumeId = 0;

        if (resumeDetails != null)
        {
            Resume resume = DBLayer.GetResumeModel(ref resumeDetails);
            Firm firm = DBLayer.GetFirmModel(ref resumeDetails);
            ContactPerson contactPerson = DBLayer.GetContactPersonModel(ref resumeDetails);

            resumeId = InsertResume(resume, firm, contactPerson);
        }

        return resumeId;
    }

    /// <summary>
    /// Order matters: the firm and contact person are resolved before anything is written, and the
    /// contact person is inserted before the firm because the firm row stores CP_Id. The resume id
    /// comes from last_insert_rowid, or is 0 on a null resume or a SqliteException.
    /// </summary>
    private static int InsertResume(Resume resume, Firm firm, ContactPerson contactPerson)
    {
        int cpId;
        int resumeId = 0;

        if (resume is not null)
        {
            // Mode is left at the library default (ReadWriteCreate) here, unlike the other
            // methods, so this connection would create the database file if it were missing.
            SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder() { DataSource = DBLayer.DataBaseDirectory };

            try
            {
                using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

                // build command
                SqliteCommand command = new SqliteCommand("INSERT INTO tbl_resumes (Firm_Id, State_Id, CP_Id, DateResume, Title, ReferenceNumber, Site, Url, Salary, DateStart, Comment, IsDeleted) VALUES (@firm_id, @state_id, @cp_id, @dateResume, @title, @referenceNumber, @site, @url, @salary, @dateStart, @comment, @isDeleted)", cnn)
                {
                    CommandType = System.Data.CommandType.Text
                };

                // The firm is resolved first because the contact-person lookup is keyed by
                // firm.Id. The Id each returns decides whether InsertContactPerson and InsertFirm
                // add a new row (Id 0) or just hand back the existing Id.
                firm = DBLayer.ValidateIfFirmExists(ref firm, out _);
                contactPerson = DBLayer.ValidateIfContactPersonExists(ref contactPerson, firm.Id, out _);

                // Both helpers open and commit on their own connections before this command runs,
                // so their rows are already written even if the resume insert below fails.
                cpId = InsertContactPerson(contactPerson);
                int firmId = InsertFirm(firm, cpId);

                string? salary = resume.Salary;
                if (!string.IsNullOrEmpty(salary))
                {
                    // A repaired salary that passes IsNumeric is rewritten as a plain integer
                    // string; e.g. a repaired value of 04500 is stored as 4500. Non-numeric text
                    // is kept as repaired.
                    salary = Functions.RepairNumber(salary);
                    if (Functions.IsNumeric(salary))
                    {
                        salary = $"{Convert.ToInt32(salary):0}";
                    }
                }

                command.Parameters.AddWithValue("@firm_id", firmId);
                // A new resume always starts in the poslan state, whatever the incoming details
                // hold.
                command.Parameters.AddWithValue("@state_id", (int)DBEnums.EnumResumeState.poslan);
                command.Parameters.AddWithValue("@cp_id", cpId);
                // The "d" format uses the current culture, so the stored text date's layout
                // depends on the machine's regional settings.
                command.Parameters.AddWithValue("@dateResume", string.Format("{0:d}", DateTime.Now.Date));
                // Missing text fields are bound as DBNull.Value.ToString(), which is a string, so
                // the column gets that text rather than a SQL NULL.
                command.Parameters.AddWithValue("@title", resume.Title ?? DBNull.Value.ToString());
                command.Parameters.AddWithValue("@referenceNumber", resume.ReferenceNumber ?? DBNull.Value.ToString());
                command.Parameters.AddWithValue("@site", resume.Site ?? DBNull.Value.ToString());
                command.Parameters.AddWithValue("@url", resume.Url ?? DBNull.Value.ToString());
                command.Parameters.AddWithValue("@salary", salary ?? DBNull.Value.ToString());
                // DateStart uses the same culture-dependent short date format as DateResume.
                command.Parameters.AddWithValue("@dateStart", string.Format("{0:d}", resume.DateStart));
                command.Parameters.AddWithValue("@comment", resume.Comment ?? DBNull.Value.ToString());
                command.Parameters.AddWithValue("@isDeleted", 0);

                // The connection opens only here, after the helper inserts above have finished on
                // their own connections.
                cnn.Open();
                _ = command.ExecuteNonQuery();

                //get last inserted id
                SqliteCommand lastInsert = new SqliteCommand("select last_insert_rowid()", cnn);
                // last_insert_rowid is per connection, so this must run on the same open
                // connection directly after the insert and before Close.
                resumeId = Convert.ToInt32(lastInsert.ExecuteScalar());

                cnn.Close();
            }
            catch (SqliteException)
            {

            }
        }

        return resumeId;
    }

    /// <summary>
    /// A firm with a nonzero Id is returned unchanged without touching the database. Otherwise the
    /// row is inserted, and ExecuteScalar returns MAX(Id) from the SELECT appended to the same
    /// command text. The result is 0 after a SqliteException.
    /// </summary>
    public static int InsertFirm(Firm firm, int cpId)
    {
        int result = 0;

        // The insert's column set depends on the UI language. With a German culture, for example,
        // the code is "de", so LocalArea, ZIPPlus4Code, PostBox and PostCode8 are not stored even
        // when set.
        string language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

        if (firm.Id is 0)
        {
            try
            {
                SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
                connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
                connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

                using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

                string sqlInsert;
                if (language.Equals("en"))
                {
                    sqlInsert = "INSERT INTO tbl_firms (CP_Id, Name, Comment, AddedOn, Street, HouseNumber, PostalCode1, City, LocalArea, ZIPPlus4Code, PostBox, PostCode8, Country) VALUES (@cp_id, @name, @comment, @addedOn, @street, @houseNumber, @postalCode, @city, @localArea, @zipPlus4Code, @postBox, @postCode8 ,@country); SELECT MAX(Id) AS MaxID FROM tbl_firms";
                }
                else
                {
                    sqlInsert = "INSERT INTO tbl_firms (CP_Id, Name, Comment, AddedOn, Street, HouseNumber, PostalCode1, City, Country) VALUES (@cp_id, @name, @comment, @addedOn, @street, @houseNumber, @postalCode, @city, @country); SELECT MAX(Id) AS MaxID FROM tbl_firms";
                }
                cnn.Open();
                SqliteCommand insertCmd = new SqliteCommand(sqlInsert, cnn)
                {
                    CommandType = System.Data.CommandType.Text
                };
                _ = insertCmd.Parameters.AddWithValue("@cp_id", cpId);
                _ = insertCmd.Parameters.AddWithValue("@name", firm.Name);
                _ = insertCmd.Parameters.AddWithValue("@comment", firm.Comment ?? DBNull.Value.ToString());
                // AddedOn is today's date as culture-dependent short-date text.
                _ = insertCmd.Parameters.AddWithValue("@addedOn", DateTime.Now.ToShortDateString());
                _ = insertCmd.Parameters.AddWithValue("@street", firm.Street ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@houseNumber", firm.HouseNumber ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@postalCode", firm.PostalCode ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@city", firm.City ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@country", firm.Country ?? DBNull.Value.ToString());

                // These four parameters exist only in the "en" SQL, so they are added only in that
                // branch.
                if (language.Equals("en"))
                {
                    _ = insertCmd.Parameters.AddWithValue("@localArea", firm.LocalArea ?? DBNull.Value.ToString());
                    _ = insertCmd.Parameters.AddWithValue("@zipPlus4Code", firm.ZIPPlus4Code ?? DBNull.Value.ToString());
                    _ = insertCmd.Parameters.AddWithValue("@postBox", firm.PostBox ?? DBNull.Value.ToString());
                    _ = insertCmd.Parameters.AddWithValue("@postCode8", firm.PostCode8 ?? DBNull.Value.ToString());
                }

                // The INSERT returns no columns, so the scalar comes from the trailing SELECT
                // MAX(Id) that follows it in the same command.
                result = Convert.ToInt32(insertCmd.ExecuteScalar());
                cnn.Close();
            }
            catch (SqliteException)
            {

            }
        }
        else
        {
            return firm.Id;
        }

        return result;
    }

    /// <summary>
    /// Follows the same pattern as InsertFirm: an existing Id is returned directly; otherwise the
    /// contact person is inserted and MAX(Id) of tbl_contact_persons is returned, or 0 on a
    /// SqliteException.
    /// </summary>
    public static int InsertContactPerson(ContactPerson contactPerson)
    {
        int result = 0;

        if (contactPerson.Id is 0)
        {
            try
            {
                SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
                connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
                connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

                using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

                string sqlInsert = "INSERT INTO tbl_contact_persons (FirstName, LastName, Salutation, Position, Phone, EMail, Comment) VALUES (@firstName, @lastName, @salutation, @position, @phone, @email, @comment); SELECT MAX(Id) AS MaxID FROM tbl_contact_persons";
                cnn.Open();
                SqliteCommand insertCmd = new SqliteCommand(sqlInsert, cnn)
                {
                    CommandType = System.Data.CommandType.Text
                };

                string? salutation = contactPerson.Salutation;

                if (salutation is not null)
                {
                    // A salutation equal to the localized AppResource.ChangeResumeSelect text is
                    // treated as unset and bound like any other missing field.
                    if (contactPerson.Salutation.Equals(AppResource.ChangeResumeSelect))
                    {
                        salutation = null;
                    }
                }

                _ = insertCmd.Parameters.AddWithValue("@firstName", contactPerson.FirstName ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@lastName", contactPerson.LastName ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@salutation", salutation ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@position", contactPerson.Position ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@phone", contactPerson.Phone ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@email", contactPerson.EMail ?? DBNull.Value.ToString());
                _ = insertCmd.Parameters.AddWithValue("@comment", contactPerson.Comment ?? DBNull.Value.ToString());

                result = Convert.ToInt32(insertCmd.ExecuteScalar());
                cnn.Close();
            }
            catch (SqliteException)
            {

            }
        }
        else
        {
            return contactPerson.Id;
        }

        return result;
    }

    /// <summary>
    /// Adds one tbl_firm_contacts row dated today. Returns true once the insert has run and false
    /// after a SqliteException; nothing checks that the resume or firm exists.
    /// </summary>
    public static bool InsertResumeRemainderSent(int resumeId, int firmId)
    {
        try
        {
            SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
            connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
            connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

            using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

            string sqlInsert = "INSERT INTO tbl_firm_contacts (Resume_Id, Firm_Id, Date)VALUES(@resume_id, @firm_id, @date)";

            cnn.Open();
            SqliteCommand? insertCmd = new SqliteCommand(sqlInsert, cnn);
            _ = insertCmd.Parameters.AddWithValue("@resume_id", resumeId);
            _ = insertCmd.Parameters.AddWithValue("@firm_id", firmId);
            _ = insertCmd.Parameters.AddWithValue("@date", DateTime.Now.ToShortDateString());

            _ = insertCmd.ExecuteNonQuery();
            cnn.Close();
            return true;
        }
        catch (SqliteException)
        {

        }

        return false;
    }

    /// <summary>
    /// The delete before the insert means setting the same state on a resume twice replaces the
    /// earlier row with the new date instead of adding a second one. The two commands run without a
    /// transaction, so if the insert fails after the delete, the old row is gone and false is
    /// returned.
    /// </summary>
    public static bool InsertResumeStatesOptions(ResumeState resumeState)
    {
        try
        {
            SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
            connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
            connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

            using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

            string sqlDelete = "DELETE FROM tbl_resume_states WHERE Resume_Id = @resume_id AND State_Id = @state_id";

            cnn.Open();
            SqliteCommand? deleteCmd = new SqliteCommand(sqlDelete, cnn);
            _ = deleteCmd.Parameters.AddWithValue("@resume_id", resumeState.ResumeId);
            _ = deleteCmd.Parameters.AddWithValue("@state_id", resumeState.StateId);
            _ = deleteCmd.ExecuteNonQuery();

            SqliteCommand command = new SqliteCommand("INSERT INTO tbl_resume_states (Resume_Id, State_Id, Date) VALUES(@resume_id, @state_id, @date)", cnn);

            _ = command.Parameters.AddWithValue("@resume_id", resumeState.ResumeId);
            _ = command.Parameters.AddWithValue("@state_id", resumeState.StateId);
            // Unlike the other methods, the date comes from the caller and is stored without
            // formatting here.
            _ = command.Parameters.AddWithValue("@date", resumeState.Date);

            _ = command.ExecuteNonQuery();
            cnn.Close();
        }
        catch (SqliteException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns MAX(Id) of tbl_resume_docs read right after the insert, which the caller takes as
    /// the new document's id, or 0 after a SqliteException.
    /// </summary>
    public static int InsertResumeDocument(Document document)
    {
        int documentId = 0;

        try
        {
            SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
            connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
            connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

            using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

            string sqlInsert = "INSERT INTO tbl_resume_docs (Resume_Id, FileName, Date) VALUES(@resume_id, @fileName, @date); SELECT MAX(Id) AS MaxID FROM tbl_resume_docs;";

            cnn.Open();

            SqliteCommand command = new SqliteCommand(sqlInsert, cnn)
            {
                CommandType = System.Data.CommandType.Text
            };

            command.Parameters.AddWithValue("@resume_id", document.ResumeId);
            command.Parameters.AddWithValue("@fileName", document.FileName);
            command.Parameters.AddWithValue("@date", DateTime.Now.ToShortDateString());

            documentId = Convert.ToInt32(command.ExecuteScalar());
            cnn.Close();
        }
        catch (SqliteException)
        {

        }

        return documentId;
    }

    public static bool InsertAppSettings(AppSetting appSetting)
    {
        try
        {
            SqliteConnectionStringBuilder connectionBuilder = new SqliteConnectionStringBuilder();
            connectionBuilder.DataSource = DBLayer.DataBaseDirectory;
            connectionBuilder.Mode = SqliteOpenMode.ReadWrite;

            using SqliteConnection cnn = new SqliteConnection(connectionBuilder.ConnectionString);

            string sqlInsert = "INSERT INTO tbl_app_settings (Name, JSON) VALUES (@name, @json)";

            cnn.Open();
            SqliteCommand? insertCmd = new SqliteCommand(sqlInsert, cnn);
            _ = insertCmd.Parameters.AddWithValue("@name", appSetting.Name);
            // The whole setting, Name included, is serialized with Newtonsoft.Json. This is a
            // plain insert, so a second call with the same name adds another row unless a table
            // constraint rejects it; a rejection surfaces as false.
            _ = insertCmd.Parameters.AddWithValue("@json", JsonConvert.SerializeObject(appSetting));
            _ = insertCmd.ExecuteNonQuery();
            cnn.Close();
        }
        catch (SqliteException)
        {
            return false;
        }

        return true;
    }
}
