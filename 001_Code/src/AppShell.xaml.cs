/*
 * Registers each page type under a string route so Shell navigation can resolve it, checks stored
 * resumes once to set a menu flag, and binds to itself so markup can read the version text and
 * that flag.
 */
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Views;
using ResumeManagerApp.Code.Cv.Views;

namespace ResumeManagerApp;

public partial class AppShell : Shell
{
    // App version
    public string Version
    {
        get
        {
            // For a version string of "1.2" this yields "Version 1.2".
            return "Version " + AppInfo.Current.VersionString;
        }
    }

    public AppShell()
    {
        InitializeComponent();

        Routing.RegisterRoute("ResumesPage", typeof(ResumesPage));
        Routing.RegisterRoute("ResumesSearchPage", typeof(ResumesSearchPage));
        Routing.RegisterRoute("ResumesStatisticsPage", typeof(ResumesStatisticsPage));
        Routing.RegisterRoute("ResumesExportPage", typeof(ResumesExportPage));
        Routing.RegisterRoute("SettingsPage", typeof(SettingsPage));
        Routing.RegisterRoute("ResumeDetailsPage", typeof(ResumeDetailsPage));
        Routing.RegisterRoute("CoverLetterPage", typeof(CoverLetterPage));
        Routing.RegisterRoute("PdfViewerPage", typeof(PdfViewerPage));
        Routing.RegisterRoute("ChangeResumePage", typeof(ChangeResumePage));
        Routing.RegisterRoute("HelpPage", typeof(HelpPage));
        Routing.RegisterRoute("JobAgentsPage", typeof(JobAgentsPage));
        Routing.RegisterRoute("AddJobAgentPage", typeof(AddJobAgentPage));

        Routing.RegisterRoute("AddPersonalDataCvPage", typeof(AddPersonalDataCvPage));
        Routing.RegisterRoute("SettingsPageCv", typeof(SettingsPageCv));

        // Computed once and raises no change notification, so a later first resume won't show the
        // item until a new shell is built.
        IsMenuItemVisible = CheckResumesExist();

        // Set after the flag so bindings read its computed value.
        BindingContext = this;
    }

    public bool IsMenuItemVisible { get; set; }

    private static bool CheckResumesExist()
    {
        var resumeList = DBSelect<Object>.SelectResumes(null);
        // An empty list hides the item.
        return (resumeList.Count > 0);
    }
}
