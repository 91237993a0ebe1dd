/*
 * Writes changes to the application's SQLite database: job offers, search agents, user and app
 * settings, resumes with their firm and contact person, resume states, reminder dates and the
 * pop-up message date. Each method that touches the database builds a read-write connection string
 * from DBLayer.DataBaseDirectory, opens its own connection, runs one UPDATE and closes it, so no
 * two calls share a connection or a transaction. A resume edit enters through UpdateResumeDetails,
 * which splits a ResumeDetails into resume, firm and contact person models, then updates the firm,
 * the contact person and the resume row in that order. SqliteException is caught everywhere; only
 * UpdateAppSettings and the private UpdateResume turn it into a false result, the rest swallow it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Microsoft.Data.Sqlite;

using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.Models;

using Newtonsoft.Json;

namespace ResumeManagerApp.Code.DB
{
    /// <summary>
    /// All members are static, and the type parameter is used only as the comment type in
    /// UpdateFirmComment; the code here calls its own helpers and DBSelect through the object
    /// instantiation.
    /// </summary>
    public class DBUpdate<T>
    {
        #region Job Offer

        /// <summary>
        /// Replaces the stored JSON of one job offer row. An id that matches no row updates nothing
        /// and raises no error.
        /// </summary>
        public static void UpdateJobOffer(int id, string json)
        {

            try
            {
                // ReadWrite mode opens an existing database file but does not create one, so a
                // missing file surfaces as a SqliteException that the catch below absorbs.
                SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };
                // The id is an int, so putting it into the SQL text cannot change the statement's
                // shape; the JSON text still goes through a parameter.
                string commandText = $"UPDATE tbl_job_offers SET JSON = @json WHERE Id = {id}";
                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {

                    conn.Open();

                    SqliteCommand command = new SqliteCommand(commandText, conn)
                    {
                        CommandType = CommandType.Text
                    };
                    command.Parameters.AddWithValue("@json", json);

                    command.ExecuteNonQuery();

                    conn.Close();
                }
            }
            catch (SqliteException)
            {
            }
        }
        #endregion

        #region Search Agent

        /// <summary>
        /// Same pattern as UpdateJobOffer, but targets the search agent table; a failure is silent
        /// and the caller cannot tell whether the row changed.
        /// </summary>
        public static void UpdateSearchAgent(int id, string json)
        {
            try
            {
               SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };
                string commandText = $"UPDATE tbl_jobs_exchange SET JSON = @json WHERE Id = {id}";
                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {
                    
                    conn.Open();

                    SqliteCommand command = new SqliteCommand(commandText, conn)
                    {
                        CommandType = CommandType.Text
                    };
                    command.Parameters.AddWithValue("@json", json);
                    command.ExecuteNonQuery();

                    conn.Close();
                }
            }
            catch (SqliteException)
            {
            }
        }
        #endregion

        #region UserSettings

        /// <summary>
        /// Writes one setting value by name, then reloads the whole settings set into
        /// App.UserSetting so the in-memory copy matches the table.
        /// </summary>
        public static UserSetting UpdateUserSettings(string name, string value)
        {
            // This empty instance is what the method returns; the refreshed values are published
            // through App.UserSetting, not through the return value.
            UserSetting userSetting = new();

            try
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };

                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {
                    // Name is the key; a name with no row leaves the table unchanged, and the
                    // reload below still runs.
                    string commandText = "UPDATE tbl_user_settings SET Value = @value WHERE Name = @name";

                    conn.Open();

                    SqliteCommand command = new SqliteCommand(commandText, conn);
                    command.Parameters.AddWithValue("@value", value);
                    command.Parameters.AddWithValue("@name", name);
                    _ = command.ExecuteNonQuery();

                    conn.Close();

                    // Runs only after the UPDATE succeeded, because an exception jumps straight to
                    // the catch and skips the reload.
                    App.UserSetting = DBSelect<object>.SelectUserSettings();
                }
            }
            catch (SqliteException)
            {
            }

            return userSetting;
        }
        #endregion

        #region AppSettings
        /*
         * update content from AppSettings
         */
        public static bool UpdateAppSettings(AppSetting appSetting)
        {
            // The whole AppSetting, Name included, is serialized into the JSON column of the row
            // whose Name matches, so readers can rebuild the object from that column alone.
            try
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };
                string commandText = "UPDATE tbl_app_settings SET JSON = @value WHERE Name = @name";
                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {
                    conn.Open();
                    SqliteCommand command = new SqliteCommand(commandText, conn);
                    command.Parameters.AddWithValue("@name", appSetting.Name);
                    command.Parameters.AddWithValue("@value", JsonConvert.SerializeObject(appSetting)); ;
                    command.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (SqliteException)
            {
                // False tells the caller the write failed; true is returned even when no row had
                // the given name.
                return false;
            }
            return true;
        }
        #endregion

        #region Update Resume

        /// <summary>
        /// A null argument does nothing. Otherwise the three models are pulled from the details and
        /// written together; the bool result of UpdateResume is discarded.
        /// </summary>
        public static void UpdateResumeDetails(ResumeDetails resumeDetails)
        {
            if (resumeDetails != null)
            {
                Resume resume = DBLayer.GetResumeModel(ref resumeDetails);
                Firm firm = DBLayer.GetFirmModel(ref resumeDetails);
                ContactPerson contactPersons = DBLayer.GetContactPersonModel(ref resumeDetails);

                _ = UpdateResume(firm, contactPersons, resume);
            }
        }

        /// <summary>
        /// Returns true for a null resume without touching the database. Firm and contact person
        /// are written first on their own connections and swallow their own errors, so the result
        /// reflects only the tbl_resumes update.
        /// </summary>
        static private bool UpdateResume(Firm firm, ContactPerson contactPerson, Resume resume)
        {
            if (resume != null)
            {
                try
                {
                    SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                    {
                        DataSource = DBLayer.DataBaseDirectory,
                        Mode = SqliteOpenMode.ReadWrite
                    };

                    UpdateFirm(firm);

                    UpdateContactPerson(contactPerson);

                    // Each fragment ends with a space or comma so the concatenation yields valid
                    // SQL; the resume id is interpolated as an integer while all other values are
                    // parameters.
                    string commandText = "UPDATE tbl_resumes SET " +
                        "Title = @title , " +
                        "ReferenceNumber = @referenceNumber , " +
                        "Site = @site , " +
                        "Url = @url , " +
                        "Salary = @salary , " +
                        "DateStart = @dateStart , " +
                        "Comment = @comment , " +
                        "State_Id = @stateId " +
                        $"WHERE Id = {resume.Id}";

                    using SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString);

                    conn.Open();

                    SqliteCommand command = new SqliteCommand(commandText, conn)
                    {
                        CommandType = CommandType.Text
                    };

                    command.Parameters.AddWithValue("@title", resume.Title);
                    // DBNull.Value.ToString() yields an empty string, so a null field is stored as
                    // empty text rather than as SQL NULL.
                    command.Parameters.AddWithValue("@referenceNumber", resume.ReferenceNumber ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@site", resume.Site ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@url", resume.Url ?? DBNull.Value.ToString());
                    // The salary passes through Common.Functions.RepairNumber first; if that
                    // returns null, an empty string is stored instead.
                    command.Parameters.AddWithValue("@salary", Common.Functions.RepairNumber(resume.Salary) ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@dateStart", resume.DateStart ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@comment", resume.Comment ?? DBNull.Value.ToString());
                    command.Parameters.AddWithValue("@stateId", resume.StateId);

                    _ = command.ExecuteNonQuery();
                    conn.Close();
                }
                catch (SqliteException)
                {
                    return false;
                }
            }
            return true;
        }
        public static void UpdateFirm(Firm firm)
        {
            // The two-letter language of the current culture decides which firm columns are
            // written; it is read once so the SQL text and the parameter list below follow the
            // same choice.
            var lang = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            try
            {
                if (firm != null)
                {
                    SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                    {
                        DataSource = DBLayer.DataBaseDirectory,
                        Mode = SqliteOpenMode.ReadWrite
                    };
                    
                    using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                    {
                        // The base statement ends in "@country " with a trailing space, so either
                        // the optional columns or the WHERE clause can be appended directly.
                        string commandText = "UPDATE tbl_firms SET Name = @name, " +
                        "Street = @street, " +
                        "HouseNumber = @houseNumber, " +
                        "PostalCode1 = @postalCode, " +
                        "City = @city, " +
                        "Country = @country ";

                        // For English the four extra address columns are added; both this block
                        // and the parameter block below must test the same condition, or the
                        // command would reference a parameter that was never supplied.
                        if (lang.Equals("en"))
                        {
                            commandText += ", LocalArea = @localArea , " +
                                "ZIPPlus4Code = @zipPlus4Code , " +
                                "PostBox = @postBox , " +
                                "PostCode8 = @postCode8 ";
                        }
                        // The WHERE clause is appended last, after the optional columns, so it
                        // always closes the SET list.
                        commandText += $"WHERE Id = {firm.Id}";

                        conn.Open();

                        SqliteCommand command = new SqliteCommand(commandText, conn);
                        command.Parameters.AddWithValue("@name", firm.Name);
                        command.Parameters.AddWithValue("@street", firm.Street ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@houseNumber", firm.HouseNumber ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@postalCode", firm.PostalCode ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@city", firm.City ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@country", firm.Country ?? DBNull.Value.ToString());

                        if (lang.Equals("en"))
                        {
                            command.Parameters.AddWithValue("@localArea", firm.LocalArea ?? DBNull.Value.ToString());
                            command.Parameters.AddWithValue("@zipPlus4Code", firm.ZIPPlus4Code ?? DBNull.Value.ToString());
                            command.Parameters.AddWithValue("@postBox", firm.PostBox ?? DBNull.Value.ToString());
                            command.Parameters.AddWithValue("@postCode8", firm.PostCode8 ?? DBNull.Value.ToString());
                        }
                        
                        _ = command.ExecuteNonQuery();

                        conn.Close();
                    }
                }
            }
            catch (SqliteException)
            {
            }
        }
        /// <summary>
        /// The comment is passed as a value of type T and handed to the provider unchanged, so what
        /// ends up stored depends on the type the caller instantiates the class with.
        /// </summary>
        public static void UpdateFirmComment(int id, T comment)
        {

            try
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };
                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {
                    string commandText = "UPDATE tbl_firms SET Comment = @comment WHERE Id = @id;";

                    conn.Open();

                    SqliteCommand command = new SqliteCommand(commandText, conn);
                    command.Parameters.AddWithValue("@id", id);
                    command.Parameters.AddWithValue("@comment", comment);

                    _ = command.ExecuteNonQuery();
                    conn.Close();

                }
            }
            catch  (SqliteException)
            {
                
            }
        }

        /// <summary>
        /// Does nothing for a null contact person; otherwise overwrites all six text columns of the
        /// row with the person's id.
        /// </summary>
        static void UpdateContactPerson(ContactPerson contactPerson)
        {
            try
            {
                if (contactPerson != null)
                {
                    SqliteConnectionStringBuilder connectionStringBuilder = new()
                    {
                        DataSource = DBLayer.DataBaseDirectory,
                        Mode = SqliteOpenMode.ReadWrite
                    };
                    using (SqliteConnection conn = new(connectionStringBuilder.ConnectionString))
                    {
                        string commandText = "UPDATE tbl_contact_persons SET FirstName = @firstName , LastName = @lastName , Salutation = @salutation , Position = @position , Phone = @phone , EMail = @email WHERE Id = " + contactPerson.Id;

                        conn.Open();

                        SqliteCommand command = new(commandText, conn);

                        // An empty salutation or one equal to the ChangeResumeSelect resource text
                        // is treated as no salutation; through the fallback below both end up as
                        // an empty string in the table.
                        string salutation = string.IsNullOrEmpty(contactPerson.Salutation) || contactPerson.Salutation.Equals(Resx.AppResource.ChangeResumeSelect) ? null : contactPerson.Salutation;

                        command.Parameters.AddWithValue("@firstName", contactPerson.FirstName ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@lastName", contactPerson.LastName ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@salutation", salutation ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@position", contactPerson.Position ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@phone", contactPerson.Phone ?? DBNull.Value.ToString());
                        command.Parameters.AddWithValue("@email", contactPerson.EMail ?? DBNull.Value.ToString());

                        _ = command.ExecuteNonQuery();
                        conn.Close();

                    }

                }
            }
            catch (SqliteException)
            {
            }
        }

        /// <summary>
        /// Changes only the state of one resume; both values are parameters, and an unknown id
        /// changes nothing.
        /// </summary>
        public static void UpdateResumeState(int resumeId, int stateId)
        {
            string commandText = "UPDATE tbl_resumes SET State_Id = @stateId WHERE Id = @resumeId";

            try
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };
                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {
                    conn.Open();

                    SqliteCommand command = new SqliteCommand(commandText, conn);
                    command.Parameters.AddWithValue("@stateId", stateId);
                    command.Parameters.AddWithValue("@resumeId", resumeId);
                    command.ExecuteNonQuery();

                    conn.Close();
                }
            }
            catch (SqliteException)
            {
            }
        }

        /// <summary>
        /// Moves resumes that are still in the posjet_instituciji state to stateId once at least
        /// days days have passed since their DateResume. Only resumes dated in the current calendar
        /// year are considered, so one dated in the previous December is skipped even if it is old
        /// enough.
        /// </summary>
        public static void UpdateResumeStateRejectAll(int days, int stateId = (int)DBEnums.EnumResumeState.nisam_primljen)
        {
            try
            {
                // The year filter runs over every resume returned by SelectResumes, converting
                // each DateResume text to a DateTime.
                List<ResumeDetails> resumesDetails = DBSelect<object>.SelectResumes()
                .Where(r => Convert.ToDateTime(r.DateResume).Year == DateTime.Now.Year)
                .ToList();

                foreach (var item in resumesDetails)
                {
                    if (item.StateId == (int)DBEnums.EnumResumeState.posjet_instituciji /*State -> Waiting for response*/)
                    {
                        // Whole days are compared: with days = 30, a resume dated 30 days and some
                        // hours ago qualifies, one dated 29 days ago does not.
                        if ((DateTime.Now - Convert.ToDateTime(item.DateResume)).Days >= days)
                        {
                            // Each match is written through UpdateResumeState, which opens a fresh
                            // connection per resume.
                            DBUpdate<object>.UpdateResumeState(item.ID, stateId);
                        }
                    }

                }
            }
            catch (SqliteException)
            {
            }
        }
        /// <summary>
        /// On sets a reminder date on resumes with State_Id 11; Off clears the reminder on every
        /// resume whose State_Id is not 9.
        /// </summary>
        public static void UpdateJobOfferTerm(SwitchState state)
        {
            int days;
            string commandText = null;
            try
            {
                // The command is created without text or connection; both are assigned further
                // down once the branch below has chosen the statement.
                SqliteCommand command = new SqliteCommand(commandText)
                {
                    CommandType = CommandType.Text
                };

                if (state == SwitchState.On)
                {
                    // The term in days comes from the loaded user settings, so App.UserSetting
                    // must be populated before this runs.
                    days = Convert.ToInt32(App.UserSetting.CheckJobOfferTerm);

                    TimeSpan dayspan = new TimeSpan(days, 0, 0, 0);

                    DateTime date = DateTime.Now + dayspan;

                    // A row keeps its reminder if it is already later than the new date; only
                    // empty or earlier reminders are moved forward. With a term of 7, every
                    // matching reminder set for fewer than seven days ahead becomes today plus
                    // seven days.
                    commandText = "UPDATE tbl_resumes SET RemainderSetDate = @remainderSetDate WHERE (RemainderSetDate IS NULL OR RemainderSetDate < @remainderSetDate) AND State_Id = 11";

                    // The yyyy-MM-dd invariant format makes text comparison match date order,
                    // which the "<" in the WHERE clause depends on.
                    command.Parameters.AddWithValue("@remainderSetDate", date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) ?? DBNull.Value.ToString());
                }
                else
                {
                    commandText = "UPDATE tbl_resumes SET RemainderSetDate = @remainderSetDate WHERE State_Id <> 9";
                    // The cleared value is an empty string, not SQL NULL, so the On branch's "IS
                    // NULL" test does not match these rows; their empty text still compares as
                    // lower than any date.
                    command.Parameters.AddWithValue("@remainderSetDate", DBNull.Value.ToString());
                }

                command.CommandText = commandText;

                SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };
                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {
                    // The connection is attached here because the command was built before the
                    // connection existed.
                    command.Connection = conn;
                    conn.Open();
                    command.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (SqliteException)
            {
            }
        }

        /// <summary>
        /// Updates the PopUpMessageDate field in the tbl_user_data database table
        /// with the current date.
        /// </summary>
        public static void UpdatePopUpMessageDate()
        {
            
            try
            {
                SqliteConnectionStringBuilder connectionStringBuilder = new SqliteConnectionStringBuilder
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadWrite
                };
                using (SqliteConnection conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
                {
                    // There is no WHERE clause, so every row in tbl_user_data receives the same
                    // date.
                    string commandText
                        = $"UPDATE tbl_user_data SET PopUpMessageDate = @popUpMessageDate;";

                    conn.Open();

                    SqliteCommand command = new SqliteCommand(commandText, conn);
                    // ToShortDateString uses the current culture, so the stored text format
                    // follows the user's regional settings.
                    command.Parameters.AddWithValue("@popUpMessageDate", DateTime.Now.ToShortDateString());

                    _ = command.ExecuteNonQuery();
                    conn.Close();
                }
            }
            catch (SqliteException)
            {
            }

        }
        #endregion
    }
}
