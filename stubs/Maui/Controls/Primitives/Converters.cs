// Stand-in for the XAML type converters of .NET MAUI Core (Microsoft.Maui.Converters): they turn attribute strings into values.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui.Converters;

/// <summary>Base of the converters here: converts from a string, read in the invariant culture.</summary>
public abstract class StringTypeConverter : TypeConverter
{
    /// <inheritdoc/>
    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

    /// <inheritdoc/>
    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
        var text = value?.ToString()?.Trim();
        if (string.IsNullOrEmpty(text))
            throw new FormatException($"Cannot convert an empty string with {GetType().Name}");
        return Convert(text) ?? throw new FormatException($"Cannot convert \"{text}\" with {GetType().Name}");
    }

    /// <summary>Converts a trimmed, non-empty string; null when it cannot be read.</summary>
    protected abstract object Convert(string text);

    /// <summary>Splits a list of numbers separated by commas or spaces; null when one is no number.</summary>
    protected static double[] ParseNumbers(string text)
    {
        var parts = text.Split([',', ' '], StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var numbers = new double[parts.Length];
        for (var i = 0; i < parts.Length; i++)
            if (!double.TryParse(parts[i], NumberStyles.Number, CultureInfo.InvariantCulture, out numbers[i]))
                return null;
        return numbers;
    }
}

/// <summary>Converts "10", "10,5" (horizontal, vertical) or "1,2,3,4" (left, top, right, bottom) to a <see cref="Thickness"/>.</summary>
public class ThicknessTypeConverter : StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) => ParseNumbers(text) switch
    {
        [var u] => new Thickness(u),
        [var h, var v] => new Thickness(h, v),
        [var l, var t, var r, var b] => new Thickness(l, t, r, b),
        _ => null,
    };
}

/// <summary>Converts "5" or "1,2,3,4" (top left, top right, bottom left, bottom right) to a <see cref="CornerRadius"/>.</summary>
public class CornerRadiusTypeConverter : StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) => ParseNumbers(text) switch
    {
        [var u] => new CornerRadius(u),
        [var tl, var tr, var bl, var br] => new CornerRadius(tl, tr, bl, br),
        _ => null,
    };
}

/// <summary>Converts "Auto", "*", "0.4*" or "53" to a <see cref="GridLength"/>.</summary>
public class GridLengthTypeConverter : StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) => Parse(text);

    /// <summary>Reads one grid length; null when the text is none.</summary>
    internal static GridLength? Parse(string text)
    {
        text = text.Trim();
        if (text.Equals("auto", StringComparison.OrdinalIgnoreCase))
            return GridLength.Auto;
        if (text == "*")
            return GridLength.Star;
        if (text.EndsWith('*'))
            return double.TryParse(text[..^1], NumberStyles.Number, CultureInfo.InvariantCulture, out var share) ? new GridLength(share, GridUnitType.Star) : null;
        return double.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out var size) ? new GridLength(size) : null;
    }
}

/// <summary>Converts "Default", "Numeric" or "Url" to the <see cref="Keyboard"/> of that name.</summary>
public class KeyboardTypeConverter : StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) =>
        typeof(Keyboard).GetProperty(text.StartsWith("Keyboard.", StringComparison.Ordinal) ? text[9..] : text)?.GetValue(null);
}
