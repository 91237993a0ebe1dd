// Stand-in for CommunityToolkit.Maui.AppBuilderExtensions.UseMauiCommunityToolkit.
namespace CommunityToolkit.Maui;

/// <summary>Registers the toolkit with the app builder.</summary>
public static class AppBuilderExtensions
{
    /// <summary>Registers the toolkit; the stand-in's views need no handlers.</summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
