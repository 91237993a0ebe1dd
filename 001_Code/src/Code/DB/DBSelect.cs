/*
 * Reads the application's SQLite database at DBLayer.DataBaseDirectory and turns its rows into
 * models, lists or dictionaries that map an Id to raw JSON. Each method builds its own connection
 * string, opens its own connection and runs its query. Most of them catch SqliteException and
 * return whatever they had built so far, so an empty or default result can mean either no data or
 * a failed read. The two resume list methods chain several reads. First they pass their SELECT to
 * SelectAndAutoRejectResumes, which may update states. Then they rerun the SELECT and, for each
 * row, call SelectResumeStateName, SelectResumeDocuments and SelectResumeRemainderSent, and each
 * of these opens a further connection. String settings in App.UserSetting control the reminder and
 * auto-reject logic.
 */
namespace ResumeManagerApp.Code.DB
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;

    using Microsoft.Data.Sqlite;
    using ResumeManagerApp.Code.Common;
    using ResumeManagerApp.Code.Models;

    /// <summary>
    /// All members are static, so callers reach them through a closed type such as
    /// DBSelect&lt;int&gt;. T only sets the type of the id passed to SelectResume,
    /// SelectFirmComment and SelectCountResumeStatesOptions, where it is bound as an SQL parameter
    /// value.
    /// </summary>
    public class DBSelect<T>
    {
        /// <summary>
        /// Empty constructor; there is no instance state, since every method is static.
        /// </summary>
        public DBSelect() 
        { 
        }

        #region Select Job Offers

        /// <summary>
        /// Returns every job offer as a map from row Id to its raw JSON text and leaves
        /// deserialization to the caller. Rows are read in descending Id order. A NULL JSON cell
        /// becomes an empty string through Convert.ToString. A NULL Id makes Convert.ToInt32 throw
        /// InvalidCastException, and a repeated Id makes Dictionary.Add throw ArgumentException;
        /// the SqliteException handler catches neither.
        /// </summary>
        public static Dictionary<int, string> SelectJobOffers()
        {
            Dictionary<int, string> resultList = [];

            SqliteConnection connection;
            connection = null;

            // ReadWrite opens an existing file but does not create one. A missing database file
            // therefore raises SqliteException on Open, and the method returns an empty
            // dictionary.
            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT * FROM tbl_job_offers ORDER BY Id DESC;";
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        resultList.Add(Convert.ToInt32(query["Id"]), Convert.ToString(query["JSON"]));
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            // Reached both after success and after a swallowed SqliteException. In the second case
            // the dictionary holds only the rows read before the failure.
            return resultList;
        }

        #endregion

        #region Select Job Search Agents

        /// <summary>
        /// Same shape as SelectJobOffers but over tbl_jobs_exchange. It returns Id-to-JSON entries
        /// in descending Id order, with the same NULL, duplicate-key and error behavior.
        /// </summary>
        public static Dictionary<int, string> SelectSearchAgents()
        {
            Dictionary<int, string> resultList = [];

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT * FROM tbl_jobs_exchange ORDER BY Id DESC;";
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        resultList.Add(Convert.ToInt32(query["Id"]), Convert.ToString(query["JSON"]));
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return resultList;
        }

        #endregion

        #region Select User

        /// <summary>
        /// Builds a User from tbl_user_data. Each row replaces the previous object, so with several
        /// rows the last one SQLite returns wins, and with no ORDER BY that row is not fixed. With
        /// no rows, or when opening fails, the caller gets the freshly constructed User rather than
        /// null.
        /// </summary>
        public static User SelectUser()
        {
            User user = new();

            SqliteConnection connection;
            connection = null;

            // ReadOnly mode, unlike the job methods, so this read cannot alter the file.
            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT * FROM tbl_user_data";
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        // Every text column has an explicit DBNull check, so an empty cell becomes
                        // null rather than an empty string. PostalCode is filled from the
                        // PostalCode1 column, because the model and table names differ.
                        user = new User()
                        {
                            Id = Convert.ToInt32(query["Id"]),
                            FirstName = query["FirstName"] == DBNull.Value ? null : query["FirstName"].ToString(),
                            LastName = query["LastName"] == DBNull.Value ? null : query["LastName"].ToString(),
                            MobilePhone = query["MobilePhone"] == DBNull.Value ? null : query["MobilePhone"].ToString(),
                            LandlinePhone = query["LandlinePhone"] == DBNull.Value ? null : query["LandlinePhone"].ToString(),
                            Street = query["Street"] == DBNull.Value ? null : query["Street"].ToString(),
                            HouseNumber = query["HouseNumber"] == DBNull.Value ? null : query["HouseNumber"].ToString(),
                            City = query["City"] == DBNull.Value ? null : query["City"].ToString(),
                            PostalCode = query["PostalCode1"] == DBNull.Value ? null : query["PostalCode1"].ToString(),
                            ZIPPlus4Code = query["ZIPPlus4Code"] == DBNull.Value ? null : query["ZIPPlus4Code"].ToString(),
                            PostBox = query["PostBox"] == DBNull.Value ? null : query["PostBox"].ToString(),
                            PostCode8 = query["PostCode8"] == DBNull.Value ? null : query["PostCode8"].ToString(),
                            LocalArea = query["LocalArea"] == DBNull.Value ? null : query["LocalArea"].ToString(),
                            Country = query["Country"] == DBNull.Value ? null : query["Country"].ToString(),
                            DefaultAppTitle = query["DefaultAppTitle"] == DBNull.Value ? null : query["DefaultAppTitle"].ToString()
                        };
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return user;
        }

        #endregion

        #region Select User Settings

        /// <summary>
        /// Turns the name/value rows of tbl_user_settings into one UserSetting object. Names not
        /// listed in the switch are ignored. Rows come in ascending Id order, so a name that
        /// appears twice keeps the value with the higher Id. Every value is stored as a string; the
        /// two numeric ones are normalized first and then written back as text.
        /// </summary>
        public static UserSetting SelectUserSettings()
        {
            UserSetting userSettings = new();

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT Id, Name, Value FROM tbl_user_settings ORDER BY Id ASC";
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        // ToString on a NULL Name gives an empty string, which matches no case, so
                        // the row is skipped.
                        string name = query["Name"].ToString();

                        switch(name)
                        {
                            case "CheckJobOfferTerm":
                                // Convert.ToString turns a NULL Value into an empty string, not
                                // null; the same holds for the other plain text settings below.
                                userSettings.CheckJobOfferTerm = Convert.ToString(query["Value"]);
                                break;
                            case "ResumeTerm":
                                userSettings.ResumeTerm = Convert.ToString(query["Value"]);
                                break;
                            case "CalculateRouteOn":
                                userSettings.CalculateRouteOn = Convert.ToString(query["Value"]);
                                break;
                            case "CheckJobOfferOn":
                                userSettings.CheckJobOfferOn = Convert.ToString(query["Value"]);
                                break;
                            case "ResumeTermOn":
                                userSettings.ResumeTermOn = Convert.ToString(query["Value"]);
                                break;
                            case "SalaryBenchmark":
                                // Convert.ToInt32 accepts an integer cell or numeric text. Text
                                // such as "abc" throws FormatException, which passes the
                                // SqliteException handler and reaches the caller. Negative values
                                // are clamped to zero: a stored -500 becomes "0", and 42000 stays
                                // "42000".
                                int salaryBenchmark = Convert.ToInt32(query["Value"]);

                                if (salaryBenchmark < 0)
                                {
                                    salaryBenchmark = 0;
                                }

                                userSettings.SalaryBenchmark = $"{salaryBenchmark}";
                                break;
                            case "StartView":
                                // StartView is forced to at least 1: a stored 0 or -3 becomes "1",
                                // and a stored 4 stays "4". The same conversion rules as for
                                // SalaryBenchmark apply.
                                int startView = Convert.ToInt32(query["Value"]);

                                if (startView <= 0)
                                {
                                    startView = 1;
                                }

                                userSettings.StartView = $"{startView}";
                                break;
                        }
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return userSettings;
        }

        #endregion

        #region Select Resumes

        /// <summary>
        /// Loads one non-deleted resume by Id from view_resumes_cp, or returns null when no row
        /// matches or the read fails. If several rows matched, each would replace the last, and
        /// with the descending date order the oldest would be kept. Unlike the list methods, it
        /// returns DateResume as raw column text and does not set IsHaveDocuments or
        /// IsButtonVisible.
        /// </summary>
        public static ResumeDetails? SelectResume(T id)
        {
            ResumeDetails? resumeDetails = null;

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT * FROM view_resumes_cp WHERE IsDeleted = 0 AND Id = @id ORDER BY DateResume DESC";
                    connection.Open();

                    SqliteCommand command = new(sqlCommand, connection);
                    // A null id is bound as DBNull. Since Id = NULL is never true in SQL, no row
                    // comes back and the method returns null.
                    command.Parameters.AddWithValue("@id", (object?)id ?? DBNull.Value);

                    SqliteDataReader query = command.ExecuteReader();

                    while (query.Read())
                    {
                        string? salary = null;

                        // Salary stays null for a NULL cell. Text that Functions.IsNumeric accepts
                        // is reformatted with a group separator and the currency symbol. With an
                        // en-US current culture, 45000 becomes "45,000" followed by a space and
                        // DBLayer.CurrencySymbol. Other text passes through unchanged.
                        if (query["Salary"] != DBNull.Value)
                        {
                            salary = query["Salary"].ToString();

                            if (salary != null && Functions.IsNumeric(salary))
                            {
                                salary = $"{Convert.ToInt32(salary):0,0}" + " " + DBLayer.CurrencySymbol;
                            }
                        }

                        // Columns read without a DBNull check, such as FirmName or Phone, become
                        // empty strings when NULL. Checked columns become null, and the three
                        // foreign keys become 0. ResumeState runs a separate query through
                        // SelectResumeStateName while this reader is still open.
                        resumeDetails = new ResumeDetails()
                        {
                            ID = Convert.ToInt32(query["Id"]),
                            FirmId = query["Firm_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["Firm_Id"]),
                            StateId = query["State_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["State_Id"]),
                            CPId = query["CP_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["CP_Id"]),
                            FirmName = query["FirmName"].ToString(),
                            ResumeTitle = query["Title"].ToString(),
                            ReferenceNumber = query["ReferenceNumber"].ToString(),
                            DateResume = query["DateResume"] == DBNull.Value ? null : query["DateResume"].ToString(),
                            Site = query["Site"].ToString(),
                            Url = query["Url"].ToString(),
                            Salary = salary,
                            Comment = query["ResumeComment"].ToString(),
                            ContactPersonFirstName = query["FirstName"].ToString(),
                            ContactPersonLastName = query["LastName"].ToString(),
                            Salutation = query["Salutation"] == DBNull.Value ? null : query["Salutation"].ToString(),
                            ContactPersonPosition = query["Position"].ToString(),
                            Phone = query["Phone"].ToString(),
                            EMail = query["EMail"].ToString(),
                            DateStart = query["DateStart"] == DBNull.Value ? null : query["DateStart"].ToString(),
                            Street = query["Street"].ToString(),
                            HouseNumber = query["HouseNumber"].ToString(),
                            City = query["City"].ToString(),
                            PostalCode = query["PostalCode1"].ToString(),
                            Country = query["Country"].ToString(),
                            LocalArea = query["LocalArea"].ToString(),
                            ZIPPlus4Code = query["ZIPPlus4Code"].ToString(),
                            PostBox = query["PostBox"].ToString(),
                            PostCode8 = query["PostCode8"].ToString(),
                            ResumeState = SelectResumeStateName(Convert.ToInt32(query["State_Id"]), CultureInfo.CurrentCulture)
                        };
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            // Null means either no match or a swallowed SqliteException.
            return resumeDetails;
        }

        /// <summary>
        /// Lists non-deleted resumes, optionally only those whose firm name contains
        /// firmSearchString. Before reading, it hands the same SQL to SelectAndAutoRejectResumes,
        /// so any due state changes are written first and appear in this read. For each row it runs
        /// three more lookups: the state name, a document count and the reminder check. The result
        /// is re-sorted in memory by parsed date. Any failure, including one rethrown by the
        /// auto-reject step, gives an empty or partial collection.
        /// </summary>
        public static ObservableCollection<ResumeDetails> SelectResumes(string? firmSearchString = null)
        {
            ObservableCollection<ResumeDetails> resumeDetailsList = [];

            // Only the two-letter language is kept, so dates are formatted with the neutral
            // culture; a current culture of de-CH formats as de.
            string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT * FROM view_resumes_cp WHERE IsDeleted = 0";

                    if (!String.IsNullOrEmpty(firmSearchString))
                    {
                        // The search text is bound as a parameter and wrapped in % on the SQL
                        // side, which gives a substring match. SQLite's LIKE ignores case for
                        // ASCII letters by default, so "sys" also finds "Systems".
                        sqlCommand += " AND FirmName LIKE '%' || @firm_search || '%'";
                    }

                    sqlCommand += " ORDER BY DateResume DESC";

                    // Runs before this method's own query, on its own connection. Moving it after
                    // the read would return the states from before the update. It receives the
                    // search text so it can bind the same @firm_search parameter.
                    SelectAndAutoRejectResumes(sqlCommand, firmSearchString);

                    connection.Open();

                    SqliteCommand command = new(sqlCommand, connection);

                    // The placeholder is in the SQL only for a non-empty search, so this new
                    // command gets the parameter under the same condition.
                    if (!String.IsNullOrEmpty(firmSearchString))
                    {
                        command.Parameters.AddWithValue("@firm_search", firmSearchString);
                    }

                    SqliteDataReader query = command.ExecuteReader();

                    while (query.Read())
                    {
                        string? salary = null;

                        if (query["Salary"] != DBNull.Value)
                        {
                            salary = query["Salary"].ToString();

                            if (salary != null && Functions.IsNumeric(salary))
                            {
                                salary = $"{Convert.ToInt32(salary):0,0}" + " " + DBLayer.CurrencySymbol;
                            }
                        }

                        // DateResume goes through "{0:d}" with the neutral culture. A DateTime
                        // value becomes a short date, while a string value passes through
                        // unchanged. IsHaveDocuments costs one full document query per row, only
                        // to test for at least one entry.
                        ResumeDetails resumeDetails = new()
                        {
                            ID = Convert.ToInt32(query["Id"]),
                            FirmId = query["Firm_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["Firm_Id"]),
                            StateId = query["State_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["State_Id"]),
                            CPId = query["CP_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["CP_Id"]),
                            FirmName = query["FirmName"].ToString(),
                            ResumeTitle = query["Title"].ToString(),
                            ReferenceNumber = query["ReferenceNumber"].ToString(),
                            DateResume = query["DateResume"] == DBNull.Value ? null : String.Format(new CultureInfo(culture), "{0:d}", query["DateResume"]),
                            Site = query["Site"].ToString(),
                            Url = query["Url"].ToString(),
                            Salary = salary,
                            Comment = query["ResumeComment"].ToString(),
                            ContactPersonFirstName = query["FirstName"].ToString(),
                            ContactPersonLastName = query["LastName"].ToString(),
                            Salutation = query["Salutation"] == DBNull.Value ? null : query["Salutation"].ToString(),
                            ContactPersonPosition = query["Position"].ToString(),
                            Phone = query["Phone"].ToString(),
                            EMail = query["EMail"].ToString(),
                            Street = query["Street"] == DBNull.Value ? null : query["Street"].ToString(),
                            HouseNumber = query["HouseNumber"] == DBNull.Value ? null : query["HouseNumber"].ToString(),
                            PostalCode = query["PostalCode1"] == DBNull.Value ? null : query["PostalCode1"].ToString(),
                            City = query["City"] == DBNull.Value ? null : query["City"].ToString(),
                            Country = query["Country"] == DBNull.Value ? null : query["Country"].ToString(),
                            LocalArea = query["LocalArea"] == DBNull.Value ? null : query["LocalArea"].ToString(),
                            ZIPPlus4Code = query["ZIPPlus4Code"] == DBNull.Value ? null : query["ZIPPlus4Code"].ToString(),
                            PostBox = query["PostBox"] == DBNull.Value ? null : query["PostBox"].ToString(),
                            PostCode8 = query["PostCode8"] == DBNull.Value ? null : query["PostCode8"].ToString(),
                            ResumeState = SelectResumeStateName(Convert.ToInt32(query["State_Id"]), CultureInfo.CurrentCulture),
                            IsHaveDocuments = SelectResumeDocuments(Convert.ToInt32(query["Id"])).Count > 0
                        };

                        // The reminder check reads StateId, DateResume and ID from the object just
                        // built, so it must run after the initializer. At this point DateResume is
                        // already the formatted string.
                        bool isButtonVisible = SelectResumeRemainderSent(ref resumeDetails);

                        resumeDetails.IsButtonVisible = isButtonVisible;

                        resumeDetailsList.Add(resumeDetails);
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            // The SQL ordering sorted the stored text; this re-sort uses parsed dates instead.
            // Strings that DateTime.TryParse rejects, including null, map to DateTime.MinValue and
            // end up last. The spread builds a new ObservableCollection.
            return [.. resumeDetailsList.OrderByDescending(r => DateTime.TryParse(r.DateResume, out DateTime dateResume) ? dateResume : DateTime.MinValue)];
        }

        /// <summary>
        /// Lists non-deleted resumes of one month, or of the whole year when entireYear is true,
        /// taking the year and month from date. The SQL only narrows the rows; the exact year and
        /// month test happens in code. Like the search overload, it first passes its SQL to
        /// SelectAndAutoRejectResumes and adds the state name, document flag and reminder flag to
        /// each row.
        /// </summary>
        public static ObservableCollection<ResumeDetails> SelectResumes(DateTime date, bool entireYear = false)
        {
            ObservableCollection<ResumeDetails> resumeDetailsList = [];

            string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // Only the year goes into the SQL text, so the LIKE filter is coarse. It keeps any
            // DateResume string that contains these digits anywhere.
            string filterDate = date.Year.ToString();

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT * FROM view_resumes_cp WHERE IsDeleted = 0 AND DateResume LIKE '%" + filterDate + "%' ORDER BY DateResume DESC";

                    // There is no search text here, so the auto-reject pass runs the SQL without
                    // parameters.
                    SelectAndAutoRejectResumes(sqlCommand);

                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        // The precise filter skips rows whose date text does not parse, rows from
                        // another year and, unless entireYear is set, rows from another month. For
                        // a date in March of year Y with entireYear false, a March Y resume is
                        // kept and an April Y one is skipped; with entireYear true both are kept.
                        // The search overload, by contrast, keeps rows with unparsable dates.
                        if (!DateTime.TryParse(Convert.ToString(query["DateResume"]), out DateTime dateResume) || dateResume.Year != date.Year || (!entireYear && dateResume.Month != date.Month))
                        {
                            continue;
                        }

                        string? salary = null;

                        if (query["Salary"] != DBNull.Value)
                        {
                            salary = query["Salary"].ToString();

                            if (salary != null && Functions.IsNumeric(salary))
                            {
                                salary = $"{Convert.ToInt32(salary):0,0}" + " " + DBLayer.CurrencySymbol;
                            }
                        }

                        ResumeDetails resumeDetails = new()
                        {
                            ID = Convert.ToInt32(query["Id"]),
                            FirmId = query["Firm_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["Firm_Id"]),
                            StateId = query["State_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["State_Id"]),
                            CPId = query["CP_Id"] == DBNull.Value ? 0 : Convert.ToInt32(query["CP_Id"]),
                            FirmName = query["FirmName"].ToString(),
                            ResumeTitle = query["Title"].ToString(),
                            ReferenceNumber = query["ReferenceNumber"].ToString(),
                            DateResume = query["DateResume"] == DBNull.Value ? null : String.Format(new CultureInfo(culture), "{0:d}", query["DateResume"]),
                            Site = query["Site"].ToString(),
                            Url = query["Url"].ToString(),
                            Salary = salary,
                            Comment = query["ResumeComment"].ToString(),
                            ContactPersonFirstName = query["FirstName"].ToString(),
                            ContactPersonLastName = query["LastName"].ToString(),
                            Salutation = query["Salutation"] == DBNull.Value ? null : query["Salutation"].ToString(),
                            ContactPersonPosition = query["Position"].ToString(),
                            Phone = query["Phone"].ToString(),
                            EMail = query["EMail"].ToString(),
                            Street = query["Street"] == DBNull.Value ? null : query["Street"].ToString(),
                            HouseNumber = query["HouseNumber"] == DBNull.Value ? null : query["HouseNumber"].ToString(),
                            PostalCode = query["PostalCode1"] == DBNull.Value ? null : query["PostalCode1"].ToString(),
                            City = query["City"] == DBNull.Value ? null : query["City"].ToString(),
                            Country = query["Country"] == DBNull.Value ? null : query["Country"].ToString(),
                            LocalArea = query["LocalArea"] == DBNull.Value ? null : query["LocalArea"].ToString(),
                            ZIPPlus4Code = query["ZIPPlus4Code"] == DBNull.Value ? null : query["ZIPPlus4Code"].ToString(),
                            PostBox = query["PostBox"] == DBNull.Value ? null : query["PostBox"].ToString(),
                            PostCode8 = query["PostCode8"] == DBNull.Value ? null : query["PostCode8"].ToString(),
                            ResumeState = SelectResumeStateName(Convert.ToInt32(query["State_Id"]), CultureInfo.CurrentCulture),
                            IsHaveDocuments = SelectResumeDocuments(Convert.ToInt32(query["Id"])).Count > 0
                        };

                        // Same reminder step as in the search overload.
                        bool isButtonVisible = SelectResumeRemainderSent(ref resumeDetails);

                        resumeDetails.IsButtonVisible = isButtonVisible;

                        resumeDetailsList.Add(resumeDetails);
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            // Same date-based re-sort as the other overload. Every row kept here already parsed
            // once; this second parse works on the reformatted string.
            return [.. resumeDetailsList.OrderByDescending(r => DateTime.TryParse(r.DateResume, out DateTime dateResume) ? dateResume : DateTime.MinValue)];
        }

        /// <summary>
        /// Decides whether the reminder button should show for one resume. It returns true only
        /// when five things hold: CheckJobOfferOn is set, the state is posjet_instituciji,
        /// DateResume parses, at least CheckJobOfferTerm days have passed since that date, and
        /// tbl_firm_contacts has no row for this resume. Every other path leaves the result false.
        /// The ref parameter is only read, never reassigned.
        /// </summary>
        private static bool SelectResumeRemainderSent(ref ResumeDetails resumeDetails)
        {
            bool isReminderDue = false;

            // Convert.ToBoolean on the setting string accepts only "True" or "False" in any case,
            // and null gives false. Any other text throws FormatException, which the
            // SqliteException handler passes on to the caller.
            try
            {
                // Reminder am Jobangebote Senden?
                if (Convert.ToBoolean(App.UserSetting.CheckJobOfferOn))
                {
                    // The state is compared with the enum member cast to int, so the stored
                    // State_Id must equal that member's numeric value.
                    if (resumeDetails.StateId == (int)DBEnums.EnumResumeState.posjet_instituciji) // Gesendet
                    {
                        // TryParse guards the Convert.ToDateTime below. Both parse with the
                        // current culture, so a string accepted here also converts there. An
                        // unparsable or null date leaves the result false.
                        if (DateTime.TryParse(resumeDetails.DateResume, out _))
                        {
                            // The term is a whole number of days taken from CheckJobOfferTerm. A
                            // null setting converts to 0, and non-numeric text throws
                            // FormatException.
                            TimeSpan terminationTimeSpan = new TimeSpan(Convert.ToInt32(App.UserSetting.CheckJobOfferTerm), 0, 0, 0);

                            // The reminder is due once the date plus the term has been reached.
                            // With a DateResume of day D at midnight and a term of 14, the check
                            // turns true from midnight at the start of D+14.
                            bool isTermOver = Convert.ToDateTime(resumeDetails.DateResume) + terminationTimeSpan <= DateTime.Now;

                            if (isTermOver)
                            {
                                SqliteConnection connection;
                                connection = null;

                                SqliteConnectionStringBuilder builder = new()
                                {
                                    DataSource = DBLayer.DataBaseDirectory,
                                    Mode = SqliteOpenMode.ReadOnly
                                };

                                using (connection = new SqliteConnection(builder.ConnectionString))
                                {
                                    string sqlCommand = $"SELECT COUNT(*) AS Q FROM tbl_firm_contacts WHERE Resume_Id = " + resumeDetails.ID.ToString();
                                    connection.Open();
                                    // ExecuteScalar returns the single COUNT value; a count of one
                                    // or more keeps the result false.
                                    int count = Convert.ToInt32(new SqliteCommand(sqlCommand, connection).ExecuteScalar());
                                    connection.Close();

                                    // Es wurde keine Mail versendet
                                    if (count == 0)
                                    {
                                        isReminderDue = true;
                                    }
                                }
                            }
                            else // Die Frist ist noch nicht abgelaufen
                            {
                                isReminderDue = false;
                            }
                        }
                    }
                    else // Bewerbung steht nicht auf gesendet
                    {
                        isReminderDue = false;
                    }
                }
                else // Einstellung ist deaktiviert
                {
                    isReminderDue = false;
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return isReminderDue;
        }

        #endregion

        #region Select Resume State Name

        /// <summary>
        /// Returns the display name of one state in the language of culture. German uses the Name
        /// column, en, it, es and fr use Name_ plus the code, and any other language falls back to
        /// Name_en. For example, fr-CA reads Name_fr and ja reads Name_en. With no matching Id, or
        /// after a SqliteException, the value returned is null.
        /// </summary>
        public static string SelectResumeStateName(int stateId, CultureInfo culture)
        {
            string? stateName = null;

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    // The int id is appended as digits. Each call opens its own connection, and
                    // the list methods call this once per row.
                    string sqlCommand = $"SELECT * FROM tbl_states WHERE Id = " + stateId.ToString() + "";
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        if (culture.TwoLetterISOLanguageName.Equals("de")) // Deutsch
                        {
                            stateName = Convert.ToString(query["Name"]);
                        }
                        else
                        {
                            List<string> filter = ["en", "de", "it", "es", "fr"];

                            if (filter.Contains(culture.TwoLetterISOLanguageName))
                            {
                                stateName = Convert.ToString(query["Name_" + culture.TwoLetterISOLanguageName]);
                            }
                            else
                            {
                                stateName = Convert.ToString(query["Name_en"]);
                            }
                        }
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return stateName;
        }

        #endregion

        #region Select Firm

        /// <summary>
        /// Collects the distinct firm names of non-deleted resumes and fills only Firm.Name. With
        /// no ORDER BY, the order is whatever SQLite produces. A NULL name becomes an empty string,
        /// and DISTINCT treats NULLs as equal, so they collapse into one entry.
        /// </summary>
        public static List<Firm> SelectFirms()
        {
            List<Firm> firmsList = [];

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT DISTINCT FirmName FROM view_resumes_cp WHERE IsDeleted = 0";
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        firmsList.Add(new Firm()
                        {
                            Name = query["FirmName"].ToString()
                        });
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return firmsList;
        }

        /// <summary>
        /// Returns the Comment of the firm with the given id. No matching row gives null, while a
        /// row with a NULL Comment gives an empty string through Convert.ToString, so the caller
        /// can tell the two apart. A null id is bound as DBNull and matches nothing.
        /// </summary>
        public static string? SelectFirmComment(T firmId)
        {
            string? comment = null;

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT Comment FROM tbl_firms WHERE Id = @firm_id";
                    connection.Open();

                    SqliteCommand command = new(sqlCommand, connection);
                    command.Parameters.AddWithValue("@firm_id", (object?)firmId ?? DBNull.Value);

                    SqliteDataReader query = command.ExecuteReader();

                    while (query.Read())
                    {
                        comment = Convert.ToString(query["Comment"]);
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return comment;
        }

        #endregion

        #region Select Resume States

        /// <summary>
        /// Returns state rows as ResumeState items with localized names, split by Id. With options
        /// true it selects Ids below 7, with false Ids above 7, so a row with Id 7 is in neither
        /// list. Here the using sits outside the try, so the handler covers only opening and
        /// reading.
        /// </summary>
        public static ObservableCollection<ResumeState> SelectResumeStates(bool options = false)
        {
            string sqlCommand;

            string culture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            ObservableCollection<ResumeState> states = [];

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            using (connection = new SqliteConnection(builder.ConnectionString))
            {
                if (options)
                {
                    sqlCommand = $"SELECT * FROM tbl_states WHERE Id < 7";
                }
                else
                {
                    sqlCommand = $"SELECT * FROM tbl_states WHERE Id > 7";
                }

                try
                {
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    string stateName = string.Empty;
                    int selectedIndex = 0;

                    while (query.Read())
                    {
                        // Same column choice as SelectResumeStateName, but it uses the current
                        // culture captured at the start instead of a parameter.
                        if (culture.Equals("de")) // Deutsch
                        {
                            stateName = Convert.ToString(query["Name"]);
                        }
                        else
                        {
                            List<string> filter = ["en", "de", "it", "es", "fr"];

                            if (filter.Contains(culture))
                            {
                                stateName = Convert.ToString(query["Name_" + culture]);
                            }
                            else
                            {
                                stateName = Convert.ToString(query["Name_en"]);
                            }
                        }

                        states.Add(new ResumeState()
                        {
                            Id = Convert.ToInt32(query["Id"]),
                            SelectedIndex = selectedIndex,
                            Name = stateName
                        });

                        // selectedIndex counts only added rows, so it always equals the item's
                        // position in states: 0, 1, 2 in read order.
                        selectedIndex++;
                    }

                    connection.Close();
                }
                catch (SqliteException)
                {
                    // Error
                }
            }

            return states;
        }

        /// <summary>
        /// Loads the state history rows of one resume from tbl_resume_states. Id is the history
        /// row's own key and StateId the state it records. Name needs one extra query per row, and
        /// Date is kept as text, empty when NULL. With no ORDER BY, the order is SQLite's.
        /// </summary>
        public static List<ResumeState> SelectResumeStatesOptions(int resumeId)
        {
            List<ResumeState> resumestates = [];

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            using (connection = new SqliteConnection(builder.ConnectionString))
            {
                string sqlCommand = $"SELECT * FROM tbl_resume_states WHERE Resume_Id = @resume_id";

                try
                {
                    connection.Open();

                    SqliteCommand command = new(sqlCommand, connection);
                    command.Parameters.AddWithValue("@resume_id", resumeId);

                    SqliteDataReader query = command.ExecuteReader();

                    while (query.Read())
                    {
                        resumestates.Add(new ResumeState()
                        {
                            Id = Convert.ToInt32(query["Id"]),
                            ResumeId = resumeId,
                            StateId = Convert.ToInt32(query["State_Id"]),
                            Name = SelectResumeStateName(Convert.ToInt32(query["State_Id"]), CultureInfo.CurrentCulture),
                            Date = Convert.ToString(query["Date"])
                        });
                    }

                    connection.Close();
                }
                catch (SqliteException)
                {
                    // Error
                }
            }

            return resumestates;
        }

        /// <summary>
        /// Lists the documents attached to a resume. Each carries only Id, ResumeId and FileName,
        /// plus two fixed UI flags: the control is shown and the add button hidden. The list
        /// methods call this once per resume and only check whether the count is above zero.
        /// </summary>
        public static List<Document> SelectResumeDocuments(int resumeId)
        {
            List<Document> documents = [];

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            using (connection = new SqliteConnection(builder.ConnectionString))
            {
                string sqlCommand = $"SELECT * FROM tbl_resume_docs WHERE Resume_Id = @resume_id";

                try
                {
                    connection.Open();

                    SqliteCommand command = new(sqlCommand, connection);
                    command.Parameters.AddWithValue("@resume_id", resumeId);

                    SqliteDataReader query = command.ExecuteReader();

                    while (query.Read())
                    {
                        documents.Add(new Document()
                        {
                            Id = Convert.ToInt32(query["Id"]),
                            ResumeId = resumeId,
                            FileName = query["FileName"].ToString(),
                            IsControlVisible = true,
                            IsAddButtonVisible = false
                        });
                    }

                    connection.Close();
                }
                catch (SqliteException)
                {
                    // Error
                }
            }

            return documents;
        }

        /// <summary>
        /// Counts the state history rows of one resume. COUNT(*) always yields exactly one row, so
        /// ExecuteScalar returns a number. The result stays 0 after a SqliteException.
        /// </summary>
        public static int SelectCountResumeStatesOptions(T resumeId)
        {
            int count = 0;

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            using (connection = new SqliteConnection(builder.ConnectionString))
            {
                string sqlCommand = $"SELECT COUNT(*) AS Q FROM tbl_resume_states WHERE Resume_Id = @resume_id";

                try
                {
                    connection.Open();

                    SqliteCommand command = new(sqlCommand, connection);
                    command.Parameters.AddWithValue("@resume_id", resumeId);

                    count = Convert.ToInt32(command.ExecuteScalar());

                    connection.Close();
                }
                catch (SqliteException)
                {
                    // Error
                }
            }
            
            return count;
        }

        #endregion

        #region Select Resumes - General

        /// <summary>
        /// Returns a two-slot array that marks whether non-deleted resumes exist for last year and
        /// this year. Slot 0 holds last year's number if any row falls in it, slot 1 holds this
        /// year's number likewise, and an empty slot stays 0. In year Y with rows only in Y-2 and
        /// Y, the result is [0, Y].
        /// </summary>
        public static int[] SelectMinYearResumes()
        {
            int[] array = new int[2];

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT DateResume FROM tbl_resumes WHERE IsDeleted = 0 ORDER BY DateResume ASC";

                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        // Convert.ToDateTime parses the stored text with the current culture. A
                        // NULL date throws InvalidCastException, which the SqliteException handler
                        // does not catch.
                        int year = Convert.ToDateTime(query["DateResume"]).Year;

                        if (year == DateTime.Now.Year - 1)
                        {
                            array[0] = year;
                        }

                        if ( year == DateTime.Now.Year)
                        {
                            array[1] = year;
                        }
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return array;
        }

        /// <summary>
        /// Returns, as strings, each year from startYear through the current year that has at least
        /// one non-deleted resume whose DateResume text contains it. It runs one connection and one
        /// query per year, so a current year four after startYear means five queries. If the clock
        /// is before startYear, length is negative, the loop never runs and the list is empty.
        /// </summary>
        public static List<string> SelectResumesYears()
        {
            List<string> years = [];
            int startYear = 2021;
            int length = DateTime.Now.Year - startYear;

            // <= includes the current year.
            for (int i = 0; i <= length; i++)
            {
                int tmpYear = startYear + i;

                SqliteConnection connection;
                connection = null;

                SqliteConnectionStringBuilder builder = new()
                {
                    DataSource = DBLayer.DataBaseDirectory,
                    Mode = SqliteOpenMode.ReadOnly
                };

                // The try sits inside the loop, so a SqliteException for one year skips only that
                // year and the loop moves on.
                try
                {
                    using (connection = new SqliteConnection(builder.ConnectionString))
                    {
                        // LIMIT 1 is enough, because only the presence of a row matters, tested
                        // below with HasRows.
                        string sqlCommand = $"SELECT DateResume FROM tbl_resumes WHERE IsDeleted = 0 AND DateResume LIKE '%" + tmpYear.ToString() + "%' LIMIT 1";

                        connection.Open();

                        SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                        if (query.HasRows)
                        {
                            years.Add(tmpYear.ToString());
                        }

                        connection.Close();
                    }
                }
                catch (SqliteException)
                {
                    // Error
                }
            }

            return years;
        }

        #endregion

        #region Select PopUp Message

        /// <summary>
        /// Reads the stored pop-up message date from tbl_user_data and returns it without a time
        /// part. ExecuteScalar takes the first column of the first row, so with several user rows
        /// only the first counts. When nothing is stored the result is yesterday. After a
        /// SqliteException it is the initial value, today.
        /// </summary>
        public static DateTime SelectPopUpMessageDate()
        {
            DateTime dateTime = DateTime.Now;

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT PopUpMessageDate FROM tbl_user_data;";
                    connection.Open();

                    object? result = new SqliteCommand(sqlCommand, connection).ExecuteScalar();

                    // ExecuteScalar gives null when there is no row and DBNull for a NULL cell;
                    // both lead to the one-day fallback.
                    if (result != null && result != DBNull.Value)
                    {
                        dateTime = Convert.ToDateTime(result!).Date;
                    }
                    else
                    {
                        // Kein Datum gespeichert: einen Tag abziehen
                        dateTime = dateTime.Subtract(new TimeSpan(1, 0, 0, 0));
                    }


                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Ausnahme
            }

            // .Date drops the time, also for the today value kept after an exception.
            return dateTime.Date;
        }

        #endregion

        #region App Settings

        /// <summary>
        /// Finds the tbl_app_settings row whose Name equals settingName and deserializes its JSON
        /// into an AppSetting with Json.NET. The comparison uses string.Equals, which is ordinal
        /// and case-sensitive, and the first match ends the loop. No match gives null. A null
        /// settingName throws NullReferenceException on the first row, and malformed JSON throws a
        /// Json.NET exception; neither is caught here.
        /// </summary>
        public static AppSetting? SelectAppSetting(string settingName)
        {
            AppSetting? appSetting = null;

            SqliteConnection connection;
            connection = null;

            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadOnly
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    string sqlCommand = $"SELECT * FROM tbl_app_settings;";
                    connection.Open();

                    SqliteDataReader query = new SqliteCommand(sqlCommand, connection).ExecuteReader();

                    while (query.Read())
                    {
                        string name = Convert.ToString(query["Name"]);

                        if (settingName.Equals(name))
                        {
                            appSetting = JsonConvert.DeserializeObject<AppSetting>(query["JSON"].ToString());

                            break;
                        }
                    }

                    connection.Close();
                    // Returning inside the using still disposes the connection.
                    return appSetting;
                }
            }
            catch (SqliteException)
            {
                // Error
            }

            return appSetting;
        }

        #endregion

        private static void SelectAndAutoRejectResumes(string sql, string? firmSearchString = null)
        {
            // Read once per call. A null ResumeTerm converts to 0, which makes the deadline the
            // resume's own date. Non-numeric text throws FormatException before any connection
            // opens.
            int rejectDays = Convert.ToInt32(App.UserSetting.ResumeTerm);

            SqliteConnection connection;
            connection = null;

            // ReadWrite is needed because the same connection also issues UPDATE statements.
            SqliteConnectionStringBuilder builder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            try
            {
                using (connection = new SqliteConnection(builder.ConnectionString))
                {
                    connection.Open();

                    SqliteCommand selectCommand = new(sql, connection);

                    if (!String.IsNullOrEmpty(firmSearchString))
                    {
                        selectCommand.Parameters.AddWithValue("@firm_search", firmSearchString);
                    }

                    SqliteDataReader query = selectCommand.ExecuteReader();

                    while (query.Read())
                    {
                        DateTime rejectDate;

                        try
                        {
                            if (query["DateResume"] != DBNull.Value)
                            {
                                // .Date first drops any stored time. For example, a DateResume of
                                // day D with ResumeTerm 30 gives a deadline of midnight at the
                                // start of D+30.
                                rejectDate = (Convert.ToDateTime(query["DateResume"]).Date + new TimeSpan(rejectDays, 0, 0, 0));
                            }
                            else
                            {
                                // A missing date gets a deadline a month ahead, which this pass
                                // never reaches, so such rows are left alone.
                                rejectDate = DateTime.Now.AddMonths(1);
                            }
                        }
                        catch (Exception)
                        {
                            // Any conversion failure, such as unparsable date text or a term that
                            // pushes the date out of range, skips just this row.
                            continue;
                        }

                        // ResumeTermOn is tested last, once per row. Because of the && order,
                        // Convert.ToBoolean runs only for rows that are due and in the matching
                        // state. Malformed setting text then throws FormatException, which escapes
                        // both this method and the caller's SqliteException handler.
                        if (rejectDate <= DateTime.Now && Convert.ToInt32(query["State_Id"]) == (int)DBEnums.EnumResumeState.posjet_instituciji && Convert.ToBoolean(App.UserSetting.ResumeTermOn))
                        {
                            // The UPDATE runs on the connection whose reader is still open, and
                            // binds the row Id taken from the reader as a parameter.
                            SqliteCommand command = new("UPDATE tbl_resumes SET State_Id = 8 WHERE Id = @resumeId", connection);
                            command.Parameters.AddWithValue("@resumeId", query["Id"]);
                            command.ExecuteNonQuery();
                        }
                    }

                    connection.Close();
                }
            }
            catch (SqliteException)
            {
                // Error
                throw;
            }

        }
    }
}
