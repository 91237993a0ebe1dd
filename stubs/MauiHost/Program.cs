// Stand-in for the phone: starts the app as MAUI does (MauiProgram.CreateMauiApp, the application, its window) and
// runs the typed commands of standard input (see Host).
namespace MauiHost;

/// <summary>The program's entry point.</summary>
public static class Program
{
    /// <summary>Starts the app and runs the commands read from standard input.</summary>
    public static int Main()
    {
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
