// Stand-in for Microsoft.Maui.GridLength and GridUnitType (.NET MAUI Core).
using System.ComponentModel;
using System.Globalization;

namespace Microsoft.Maui;

/// <summary>How a grid row height or column width is measured.</summary>
public enum GridUnitType
{
    /// <summary>A fixed size in device-independent units.</summary>
    Absolute,
    /// <summary>A share of the space left over.</summary>
    Star,
    /// <summary>As large as the content needs.</summary>
    Auto,
}

/// <summary>The height of a grid row or the width of a grid column.</summary>
[TypeConverter(typeof(Converters.GridLengthTypeConverter))]
public readonly struct GridLength : IEquatable<GridLength>
{
    /// <summary>Sized to the content.</summary>
    public static readonly GridLength Auto = new(1, GridUnitType.Auto);

    /// <summary>One share of the space left over.</summary>
    public static readonly GridLength Star = new(1, GridUnitType.Star);

    /// <summary>The number of units or shares.</summary>
    public double Value { get; }

    /// <summary>The unit of <see cref="Value"/>.</summary>
    public GridUnitType GridUnitType { get; }

    /// <summary>A fixed size.</summary>
    public GridLength(double value) : this(value, GridUnitType.Absolute) { }

    /// <summary>A size in the given unit.</summary>
    public GridLength(double value, GridUnitType type)
    {
        if (value < 0 || double.IsNaN(value))
            throw new ArgumentException("value is less than 0 or is not a number", nameof(value));
        Value = value;
        GridUnitType = type;
    }

    /// <summary>A fixed size.</summary>
    public static implicit operator GridLength(double absoluteValue) => new(absoluteValue);

    /// <inheritdoc/>
    public bool Equals(GridLength other) => GridUnitType == other.GridUnitType && Value == other.Value;

    /// <inheritdoc/>
    public override bool Equals(object obj) => obj is GridLength other && Equals(other);

    /// <inheritdoc/>
    public override int GetHashCode() => HashCode.Combine(Value, GridUnitType);

    /// <summary>Compares value and unit.</summary>
    public static bool operator ==(GridLength left, GridLength right) => left.Equals(right);

    /// <summary>Compares value and unit.</summary>
    public static bool operator !=(GridLength left, GridLength right) => !left.Equals(right);

    /// <inheritdoc/>
    public override string ToString() => GridUnitType switch
    {
        GridUnitType.Auto => "Auto",
        GridUnitType.Star => Value.ToString(CultureInfo.InvariantCulture) + "*",
        _ => Value.ToString(CultureInfo.InvariantCulture),
    };
}
