// Stand-in for Mopups.Hosting.AppHostBuilderExtensions.ConfigureMopups.
namespace Mopups.Hosting;

/// <summary>Registers Mopups with the app builder.</summary>
public static class AppHostBuilderExtensions
{
    /// <summary>Registers Mopups; the stand-in's popup pages need no handlers.</summary>
    public static MauiAppBuilder ConfigureMopups(this MauiAppBuilder builder) => builder;
}
