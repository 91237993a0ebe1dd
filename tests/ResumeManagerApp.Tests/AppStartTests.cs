using System.Globalization;
using System.Text.RegularExpressions;
using MauiHost;
using Mopups.Services;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Views;
using ResumeManagerApp.Code.Views.PopUps;

namespace ResumeManagerApp.Tests;

/// <summary>The app on a phone of its own: started as MAUI starts it (MauiProgram, the application, its window) on an empty
/// data folder, and played with the host's typed commands.</summary>
internal sealed class TestPhone : IDisposable
{
    readonly StringWriter output = new();
    readonly Host host;
    /// <summary>
    /// The device language is taken before the constructor body runs, so Dispose puts back the
    /// language from before SetCulture.
    /// </summary>
    readonly CultureInfo culture = CultureInfo.CurrentCulture;
    readonly CultureInfo uiCulture = CultureInfo.CurrentUICulture;

    /// <summary>Starts the app in a new process, as it were: on a new, empty data folder or again on the one of an earlier
    /// start, with the device language given, if any.</summary>
    public TestPhone(string language = null, string dataFolder = null)
    {
        if (language != null)
        {
            LogicTestData.SetCulture(language);
        }

        // Each phone gets a new folder unless one is given, so a start is on empty data and a
        // restart is on the data an earlier phone left.
        string root = DataFolder = dataFolder ?? Path.Combine(TestSetup.DataRoot, "phone-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(root, ".local", "share"));
        Directory.CreateDirectory(Path.Combine(root, "Documents"));
        // The app's data and document folders follow HOME and XDG_DATA_HOME, so they move into
        // this phone's folder.
        Environment.SetEnvironmentVariable("HOME", root);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, ".local", "share"));
        // Pooled connections to an earlier phone's database are dropped so the next open goes to
        // the database under the new HOME.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();

        // App's static fields as a new process has them, and no popup open
        App.UserSetting = DBSelect<object>.SelectUserSettings();
        App.User = DBSelect<object>.SelectUser();
        App.firstAppStartViewDisplayed = false;
        MopupService.Instance.PopAllAsync();
        foreach (var popup in Syncfusion.Maui.Popup.SfPopup.OpenPopups.ToList())
        {
            popup.Dismiss();
        }

        // The host's synchronization context is made current before the app starts, so work the
        // app posts runs when the host runs commands.
        var context = new HostSynchronizationContext();
        SynchronizationContext.SetSynchronizationContext(context);
        host = new Host(context, output);
        // On failure the assertion message is what the host printed.
        Assert.True(host.Start(MauiProgram.CreateMauiApp), output.ToString());
    }

    /// <summary>Shows the list of applications loaded anew with what a test saved after the start: past the first-start
    /// message, to another page and back, and past the weekly message where it shows (on a Sunday), as a user taps OK.</summary>
    public void ShowTheSavedApplications()
    {
        Run("back", "go SettingsPage", "go ResumesPage");
        if (MopupService.Instance.PopupStack.LastOrDefault() is DisplayWeeklyStatisticsPopUpPage)
        {
            Run("tap BtnOK");
        }
    }

    /// <summary>The folder that holds the app's data on this phone.</summary>
    public string DataFolder { get; }

    /// <summary>The page the shell shows.</summary>
    public Page CurrentPage => Shell.Current.CurrentPage;

    /// <summary>Runs typed commands (show, go, tap, type, pick ...) and gives what the host printed for them; fails on the
    /// first error the host prints.</summary>
    public string Run(params string[] commands)
    {
        // Output offsets keep each check to new text: first for the whole batch, start for one
        // command.
        int first = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            int start = output.GetStringBuilder().Length;
            host.Run(command);
            string printed = output.ToString()[start..];
            // Checking after each command stops at the first command that printed an error, not at
            // the end of the batch.
            Assert.False(printed.Contains("error:"), printed);
        }

        return output.ToString()[first..];
    }

    /// <summary>Ends the app: no application, the device language of before, the data folders back at the tests' scratch folder.</summary>
    public void Dispose()
    {
        Application.Current = null;
        // With Culture null the resource classes follow CurrentUICulture again, so the next
        // phone's language applies.
        Code.Resx.AppResource.Culture = null;
        Code.Cv.Resx.AppResourceCv.Culture = null;
        CultureInfo.CurrentCulture = culture;
        CultureInfo.CurrentUICulture = uiCulture;
        SynchronizationContext.SetSynchronizationContext(null);
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
        // Code that runs outside a TestPhone writes under the tests' scratch folder again.
        Environment.SetEnvironmentVariable("HOME", TestSetup.DataRoot);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(TestSetup.DataRoot, ".local", "share"));
    }
}

/// <summary>The app's start: on an empty data folder, and again on the data of an earlier start.</summary>
public class AppStartTests
{
    /// <summary>Starts the app on an empty data folder, lets <paramref name="firstStart"/> play it (or save data behind it), ends
    /// it and starts it again on the same data, as a user opens the app again.</summary>
    internal static TestPhone StartAgainAfter(Action<TestPhone> firstStart, string language = null)
    {
        string dataFolder;
        // The first phone is disposed before the second starts, as a closed app is before it is
        // opened again.
        using (var phone = new TestPhone(language))
        {
            firstStart(phone);
            dataFolder = phone.DataFolder;
        }

        return new TestPhone(language, dataFolder);
    }

    /// <summary>The routes of the flyout items the menu lists.</summary>
    static string[] MenuRoutes(TestPhone phone) => [.. Regex.Matches(phone.Run("menu"), @"\(go (\w+)\)").Select(m => m.Groups[1].Value)];

    [Fact]
    public void StartOnAnEmptyDataFolderCreatesTheDatabaseAndShowsTheApplicationsWithAMenuOfFourPagesThatHasEightOnTheStartAfterAnApplicationIsSaved()
    {
        using var phone = StartAgainAfter(first =>
        {
            Assert.True(File.Exists(DBLayer.DataBaseDirectory));
            Assert.IsType<AppShell>(Application.Current.MainPage);
            Assert.IsType<ResumesPage>(first.CurrentPage);
            Assert.Equal(["ResumesPage", "AddPersonalDataCvPage", "SettingsPage", "HelpPage"], MenuRoutes(first));
            LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));
        });

        // The four extra pages show only on a start that finds a saved application.
        Assert.Equal(["ResumesPage", "AddPersonalDataCvPage", "ResumesSearchPage", "ResumesStatisticsPage", "ResumesExportPage", "JobAgentsPage",
            "SettingsPage", "HelpPage"], MenuRoutes(phone));
    }
}
