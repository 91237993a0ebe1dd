// Stand-in for Microsoft.Maui.Controls.Brush, SolidColorBrush and Shadow: the paint of backgrounds, strokes and shadows.
using System.ComponentModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>The paint that fills an area.</summary>
[TypeConverter(typeof(BrushTypeConverter))]
public abstract class Brush : Element
{
    /// <summary>A brush that paints nothing.</summary>
    public static SolidColorBrush Transparent => new(Colors.Transparent);

    /// <summary>A solid brush of the colour; null stays null.</summary>
    public static implicit operator Brush(Color color) => color == null ? null : new SolidColorBrush(color);
}

/// <summary>A brush of one colour.</summary>
public class SolidColorBrush : Brush
{
    /// <summary>Backs <see cref="Color"/>.</summary>
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(SolidColorBrush));

    /// <summary>A brush with no colour yet.</summary>
    public SolidColorBrush() { }

    /// <summary>A brush of the colour.</summary>
    public SolidColorBrush(Color color) => Color = color;

    /// <summary>The colour painted.</summary>
    public virtual Color Color
    {
        get => (Color)GetValue(ColorProperty);
        set => SetValue(ColorProperty, value);
    }

    /// <inheritdoc/>
    public override bool Equals(object obj) => obj is SolidColorBrush other && Equals(Color, other.Color);

    /// <inheritdoc/>
    public override int GetHashCode() => Color?.GetHashCode() ?? 0;

    /// <inheritdoc/>
    public override string ToString() => Color?.ToArgbHex(true);
}

/// <summary>Converts a colour in XAML ("#FF0000", "Red") to a <see cref="SolidColorBrush"/>.</summary>
public class BrushTypeConverter : Microsoft.Maui.Converters.StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) =>
        TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(text) is Color color ? new SolidColorBrush(color) : null;
}

/// <summary>The shadow an element casts.</summary>
public class Shadow : Element
{
    /// <summary>Backs <see cref="Brush"/>.</summary>
    public static readonly BindableProperty BrushProperty = BindableProperty.Create(nameof(Brush), typeof(Brush), typeof(Shadow));

    /// <summary>Backs <see cref="Offset"/>.</summary>
    public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(Point), typeof(Shadow));

    /// <summary>Backs <see cref="Radius"/>.</summary>
    public static readonly BindableProperty RadiusProperty = BindableProperty.Create(nameof(Radius), typeof(float), typeof(Shadow), 10f);

    /// <summary>Backs <see cref="Opacity"/>.</summary>
    public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(float), typeof(Shadow), 1f);

    /// <summary>The shadow's paint.</summary>
    public Brush Brush
    {
        get => (Brush)GetValue(BrushProperty);
        set => SetValue(BrushProperty, value);
    }

    /// <summary>How far the shadow lies from the element.</summary>
    public Point Offset
    {
        get => (Point)GetValue(OffsetProperty);
        set => SetValue(OffsetProperty, value);
    }

    /// <summary>The blur radius.</summary>
    public float Radius
    {
        get => (float)GetValue(RadiusProperty);
        set => SetValue(RadiusProperty, value);
    }

    /// <summary>The shadow's opacity, 0 to 1.</summary>
    public float Opacity
    {
        get => (float)GetValue(OpacityProperty);
        set => SetValue(OpacityProperty, value);
    }
}
