using CommunityToolkit.Maui;
using Mopups.Hosting;
using Plugin.MauiMTAdmob;
using Syncfusion.Maui.Core.Hosting;

namespace ResumeManagerApp;

/// <summary>
/// The start of the app: MAUI builds the <see cref="App"/> through <see cref="CreateMauiApp"/>.
/// </summary>
public static class MauiProgram
{
    /// <summary>
    /// Builds the app with the packages its pages use.
    /// </summary>
    /// <returns>The built app.</returns>
    public static MauiApp CreateMauiApp()
    {
        MauiAppBuilder builder = MauiApp.CreateBuilder();
        // Each call registers a package's handlers on the builder. All of them must run before
        // Build, which produces the finished app from this configuration.
        builder
            .UseMauiApp<App>()
            .UseMauiCommunityToolkit()
            .ConfigureSyncfusionCore()
            .ConfigureMopups()
            .UseMauiMTAdmob();

        return builder.Build();
    }
}
