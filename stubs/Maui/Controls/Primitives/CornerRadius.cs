// Stand-in for Microsoft.Maui.CornerRadius (.NET MAUI Core) and its XAML type converter.
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui;

/// <summary>The radii of the four corners of a rounded shape.</summary>
[TypeConverter(typeof(Converters.CornerRadiusTypeConverter))]
public struct CornerRadius : IEquatable<CornerRadius>
{
    /// <summary>Radius of the top left corner.</summary>
    public double TopLeft { get; }

    /// <summary>Radius of the top right corner.</summary>
    public double TopRight { get; }

    /// <summary>Radius of the bottom left corner.</summary>
    public double BottomLeft { get; }

    /// <summary>Radius of the bottom right corner.</summary>
    public double BottomRight { get; }

    /// <summary>The same radius on every corner.</summary>
    public CornerRadius(double uniformRadius) : this(uniformRadius, uniformRadius, uniformRadius, uniformRadius) { }

    /// <summary>Each corner its own radius.</summary>
    public CornerRadius(double topLeft, double topRight, double bottomLeft, double bottomRight)
    {
        TopLeft = topLeft;
        TopRight = topRight;
        BottomLeft = bottomLeft;
        BottomRight = bottomRight;
    }

    /// <summary>The same radius on every corner.</summary>
    public static implicit operator CornerRadius(double uniformRadius) => new(uniformRadius);

    /// <inheritdoc/>
    public bool Equals(CornerRadius other) => TopLeft == other.TopLeft && TopRight == other.TopRight && BottomLeft == other.BottomLeft && BottomRight == other.BottomRight;

    /// <inheritdoc/>
    public override bool Equals(object obj) => obj is CornerRadius other && Equals(other);

    /// <inheritdoc/>
    public override int GetHashCode() => HashCode.Combine(TopLeft, TopRight, BottomLeft, BottomRight);

    /// <summary>Compares two radii corner by corner.</summary>
    public static bool operator ==(CornerRadius left, CornerRadius right) => left.Equals(right);

    /// <summary>Compares two radii corner by corner.</summary>
    public static bool operator !=(CornerRadius left, CornerRadius right) => !left.Equals(right);

    /// <inheritdoc/>
    public override string ToString() => string.Create(CultureInfo.InvariantCulture, $"{TopLeft},{TopRight},{BottomLeft},{BottomRight}");
}
