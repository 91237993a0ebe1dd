// Stand-in for Microsoft.Maui.Controls.FontSizeConverter and Device.GetNamedSize: named font sizes as Android sizes them.
using System.Globalization;

namespace Microsoft.Maui.Controls;

/// <summary>Converts a font size in XAML: a number ("13") or a named size ("Medium", "Large", "Title"...).</summary>
public class FontSizeConverter : Microsoft.Maui.Converters.StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text)
    {
        if (double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var size))
            return size;
        if (text.StartsWith("NamedSize.", StringComparison.Ordinal))
            text = text[10..];
        return Enum.TryParse<NamedSize>(text, true, out var named) ? Device.GetNamedSize(named, typeof(Label)) : null;
    }
}

/// <summary>Device-dependent values (obsolete in MAUI, still called by the app).</summary>
public static class Device
{
    /// <summary>The size in device-independent units of a named font size (Android's values).</summary>
    public static double GetNamedSize(NamedSize size, Type targetElementType) => size switch
    {
        NamedSize.Micro => 10,
        NamedSize.Small => 14,
        NamedSize.Medium => 17,
        NamedSize.Large => 22,
        NamedSize.Body => 16,
        NamedSize.Header => 96,
        NamedSize.Title => 24,
        NamedSize.Subtitle => 16,
        NamedSize.Caption => 12,
        _ => 14,
    };
}
