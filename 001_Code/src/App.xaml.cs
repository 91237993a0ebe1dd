/*
 * Sets up the app at startup. The static properties load the user settings and the user from the
 * database when the class initializes, which is before the constructor runs. The constructor then
 * sets the text resources to a language taken from the device culture. Next it creates the local
 * database on first launch, or updates it on later launches, before setting the shell as the main
 * page. UpdateDB reruns the full setup only when DBLayer.CreateDB returns false. Every later
 * launch re-adds the StartView user setting.
 */
using ResumeManagerApp.Code;
using ResumeManagerApp.Code.Cv.Resx;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using System.Globalization;

namespace ResumeManagerApp;

public partial class App : Application
{
    /// <summary>
    /// Shared page slot that starts as an empty ContentPage.
    /// </summary>
    public static Microsoft.Maui.Controls.ContentPage ChangeResumePage { get; set; } = new ContentPage();
    /// <summary>
    /// Static initializers run before the constructor body, so these selects happen before InitDB
    /// or UpdateDB.
    /// </summary>
    public static UserSetting UserSetting { get; set; } = DBSelect<object>.SelectUserSettings();
    public static User User { get; set; } = DBSelect<object>.SelectUser();

    public static int resumeBranchIndex = 0;
    public static bool firstAppStartViewDisplayed = false;


    public App()
    {
        Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");


        InitializeComponent();

        // LIGHT or DARK theme
        Current!.UserAppTheme = AppTheme.Light;

        // set language
        string language = CultureInfo.CurrentCulture.Name;

        // Only the part before the first '-' counts, so "de-CH" gives "de". Any language other
        // than de, it, en, fr or es falls back to en, as does an empty invariant name.
        switch (language.Split('-')[0])
        {
            case "de":
                AppResource.Culture = new CultureInfo("de");
                break;
            case "it":
                AppResource.Culture = new CultureInfo("it");
                break;
            case "en":
                AppResource.Culture = new CultureInfo("en");
                break;
            case "fr":
                AppResource.Culture = new CultureInfo("fr");
                break;
            case "es":
                AppResource.Culture = new CultureInfo("es");
                break;
            default:
                AppResource.Culture = new CultureInfo("en");
                break;
        }

        // The same mapping is applied to the CV resources, which keeps both resource sets in one
        // language.
        switch (language.Split('-')[0])
        {
            case "de":
                AppResourceCv.Culture = new CultureInfo("de");
                break;
            case "it":
                AppResourceCv.Culture = new CultureInfo("it");
                break;
            case "en":
                AppResourceCv.Culture = new CultureInfo("en");
                break;
            case "fr":
                AppResourceCv.Culture = new CultureInfo("fr");
                break;
            case "es":
                AppResourceCv.Culture = new CultureInfo("es");
                break;
            default:
                AppResourceCv.Culture = new CultureInfo("en");
                break;
        }

        // Formatting uses the full culture name, such as "de-CH", rather than just the language,
        // so dates and numbers follow the region.
        CultureInfo.CurrentCulture = new CultureInfo(language);
        CultureInfo.CurrentUICulture = new CultureInfo(language);


        // IsFirstLaunchEver is true only on the first run after install.
        if (VersionTracking.IsFirstLaunchEver)
            InitDB();
        else
            UpdateDB();



        MainPage = new AppShell();
    }

    private static void InitDB()
    {
        // Wait blocks until creation finishes, so the schema changes below run against the created
        // database.
        DBLayer.CreateDB().Wait();


        DBManager dBManager = new();

        // Add state name column in selected language
        dBManager.AddNewColumn("tbl_states", "Name_" + CultureInfo.CurrentCulture.TwoLetterISOLanguageName, "VARCHAR (30)");

        dBManager.AddNewColumn("tbl_firms", "Country", "VARCHAR (15)");
        dBManager.AddNewColumn("tbl_firms", "LocalArea", "VARCHAR (15)");
        dBManager.AddNewColumn("tbl_firms", "ZIPPlus4Code", "VARCHAR (10)");
        dBManager.AddNewColumn("tbl_firms", "PostBox", "VARCHAR (50)");
        dBManager.AddNewColumn("tbl_firms", "PostCode8", "VARCHAR (8)");

        dBManager.AddNewColumn("tbl_user_data", "ZIPPlus4Code", "VARCHAR (10)");
        dBManager.AddNewColumn("tbl_user_data", "PostBox", "VARCHAR (50)");
        dBManager.AddNewColumn("tbl_user_data", "PostCode8", "VARCHAR (8)");
        dBManager.AddNewColumn("tbl_user_data", "LocalArea", "VARCHAR (15)");
        dBManager.AddNewColumn("tbl_user_data", "Country", "VARCHAR (15)");
        dBManager.AddNewColumn("tbl_user_data", "DefaultAppTitle", "VARCHAR (50)");
        dBManager.AddNewColumn("tbl_user_data", "PopUpMessageDate", "DATE");

        dBManager.AlterTablesWithPostalCode("tbl_firms" ,"PostalCode1", "VARCHAR (5)");
        dBManager.AlterTablesWithPostalCode("tbl_user_data" ,"PostalCode1", "VARCHAR (5)");

        dBManager.AlterViewResumesCP();

        dBManager.AddTableResumeDocs("tbl_resume_docs");
        dBManager.AddTableJobsExchange("tbl_jobs_exchange");
        dBManager.AddTableJobOffers("tbl_job_offers");
        dBManager.AddTableAppSettings("tbl_app_settings");
        // Seeds the StartView setting with "1".
        dBManager.AddNewUserSetting("StartView", "1");

    }

    private static void UpdateDB()
    {
        // Result blocks on CreateDB. A false result triggers the full InitDB setup.
        if (!DBLayer.CreateDB().Result)
        {
            InitDB();
        }
        DBManager dBManager = new();
        // This runs on every later launch, even right after InitDB has already added the setting.
        dBManager.AddNewUserSetting("StartView", "1");
    }
}
