// Stand-in for Microsoft.Maui.Thickness (.NET MAUI Core) and its XAML type converter.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui;

/// <summary>The space around an element: left, top, right and bottom.</summary>
[TypeConverter(typeof(Converters.ThicknessTypeConverter))]
public struct Thickness : IEquatable<Thickness>
{
    /// <summary>Space on the left.</summary>
    public double Left { get; set; }

    /// <summary>Space on the top.</summary>
    public double Top { get; set; }

    /// <summary>Space on the right.</summary>
    public double Right { get; set; }

    /// <summary>Space on the bottom.</summary>
    public double Bottom { get; set; }

    /// <summary>The same space on all four sides.</summary>
    public Thickness(double uniformSize) : this(uniformSize, uniformSize, uniformSize, uniformSize) { }

    /// <summary>One space left and right, another top and bottom.</summary>
    public Thickness(double horizontalSize, double verticalSize) : this(horizontalSize, verticalSize, horizontalSize, verticalSize) { }

    /// <summary>Each side its own space.</summary>
    public Thickness(double left, double top, double right, double bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    /// <summary>The same space on all four sides.</summary>
    public static implicit operator Thickness(double uniformSize) => new(uniformSize);

    /// <inheritdoc/>
    public bool Equals(Thickness other) => Left == other.Left && Top == other.Top && Right == other.Right && Bottom == other.Bottom;

    /// <inheritdoc/>
    public override bool Equals(object obj) => obj is Thickness other && Equals(other);

    /// <inheritdoc/>
    public override int GetHashCode() => HashCode.Combine(Left, Top, Right, Bottom);

    /// <summary>Compares two thicknesses side by side.</summary>
    public static bool operator ==(Thickness left, Thickness right) => left.Equals(right);

    /// <summary>Compares two thicknesses side by side.</summary>
    public static bool operator !=(Thickness left, Thickness right) => !left.Equals(right);

    /// <inheritdoc/>
    public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"{Left},{Top},{Right},{Bottom}");
}
