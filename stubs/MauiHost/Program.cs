// Stand-in for the phone: starts the app as MAUI does (MauiProgram.CreateMauiApp, the application, its window) and
// runs the typed commands of standard input (see Host), on a phone that has a Documents folder and runs in a language.
using System.Globalization;

namespace MauiHost;

/// <summary>The program's entry point.</summary>
public static class Program
{
    /// <summary>Starts the app and runs the commands read from standard input. The phone's Documents folder exists, and where
    /// the machine gives no language (LANG unset or C: the invariant culture) the phone runs in en-US.</summary>
    public static int Main()
    {
        Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
        if (CultureInfo.CurrentCulture.Name.Length == 0)
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new("en-US");
        var context = new HostSynchronizationContext();
        SynchronizationContext.SetSynchronizationContext(context);
        using var host = new Host(context, Console.Out);
        if (!host.Start(ResumeManagerApp.MauiProgram.CreateMauiApp))
            return 1;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Run(line))
                break;
        }
        return 0;
    }
}
