// Stand-in for Microsoft.Maui.Controls.LayoutOptions and its XAML type converter.
using System.ComponentModel;

namespace Microsoft.Maui.Controls;

/// <summary>How a view is placed in the space its layout gives it, and whether it asks for more.</summary>
[TypeConverter(typeof(LayoutOptionsConverter))]
public struct LayoutOptions : IEquatable<LayoutOptions>
{
    /// <summary>At the start, no expansion.</summary>
    public static readonly LayoutOptions Start = new(LayoutAlignment.Start, false);
    /// <summary>In the middle, no expansion.</summary>
    public static readonly LayoutOptions Center = new(LayoutAlignment.Center, false);
    /// <summary>At the end, no expansion.</summary>
    public static readonly LayoutOptions End = new(LayoutAlignment.End, false);
    /// <summary>Filling the space, no expansion.</summary>
    public static readonly LayoutOptions Fill = new(LayoutAlignment.Fill, false);
    /// <summary>At the start, expanding.</summary>
    public static readonly LayoutOptions StartAndExpand = new(LayoutAlignment.Start, true);
    /// <summary>Filling the space, expanding.</summary>
    public static readonly LayoutOptions FillAndExpand = new(LayoutAlignment.Fill, true);

    /// <summary>Options from an alignment and an expansion flag.</summary>
    public LayoutOptions(LayoutAlignment alignment, bool expands)
    {
        Alignment = alignment;
        Expands = expands;
    }

    /// <summary>Where the view sits.</summary>
    public LayoutAlignment Alignment { get; set; }

    /// <summary>Whether the view takes extra space in a stack.</summary>
    public bool Expands { get; set; }

    /// <inheritdoc/>
    public bool Equals(LayoutOptions other) => Alignment == other.Alignment && Expands == other.Expands;

    /// <inheritdoc/>
    public override bool Equals(object obj) => obj is LayoutOptions other && Equals(other);

    /// <inheritdoc/>
    public override int GetHashCode() => HashCode.Combine(Alignment, Expands);

    /// <summary>Compares alignment and expansion.</summary>
    public static bool operator ==(LayoutOptions left, LayoutOptions right) => left.Equals(right);

    /// <summary>Compares alignment and expansion.</summary>
    public static bool operator !=(LayoutOptions left, LayoutOptions right) => !left.Equals(right);

    /// <inheritdoc/>
    public override string ToString() => Alignment + (Expands ? "AndExpand" : "");
}

/// <summary>Converts "Center", "FillAndExpand", "LayoutOptions.End"... to <see cref="LayoutOptions"/>.</summary>
public class LayoutOptionsConverter : Microsoft.Maui.Converters.StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) =>
        typeof(LayoutOptions).GetField(text.StartsWith("LayoutOptions.", StringComparison.Ordinal) ? text[14..] : text)?.GetValue(null);
}
