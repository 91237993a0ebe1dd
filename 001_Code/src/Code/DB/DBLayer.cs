/*
 * Reads and writes the app's SQLite resume database, which is a single file under local
 * application data that CreateDB copies from the app package when it is missing. Each query method
 * builds its own short-lived connection from DataBaseDirectory, opening it read-only for lookups
 * and read-write for saves. The Get...Model methods split a flat ResumeDetails record into Resume,
 * Firm and ContactPerson objects. InsertResumeTest then matches the firm and contact person by
 * name substring, writes them through DBInsert, and inserts a resume row that references their
 * ids. AddApplications drives that chain with generated sample data, and SaveUserData keeps one
 * user row and then refreshes App.User.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Helper;
using ResumeManagerApp.Code.Models;
using Microsoft.Data.Sqlite;
using System.Globalization;
using UnitTestProject;

namespace ResumeManagerApp.Code.DB
{
    /// <summary>
    /// Definition of database access methods
    /// </summary>
    public class DBLayer
    {
        /// <summary>
        /// SqLite Database
        /// </summary>
        public static string DataBaseDirectory
        {
            get
            {
                // Returns the full path of the database file itself, not a folder, and every
                // method that opens a connection uses it as the data source.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BewNetDB.db3");
            }
        }

        /// <summary>
        /// Gebietsschema-CurrencySymbol
        /// </summary>
        public static string CurrencySymbol => NumberFormatInfo.CurrentInfo.CurrencySymbol;

        /// <summary>
        /// Documents Directory
        /// </summary>
        public static string DocsDirectory
        {
            get
            {
                string docsDirectoryName = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // Creates the Docs subfolder whenever the property is read, so the returned path
                // always points to an existing folder; the result ends with a slash, ready for a
                // file name to be appended.
                if (!Directory.Exists(docsDirectoryName + @"/Docs"))
                {
                    Directory.CreateDirectory(docsDirectoryName + @"/Docs");
                }

                return docsDirectoryName + @"/Docs/";
            }
        }

        /// <summary>
        /// Creates SQLite Database
        /// </summary>
        /// <returns>Boolean</returns>
        public static async Task<bool> CreateDB()
        {
            try
            {
                // The copy only happens when the file is absent, so an existing database is never
                // overwritten by the packaged one.
                if (File.Exists(DataBaseDirectory) == false)
                {
                    // write output stream to file
                    FileStream writeStream = new(DataBaseDirectory, FileMode.OpenOrCreate, FileAccess.Write);
                    // read input stream from file
                    await using Stream readStream = await FileSystem.OpenAppPackageFileAsync("BewNetDB.db3");

                    // Copies the packaged database into the new file; the false result tells the
                    // caller the database has just been created rather than found.
                    InputOutput.ReadWriteStream(readStream, writeStream);
                    return false;
                }
                return true;
            }
            catch (IOException)
            {
            }
            // This line is reached only after a caught IOException during the copy, and it reports
            // true, the same answer as for an existing file.
            return true;
        }

        /// <summary>
        /// Resume model
        /// </summary>
        /// <param name="resumeDetails">Resume details object</param>
        /// <returns></returns>
        public static Resume GetResumeModel(ref ResumeDetails resumeDetails)
        {
            // The result stays null for null input; only resume-level fields and the firm and
            // contact ids are copied, so ResumeDetails.DateResume is not carried into the model.
            Resume model = null;

            if (resumeDetails != null)
            {
                model = new Resume
                {
                    Id = resumeDetails.ID,
                    FirmId = resumeDetails.FirmId,
                    CPId = resumeDetails.CPId,
                    StateId = resumeDetails.StateId,
                    Title = resumeDetails.ResumeTitle,
                    ReferenceNumber = resumeDetails.ReferenceNumber,
                    Site = resumeDetails.Site,
                    Url = resumeDetails.Url,
                    Salary = resumeDetails.Salary,
                    DateStart = resumeDetails.DateStart,
                    Comment = resumeDetails.Comment
                };
            }

            return model;
        }

        /// <summary>
        /// Firm model
        /// </summary>
        /// <param name="resumeDetails">Resume details object</param>
        /// <returns></returns>
        public static Firm GetFirmModel(ref ResumeDetails resumeDetails)
        {
            // Firm takes its own id from FirmId and its contact link from CPId; the address fields
            // are copied one-to-one, and null input yields null.
            Firm model = null;

            if (resumeDetails != null)
            {
                model = new Firm
                {
                    Id = resumeDetails.FirmId,
                    CpId = resumeDetails.CPId,
                    Name = resumeDetails.FirmName,
                    Street = resumeDetails.Street,
                    HouseNumber = resumeDetails.HouseNumber,
                    PostalCode = resumeDetails.PostalCode,
                    City = resumeDetails.City,
                    LocalArea = resumeDetails.LocalArea,
                    ZIPPlus4Code = resumeDetails.ZIPPlus4Code,
                    PostBox = resumeDetails.PostBox,
                    PostCode8 = resumeDetails.PostCode8,
                    Country = resumeDetails.Country
                };
            }

            return model;
        }

        /// <summary>
        /// Contact person model
        /// </summary>
        /// <param name="resumeDetails">Resume details object</param>
        /// <returns></returns>
        public static ContactPerson GetContactPersonModel(ref ResumeDetails resumeDetails)
        {
            // The contact's Id comes from CPId, so it lines up with the CPId carried by the resume
            // and firm models built from the same record.
            ContactPerson model = null;

            if (resumeDetails != null)
            {
                model = new ContactPerson
                {
                    Id = resumeDetails.CPId,
                    FirstName = resumeDetails.ContactPersonFirstName,
                    LastName = resumeDetails.ContactPersonLastName,
                    Salutation = resumeDetails.Salutation,
                    Position = resumeDetails.ContactPersonPosition,
                    Phone = resumeDetails.Phone,
                    EMail = resumeDetails.EMail
                };
            }

            return model;
        }

        /// <summary>
        /// Validate resumes exist
        /// </summary>
        /// <returns></returns>
        public static bool ValidateResumesExist()
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            using var sqliteCon = new SqliteConnection(connectionStringBuilder.ConnectionString);
            // Only rows with IsDeleted = 0 are counted, so a database holding only soft-deleted
            // resumes reports false; ReadOnly mode does not create a missing file, and with no try
            // block any SqliteException reaches the caller.
            string selectQuery = @"SELECT COUNT(*) FROM view_resumes_cp WHERE IsDeleted = 0";
            sqliteCon.Open();
            SqliteCommand command = new(selectQuery, sqliteCon);
            int exists = Convert.ToInt32(command.ExecuteScalar());

            return exists > 0;
        }

        /// <summary>
        /// Validate if a firm exists
        /// </summary>
        /// <param name="firm">Firm object</param>
        /// <param name="count">Number of resumes that connect to the firm</param>
        /// <returns></returns>
        public static Firm ValidateIfFirmExists(ref Firm firm, out object count)
        {
            // A null count means that no firm matched or that the query failed.
            count = null;
            try
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new()
                {
                    DataSource = DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadOnly
                };
                using var sqliteCon = new SqliteConnection(connectionStringBuilder.ConnectionString);
                // An empty or null postal code is searched as "1" instead.
                string zipCode1 = string.IsNullOrEmpty(firm.PostalCode) ? "1" : firm.PostalCode;
                // The stored Name only has to contain the given name; a null name becomes an empty
                // parameter, which gives LIKE '%%' and so matches every firm with that postal
                // code.
                string selectQuery = "SELECT ID FROM tbl_firms WHERE Name like '%' || @name || '%' AND PostalCode1 = @postalCode";
                sqliteCon.Open();
                SqliteCommand command = new(selectQuery, sqliteCon);
                command.Parameters.AddWithValue("@name", firm.Name ?? string.Empty);
                command.Parameters.AddWithValue("@postalCode", zipCode1);
                // ExecuteScalar returns the first column of the first row, or null when nothing
                // matches; Convert.ToInt32(null) is 0, so 0 means not found, and if several firms
                // match, the first returned row wins.
                int firmId = Convert.ToInt32(command.ExecuteScalar());
                if (firmId > 0)
                {
                    // The found id is written back into the caller's firm through the ref
                    // parameter; InsertResumeTest then passes it on to
                    // ValidateIfContactPersonExists and DBInsert.
                    firm.Id = firmId;
                    command = new SqliteCommand("SELECT COUNT(*) FROM tbl_resumes WHERE Firm_Id = " + firmId, sqliteCon);
                    // count holds the number of resume rows that reference this firm, as the boxed
                    // value the provider returns.
                    count = command.ExecuteScalar();
                }

                sqliteCon.Close();
            }
            catch (SqliteException)
            {
            }

            // After a SqliteException the firm comes back with its incoming id and count stays
            // null.
            return firm;
        }

        /// <summary>
        /// Validate if a contact person exists
        /// </summary>
        /// <param name="contactPerson">Contact person object</param>
        /// <param name="firmId">Firm Id</param>
        /// <param name="count">Number of resumes that connect to the firm</param>
        /// <returns></returns>
        public static ContactPerson ValidateIfContactPersonExists(ref ContactPerson contactPerson, int firmId, out object count)
        {
            count = null;
            try
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new()
                {
                    DataSource = DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadOnly
                };
                using var sqliteCon = new SqliteConnection(connectionStringBuilder.ConnectionString);
                // The query searches the firm-to-contact view, limited to the given firm id, for a
                // contact whose first and last names contain the given names; null names become
                // empty and match any value.
                string selectQuery = "SELECT CP_Id FROM view_firm_cp WHERE FirstName LIKE '%' || @firstName || " +
                                     "'%' AND LastName LIKE '%' || @lastName || '%' AND Id = " + firmId;
                sqliteCon.Open();
                SqliteCommand command = new(selectQuery, sqliteCon);
                command.Parameters.AddWithValue("@firstName", contactPerson.FirstName ?? string.Empty);
                command.Parameters.AddWithValue("@lastName", contactPerson.LastName ?? string.Empty);
                // The same rule applies here: no matching row converts to 0 and leaves the contact
                // untouched.
                int cpId = Convert.ToInt32(command.ExecuteScalar());
                if (cpId > 0)
                {
                    contactPerson.Id = cpId;
                    command = new SqliteCommand("SELECT COUNT(*) as Q FROM tbl_resumes WHERE CP_Id = " +
                                                cpId, sqliteCon);
                    // count holds the number of resume rows that reference this contact person.
                    count = command.ExecuteScalar();
                }

                sqliteCon.Close();
            }
            catch (SqliteException)
            {
            }

            // When nothing matches or the query fails, the contact keeps the Id it came in with.
            return contactPerson;
        }

        /// <summary>
        /// Save user data
        /// </summary>
        /// <param name="user">User data</param>
        public static void SaveUserData(User user)
        {
            if (user != null)
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new()
                {
                    DataSource = DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite,
                };

                try
                {
                    using var sqliteCon = new SqliteConnection(connectionStringBuilder.ConnectionString);
                    sqliteCon.Open();
                    string sqlQuery = "SELECT COUNT(*) as Q FROM tbl_user_data";
                    SqliteCommand command = new(sqlQuery, sqliteCon);
                    int numberOfRows = Convert.ToInt32(command.ExecuteScalar());

                    // The table is treated as holding a single user row: a count of 0 inserts it,
                    // and a count of 1 updates the row whose Id is 1.
                    switch (numberOfRows)
                    {
                        case 0:
                            sqlQuery = "INSERT INTO tbl_user_data (FirstName, LastName, Street, MobilePhone, LandlinePhone, HouseNumber, PostalCode1, City, ZIPPlus4Code, PostBox, PostCode8, LocalArea, Country, DefaultAppTitle) VALUES(@firstName, @lastName, @street, @mobilePhone, @landlinePhone, @houseNumber, @postalCode, @city, @zipPlus4Code, @postBox, @postCode8, @localArea, @country, @defaultAppTitle)";
                            break;
                        case 1:
                            sqlQuery = "UPDATE tbl_user_data SET FirstName = @firstName, LastName = @lastName, Street = @street, MobilePhone = @mobilePhone, LandlinePhone = @landlinePhone, HouseNumber = @houseNumber, PostalCode1 = @postalCode, City = @city, ZIPPlus4Code = @zipPlus4Code, PostBox = @postBox, PostCode8 = @postCode8, LocalArea = @localArea, Country = @country, DefaultAppTitle = @defaultAppTitle WHERE Id = 1";
                            break;
                    }

                    command = new(sqlQuery, sqliteCon);
                    // Null properties are sent as DBNull.Value.ToString(), which is an empty
                    // string, so these columns get empty text rather than SQL NULL.
                    command.Parameters.AddWithValue("@firstName", user.FirstName ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@lastName", user.LastName ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@street", user.Street ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@mobilePhone", user.MobilePhone ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@landlinePhone", user.LandlinePhone ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@houseNumber", user.HouseNumber ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@postalCode", user.PostalCode ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@city", user.City ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@localArea", user.LocalArea ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@zipPlus4Code", user.ZIPPlus4Code ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@postBox", user.PostBox ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@postCode8", user.PostCode8 ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@country", user.Country ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@defaultAppTitle", user.DefaultAppTitle ?? DBNull.Value.ToString());

                    command.ExecuteNonQuery();

                    sqliteCon.Close();

                    // App.User is reloaded after the connection has closed, so it reflects the row
                    // just written; a SqliteException raised earlier skips both the write and this
                    // refresh.
                    App.User = DBSelect<object>.SelectUser();
                }
                catch (SqliteException)
                {
                }
            }
        }

        /// <summary>
        /// Insert resume test
        /// </summary>
        /// <param name="resumeDetails">Resume details object</param>
        /// <returns></returns>
        public static int InsertResumeDetailsTest(ref ResumeDetails resumeDetails)
        {
            // The result is 0 for null input or a failed insert; otherwise it is the rowid of the
            // new resume.
            int resumeId = 0;

            if (resumeDetails != null)
            {
                // The three models share the ids from resumeDetails: the resume carries FirmId and
                // CPId, and the firm carries its own id plus CPId.
                Resume resume = GetResumeModel(ref resumeDetails);
                Firm firm = GetFirmModel(ref resumeDetails);
                ContactPerson contactPerson = GetContactPersonModel(ref resumeDetails);

                resumeId = InsertResumeTest(resume, firm, contactPerson);
            }

            return resumeId;
        }

        /// <summary>
        /// Resume insert test
        /// </summary>
        /// <param name="resume">Resume object</param>
        /// <param name="firm">Firm object</param>
        /// <param name="contactPerson">Contact person object</param>
        /// <returns></returns>
        private static int InsertResumeTest(Resume resume, Firm firm, ContactPerson contactPerson)
        {
            int resumeId = 0;

            if (resume != null)
            {
                // No Mode is set, so the provider's default read-write-create mode applies, unlike
                // the read-only lookups.
                SqliteConnectionStringBuilder connectionStringBuilder = new()
                {
                    DataSource = DataBaseDirectory
                };

                try
                {
                    using var sqliteCon = new SqliteConnection(connectionStringBuilder.ConnectionString);
                    SqliteCommand command = new("INSERT INTO tbl_resumes (Firm_Id, State_Id, CP_Id, DateResume, Title, ReferenceNumber, Site, Url, Salary, DateStart, Comment, IsDeleted) VALUES (@firm_id, @state_id, @cp_id, @dateResume, @title, @referenceNumber, @site, @url, @salary, @dateStart, @comment, @isDeleted)", sqliteCon)
                    {
                        CommandType = System.Data.CommandType.Text
                    };
                    // Order matters here: the firm must be matched first because the contact
                    // lookup filters on firm.Id, and InsertFirm needs the contact id that
                    // InsertContactPerson returns; the resume counts are discarded.
                    firm = ValidateIfFirmExists(ref firm, out var _);
                    contactPerson = ValidateIfContactPersonExists(ref contactPerson, firm.Id, out var _);
                    var cpId = DBInsert<object>.InsertContactPerson(contactPerson);
                    var firmId = DBInsert<object>.InsertFirm(firm, cpId);

                    // The salary text is normalised by Functions.RepairNumber and, when numeric,
                    // rewritten as a whole number with format "0". For example, a repaired value
                    // of "4500" is stored as "4500", and non-numeric text is stored as repaired.
                    string resumeSalary = Convert.ToString(resume.Salary);
                    if (!string.IsNullOrEmpty(resumeSalary))
                    {
                        resumeSalary = Functions.RepairNumber(resumeSalary);

                        if (Functions.IsNumeric(resumeSalary))
                        {
                            resumeSalary = $"{ Convert.ToInt32(resumeSalary):0}";
                        }
                    }

                    command.Parameters.AddWithValue("@firm_id", firmId);
                    // Every resume inserted here gets the poslan state, whatever resume.StateId
                    // holds.
                    command.Parameters.AddWithValue("@state_id", (int)DBEnums.EnumResumeState.poslan);
                    command.Parameters.AddWithValue("@cp_id", cpId);
                    // The resume date is derived from DateStart: the value is formatted with the
                    // current culture's "d" pattern, parsed back, and moved 21 days earlier. A
                    // start 10 days after an application therefore stores a resume date 11 days
                    // before that application.
                    command.Parameters.AddWithValue("@dateResume", DateTime.Parse(string.Format("{0:d}", resume.DateStart)).Subtract(TimeSpan.FromDays(21)));
                    command.Parameters.AddWithValue("@title", resume.Title ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@referenceNumber", resume.ReferenceNumber ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@site", resume.Site ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@url", resume.Url ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@salary", resumeSalary ?? DBNull.Value.ToString());
                    // DateStart is stored as short-date text in the current culture, so the text
                    // format depends on the culture at insert time.
                    command.Parameters.AddWithValue("@dateStart", string.Format("{0:d}", resume.DateStart));
                    command.Parameters.AddWithValue("@comment", resume.Comment ?? DBNull.Value.ToString());
                    // A value of 0 keeps the new row visible to the IsDeleted = 0 filter in
                    // ValidateResumesExist.
                    command.Parameters.AddWithValue("@isDeleted", 0);

                    // The connection is opened only now, after the lookup calls above have opened
                    // and closed their own connections.
                    sqliteCon.Open();

                    command.ExecuteNonQuery();
                    // last_insert_rowid is tracked per connection, so it must run on sqliteCon
                    // right after the insert to return this resume's id.
                    SqliteCommand lastInsert = new("select last_insert_rowid()", sqliteCon);
                    resumeId = Convert.ToInt32(lastInsert.ExecuteScalar());

                    sqliteCon.Close();
                }
                catch (SqliteException)
                {
                }
            }

            return resumeId;
        }

        /// <summary>
        /// Add new resume applications for unit test
        /// </summary>
        public static void AddApplications()
        {
            // The dates start 90 days back, and each of the two passes first adds 7 days. That
            // gives application dates 83 and 76 days ago and start dates 73 and 66 days ago.
            DateTime applicationDate = DateTime.Now.Subtract(TimeSpan.FromDays(90));

            for (int i = 0; i < 2; i++)
            {
                applicationDate = applicationDate.AddDays(7);
                // GetResumeModel does not copy DateResume, so the stored resume dates are
                // DateStart minus 21 days, here 94 and 87 days ago; time of day is lost through
                // ToShortDateString.
                ResumeDetails resumeDetails = new()
                {
                    ResumeTitle = UnitTestAddApplications.GetAppTitles(),
                    FirmName = UnitTestAddApplications.GetCompany(),
                    EMail = UnitTestAddApplications.GetEMail(),
                    DateResume = applicationDate.ToShortDateString(),
                    DateStart = applicationDate.AddDays(10).ToShortDateString()
                };

                // The returned resume id is ignored, so a failed insert shows up only as a missing
                // row.
                InsertResumeDetailsTest(ref resumeDetails);
            }
        }
    }
}
