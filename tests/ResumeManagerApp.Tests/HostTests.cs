using MauiHost;

namespace ResumeManagerApp.Tests;

/// <summary>The host's typed commands on the app started as MAUI starts it.</summary>
public class HostTests
{
    /// <summary>Starts the app on an empty data folder and runs <paramref name="commands"/>; what the host printed.</summary>
    static string Play(params string[] commands)
    {
        string root = Path.Combine(TestSetup.DataRoot, "host-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("HOME", root);
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, ".local", "share"));
        var previous = SynchronizationContext.Current;
        var context = new HostSynchronizationContext();
        SynchronizationContext.SetSynchronizationContext(context);
        StringWriter output = new();
        try
        {
            using Host host = new(context, output);
            Assert.True(host.Start(MauiProgram.CreateMauiApp), output.ToString());
            foreach (string command in commands)
                Assert.True(host.Run(command));
            return output.ToString();
        }
        finally
        {
            SynchronizationContext.SetSynchronizationContext(previous);
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Environment.SetEnvironmentVariable("HOME", TestSetup.DataRoot);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(TestSetup.DataRoot, ".local", "share"));
        }
    }

    [Fact]
    public void GoShowsTheFlyoutItemThatMenuLists()
    {
        string printed = Play("back", "menu", "go SettingsPage", "show");

        Assert.Contains("(go SettingsPage)", printed);
        Assert.Contains("== SettingsPage", printed);
        Assert.IsType<Code.Views.SettingsPage>(Shell.Current.CurrentPage);
    }

    [Fact]
    public void AFailingCommandIsPrintedAndTheNextOneRuns()
    {
        string printed = Play("tap NoSuchButton", "go HelpPage");

        Assert.Contains("error: nothing named or showing \"NoSuchButton\"", printed);
        Assert.IsType<Code.Views.HelpPage>(Shell.Current.CurrentPage);
    }
}
