// Stand-in for Syncfusion.Maui.Core.Hosting.AppHostBuilderExtensions.ConfigureSyncfusionCore.
namespace Syncfusion.Maui.Core.Hosting;

/// <summary>Registers Syncfusion's controls with the app builder.</summary>
public static class AppHostBuilderExtensions
{
    /// <summary>Registers Syncfusion's controls; the stand-in's controls need no handlers.</summary>
    public static MauiAppBuilder ConfigureSyncfusionCore(this MauiAppBuilder builder) => builder;
}
