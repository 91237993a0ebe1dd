// Stand-in for Syncfusion.Maui.Themes: IThemeElement and ThemeElement.InitializeThemeResources, which make a control
// take its theme colours (its OnControlThemeChanged sets them as dynamic resources).
namespace Syncfusion.Maui.Themes;

/// <summary>A control that takes its colours from the theme.</summary>
public interface IThemeElement
{
    /// <summary>Called when the control's own theme changes.</summary>
    void OnControlThemeChanged(string oldTheme, string newTheme);

    /// <summary>Called when the common theme changes.</summary>
    void OnCommonThemeChanged(string oldTheme, string newTheme);
}

/// <summary>Applies the theme to controls.</summary>
public static class ThemeElement
{
    /// <summary>The theme in force; the stand-in has only the default one.</summary>
    const string DefaultTheme = "Default";

    /// <summary>Applies the theme named by <paramref name="controlKey"/> to <paramref name="element"/>: an
    /// <see cref="IThemeElement"/> is told the theme, so that it sets its theme colours.</summary>
    public static void InitializeThemeResources(Element element, string controlKey)
    {
        if (element is IThemeElement themeElement)
        {
            themeElement.OnCommonThemeChanged(string.Empty, DefaultTheme);
            themeElement.OnControlThemeChanged(string.Empty, DefaultTheme);
        }
    }
}
