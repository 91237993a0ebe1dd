/*
 * Upgrades the app's SQLite database file at DBLayer.DataBaseDirectory in place: adding missing
 * tables and columns, rebuilding a view, copying postal codes into a new column, filling localized
 * state names and seeding settings. Each public method opens its own short-lived connection, and
 * most first ask SQLite whether the target already exists so that repeated calls do nothing.
 * AlterTablesWithPostalCode reuses AddNewColumn, and adding a column to tbl_states goes on to
 * AddLocResumeStates and GetLocResumeStates for the current UI language. SqliteException is caught
 * and dropped throughout, so callers never learn that a step failed; other exception types still
 * propagate.
 */
using System.Data;
using System.Globalization;
using Microsoft.Data.Sqlite;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.DB;

/// <summary>
/// Holds no fields, so instances share nothing; every method rebuilds its connection string from
/// DBLayer.DataBaseDirectory on each call.
/// </summary>
public class DBManager
{
    /// <summary>
    /// Inserts a setting only when no row with that name exists and leaves an existing value
    /// unchanged, so calling twice with the same name and different values keeps the first value.
    /// </summary>
    public void AddNewUserSetting(string settingName, string settingValue)
    {
        bool settingExists = true;

        // ReadWrite mode opens an existing file but never creates one, so a missing database
        // raises SqliteException, which the catch below drops.
        SqliteConnectionStringBuilder connectionStringBuilder = new()
        {
            DataSource = DBLayer.DataBaseDirectory,
            Mode = SqliteOpenMode.ReadWrite
        };

        try
        {
            using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);

            string sqlValidate = "SELECT Name FROM tbl_user_settings WHERE Name = @name";
            conn.Open();
            SqliteCommand validateCommand = new(sqlValidate, conn);
            // A null name is looked up as an empty string here, while the insert below binds
            // settingName as given.
            validateCommand.Parameters.AddWithValue("@name", settingName ?? string.Empty);
            SqliteDataReader readerResult = validateCommand.ExecuteReader();

            // A single Read is enough, because any returned row means the name is taken.
            if (!readerResult.Read())
            {
                settingExists = false;
            }

            conn.Close();

            if (!settingExists)
            {
                string sql = "INSERT INTO tbl_user_settings (Name, Value) VALUES(@name, @value); ";
                conn.Open();
                SqliteCommand command = new(sql, conn);
                command.Parameters.AddWithValue("@name", settingName);
                command.Parameters.AddWithValue("@value", settingValue);
                command.ExecuteNonQuery();
                conn.Close();

                // The cached App.UserSetting is reloaded only after an insert, so it picks up the
                // new row without a reload on the no-op path.
                App.UserSetting = DBSelect<object>.SelectUserSettings();
            }
        }
        catch (SqliteException)
        {
            // ignored
        }
    }

    /// <summary>
    /// Column names and types cannot be bound as SQLite parameters, so they are concatenated into
    /// the ALTER TABLE text; the existence check makes a repeated call a no-op.
    /// </summary>
    public void AddNewColumn(string tableName, string columnName, string dataType)
    {
        SqliteConnectionStringBuilder connectionStringBuilder = new()
        {
            DataSource = DBLayer.DataBaseDirectory
        };

        try
        {
            if (!ValidateIfColumnExists((tableName), (columnName)))
            {
                using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);

                // For tbl_states, the new column is also filled with translated state names once
                // it exists.
                if (tableName.Equals("tbl_states"))
                {
                    // Gives the current UI culture's two-letter language code, for example "fr".
                    string loc = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                    string sqlAddNewColumn = "ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + dataType +
                                             ";";
                    conn.Open();
                    new SqliteCommand(sqlAddNewColumn, conn).ExecuteNonQuery();
                    conn.Close();

                    // AddLocResumeStates writes to Name_ plus the language code, not to
                    // columnName, so values land only when that column exists; any SqliteException
                    // is dropped inside that method.
                    AddLocResumeStates(loc);
                }
                else
                {
                    string sqlAddNewColumn = "ALTER TABLE " + tableName + " ADD COLUMN " + columnName + " " + dataType +
                                             ";";
                    conn.Open();
                    new SqliteCommand(sqlAddNewColumn, conn).ExecuteNonQuery();
                    conn.Close();
                }
            }
        }
        catch (SqliteException)
        {
            // ignored
        }
    }

    /// <summary>
    /// Drops view_resumes_cp and recreates it from the fixed query below, with five extra firm
    /// columns placed in front of the existing ones; the method does not first check whether these
    /// columns already exist.
    /// </summary>
    public void AlterViewResumesCP()
    {
        SqliteConnectionStringBuilder connectionStringBuilder = new()
        {
            DataSource = DBLayer.DataBaseDirectory
        };

        try
        {
            using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);

            conn.Open();

            string newColumns = string.Empty;
            string sql =
                """
                SELECT tbl_contact_persons.FirstName, 
                    tbl_contact_persons.LastName, 
                    tbl_contact_persons.Salutation, 
                    tbl_contact_persons.Position, 
                    tbl_contact_persons.Phone,
                    tbl_contact_persons.EMail,
                    tbl_contact_persons.Comment as CPComment,
                    tbl_firms.Name as FirmName, 
                    tbl_firms.Street, 
                    tbl_firms.HouseNumber,
                    tbl_firms.PostalCode1,
                    tbl_firms.City, 
                    tbl_firms.Comment as FirmComment, 
                    tbl_resumes.Id, 
                    tbl_resumes.Firm_Id, 
                    tbl_resumes.CP_Id, 
                    tbl_resumes.State_Id, 
                    tbl_resumes.Title, 
                    tbl_resumes.ReferenceNumber, 
                    tbl_resumes.Site, 
                    tbl_resumes.Url, 
                    tbl_resumes.Salary, 
                    tbl_resumes.Comment as ResumeComment, 
                    tbl_resumes.DateResume, tbl_resumes.DateStart, 
                    tbl_resumes.IsDeleted 
                FROM tbl_contact_persons 
                INNER JOIN tbl_resumes ON tbl_contact_persons.Id = tbl_resumes.CP_Id 
                INNER JOIN tbl_firms ON tbl_firms.Id = tbl_resumes.Firm_Id;
                """;

            // DROP VIEW without IF EXISTS throws when the view is absent, and the catch then skips
            // the CREATE VIEW as well, so this only rebuilds a view that is already there.
            string sqlDropView = "DROP VIEW view_resumes_cp";
            new SqliteCommand(sqlDropView, conn).ExecuteNonQuery();


            // Each entry ends with ", " so that the joined text can sit directly before FirstName
            // in the select list.
            string[] newColumnArray = new string[]
            {
                "tbl_firms.Country, ",
                "tbl_firms.LocalArea, ",
                "tbl_firms.ZIPPlus4Code, ",
                "tbl_firms.PostBox, ",
                "tbl_firms.PostCode8, "
            };

            foreach (string column in newColumnArray)
            {
                newColumns += column;
            }

            // The query text holds one "SELECT ", so the result reads "CREATE VIEW view_resumes_cp
            // AS SELECT tbl_firms.Country, … tbl_firms.PostCode8, tbl_contact_persons.FirstName,
            // …".
            string sqlCreateView = sql.Replace("SELECT ", "CREATE VIEW view_resumes_cp AS SELECT " + newColumns);
            new SqliteCommand(sqlCreateView, conn).ExecuteNonQuery();

            conn.Close();
        }
        catch (SqliteException)
        {
            // ignored
        }
    }

    /// <summary>
    /// Reads every old PostalCode, pads short codes, adds the new column through AddNewColumn, then
    /// writes the padded text into PostalCode1; the UPDATE names PostalCode1 whatever columnName is
    /// passed.
    /// </summary>
    public void AlterTablesWithPostalCode(string tableName, string columnName, string dataType)
    {
        SqliteConnectionStringBuilder connectionStringBuilder = new()
        {
            DataSource = DBLayer.DataBaseDirectory
        };

        try
        {
            if (!ValidateIfColumnExists(tableName, columnName))
            {
                using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);

                conn.Open();

                string sqlSelectColumn = "SELECT PostalCode FROM " + tableName;
                SqliteDataReader readerResult = new SqliteCommand(sqlSelectColumn, conn).ExecuteReader();

                List<string> postalCodeList = new List<string>();
                while (readerResult.Read())
                {
                    // A NULL code is read as an empty string and kept empty.
                    string postalCode = readerResult.IsDBNull(0) ? string.Empty : readerResult.GetString(0);

                    if (string.IsNullOrEmpty(postalCode))
                    {
                        postalCodeList.Add(postalCode);
                    }
                    else
                    {
                        // Adds one leading zero when the code is shorter than five characters:
                        // "1234" becomes "01234", but "123" becomes only "0123".
                        postalCodeList.Add(postalCode.Length < 5 ? "0" + postalCode : postalCode);
                    }
                }

                // The new column must exist before the updates below, which is why the codes are
                // read first and written only after this call.
                AddNewColumn(tableName, columnName, dataType);

                foreach (string currentPostalCode in postalCodeList)
                {
                    string sqlUpdateColumn = "UPDATE " + tableName +
                                             " SET PostalCode1 = @postalCode1 WHERE PostalCode = @postalCode";
                    SqliteCommand updateCommand = new(sqlUpdateColumn, conn);
                    updateCommand.Parameters.AddWithValue("@postalCode1", currentPostalCode);
                    // Padded codes are turned back into integers to match the stored value, for
                    // example "01234" becomes 1234; a code such as "0abc" makes Convert.ToInt32
                    // throw a FormatException, which the SqliteException catch does not handle.
                    updateCommand.Parameters.AddWithValue("@postalCode", currentPostalCode.StartsWith('0')
                        ? (object)Convert.ToInt32(currentPostalCode)
                        : currentPostalCode);
                    // Duplicate codes repeat the same update, with the same result. Rows whose
                    // PostalCode is NULL are never matched, because NULL = '' is not true in SQL.
                    updateCommand.ExecuteNonQuery();
                }

                conn.Close();
            }
        }
        catch (SqliteException)
        {
            // ignored
        }
    }

    /// <summary>
    /// tableName is used only for the existence check; the CREATE statement always names
    /// tbl_resume_docs.
    /// </summary>
    public void AddTableResumeDocs(string tableName)
    {
        if (!ValidateIfTableExists((tableName)))
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory
            };

            try
            {
                using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);
                // Resume_Id points each document row at a tbl_resumes row by Id.
                string sqlCreateTable =
                    "CREATE TABLE tbl_resume_docs " +
                    "( Id        INTEGER PRIMARY KEY, " +
                    "Resume_Id INTEGER REFERENCES tbl_resumes(Id), " +
                    "FileName  VARCHAR (55), " +
                    "Date DATE);";

                conn.Open();
                new SqliteCommand(sqlCreateTable, conn).ExecuteNonQuery();
                conn.Close();
            }
            catch (SqliteException)
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Same pattern as AddTableResumeDocs: it creates tbl_jobs_exchange only when the check finds
    /// no table named tableName.
    /// </summary>
    public void AddTableJobsExchange(string tableName)
    {
        if (!ValidateIfTableExists((tableName)))
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory
            };

            try
            {
                using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);
                // An INTEGER PRIMARY KEY column is SQLite's rowid, so Id is assigned automatically
                // when an insert leaves it out.
                string sqlCreateTable =
                    "CREATE TABLE tbl_jobs_exchange " +
                    "( Id      INTEGER PRIMARY KEY, " +
                    "JSON    VARCHAR);";

                conn.Open();
                new SqliteCommand(sqlCreateTable, conn).ExecuteNonQuery();
                conn.Close();
            }
            catch (SqliteException)
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Creates tbl_job_offers with the same two-column layout, guarded in the same way by
    /// tableName.
    /// </summary>
    public void AddTableJobOffers(string tableName)
    {
        if (!ValidateIfTableExists((tableName)))
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory
            };

            try
            {
                using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);
                string sqlCreateTable =
                    "CREATE TABLE tbl_job_offers " +
                    "( Id      INTEGER PRIMARY KEY, " +
                    "JSON    VARCHAR);";

                conn.Open();
                new SqliteCommand(sqlCreateTable, conn).ExecuteNonQuery();
                conn.Close();
            }
            catch (SqliteException)
            {
                // ignored
            }
        }
    }

    /// <summary>
    /// Creates tbl_app_settings and seeds it with default rows; the seeding runs only in the call
    /// that creates the table, so existing values are never reset.
    /// </summary>
    public void AddTableAppSettings(string tableName)
    {
        if (!ValidateIfTableExists((tableName)))
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory
            };

            try
            {
                using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);
                string sqlCreateTable =
                    "CREATE TABLE tbl_app_settings " +
                    "( Name    VARCHAR, " +
                    "JSON    VARCHAR);";

                conn.Open();
                new SqliteCommand(sqlCreateTable, conn).ExecuteNonQuery();
                conn.Close();

                // The rows are inserted through DBInsert after this connection is closed, and they
                // are not written if CREATE TABLE threw.
                DBInsert<object>.InsertAppSettings(new AppSetting { Name = "IsAppFirstStart", Value = true });
                DBInsert<object>.InsertAppSettings(new AppSetting { Name = "AppReviewDays", Value = 30 });
            }
            catch (SqliteException)
            {
                // ignored
            }
        }
    }

    #region Private methods

    private static bool ValidateIfTableExists(string tableName)
    {
        SqliteConnection conn = null;
        SqliteConnectionStringBuilder connectionStringBuilder = new()
        {
            DataSource = DBLayer.DataBaseDirectory
        };

        try
        {
            using (conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
            {
                conn.Open();
                SqliteDataReader readerResult =
                    new SqliteCommand(string.Format("PRAGMA table_info({0})", tableName), conn).ExecuteReader();
                if (!readerResult.Read())
                {
                    return false;
                }
            }
        }
        catch (SqliteException)
        {
            // ignored
        }
        finally
        {
            conn?.Close();
        }

        // A SqliteException also ends up here and reports the table as present, so callers then
        // skip creating it.
        return true;
    }

    private static bool ValidateIfColumnExists(string tableName, string columnName)
    {
        SqliteConnection conn = null;
        SqliteConnectionStringBuilder connectionStringBuilder = new()
        {
            DataSource = DBLayer.DataBaseDirectory
        };

        try
        {
            using (conn = new SqliteConnection(connectionStringBuilder.ConnectionString))
            {
                conn.Open();
                SqliteDataReader readerResult =
                    new SqliteCommand(string.Format("PRAGMA table_info({0})", tableName), conn).ExecuteReader();
                while (readerResult.Read())
                {
                    if (readerResult["name"].Equals(columnName))
                    {
                        return true;
                    }
                }
            }
        }
        catch (SqliteException)
        {
            // ignored
        }
        finally
        {
            conn?.Close();
        }

        // Reached when no column matched or a SqliteException occurred; AddNewColumn then tries
        // the ALTER TABLE anyway.
        return false;
    }

    /// <summary>
    /// Updates tbl_states row by row, binding the translated name as a parameter while the language
    /// code and integer Id are concatenated into the statement.
    /// </summary>
    private static void AddLocResumeStates(string loc)
    {
        try
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new();
            connectionStringBuilder.DataSource = DBLayer.DataBaseDirectory;
            connectionStringBuilder.Mode = SqliteOpenMode.ReadWrite;
            using SqliteConnection conn = new(connectionStringBuilder.ConnectionString);

            conn.Open();
            // An empty dictionary for an unhandled language runs no updates, so the new column
            // keeps NULL in every row.
            foreach (KeyValuePair<int, string> data in GetLocResumeStates(loc))
            {
                SqliteCommand cmd = new SqliteCommand
                    ("UPDATE tbl_states SET Name_" + loc + " = @name WHERE Id = " + data.Key, conn);
                cmd.Parameters.AddWithValue("@name", data.Value);
                cmd.ExecuteNonQuery();
            }

            conn.Close();
        }
        catch (SqliteException)
        {
            // ignored
        }
    }

    /// <summary>
    /// Maps state Ids 1 to 12 to their translations for "it", "fr" and "es"; any other code, "en"
    /// included, falls through the switch and returns an empty dictionary.
    /// </summary>
    private static Dictionary<int, string> GetLocResumeStates(string loc)
    {
        Dictionary<int, string> dict = new Dictionary<int, string>();

        switch (loc)
        {
            case "it":
                dict.Add(1, "Conferma di ricevimento il");
                dict.Add(2, "Tel. intervista su");
                dict.Add(3, "Intervista su");
                dict.Add(4, "Risposta dall'azienda su");
                dict.Add(5, "Richiesta all'azienda su");
                dict.Add(6, "La mia risposta su");
                dict.Add(7, "Promemoria attivo");
                dict.Add(8, "Nessuna risposta");
                dict.Add(9, "Cancellazione");
                dict.Add(10, "Non inviato");
                dict.Add(11, "Inviato");
                dict.Add(12, "Occupazione");
                break;

            case "fr":
                dict.Add(1, "Confirmation de réception le");
                dict.Add(2, "Tel. interview sur");
                dict.Add(3, "Interview sur");
                dict.Add(4, "Réponse de la société sur");
                dict.Add(5, "Demande à l'entreprise le");
                dict.Add(6, "Ma réponse sur");
                dict.Add(7, "Rappel sur");
                dict.Add(8, "Pas de réponse");
                dict.Add(9, "Annulation");
                dict.Add(10, "Pas envoyé");
                dict.Add(11, "Envoyé");
                dict.Add(12, "Emploi");
                break;

            case "es":
                dict.Add(1, "Confirmación de recepción el");
                dict.Add(2, "Tel. entrevista en");
                dict.Add(3, "Entrevista en");
                dict.Add(4, "Respuesta de la empresa en");
                dict.Add(5, "Solicitud a la empresa el");
                dict.Add(6, "Mi respuesta en");
                dict.Add(7, "Recordatorio en");
                dict.Add(8, "Sin respuesta");
                dict.Add(9, "Cancelación");
                dict.Add(10, "No enviado");
                dict.Add(11, "Enviado");
                dict.Add(12, "Empleo");
                break;
        }

        return dict;
    }

    #endregion
}
