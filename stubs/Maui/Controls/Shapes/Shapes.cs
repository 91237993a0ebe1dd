// Stand-in for Microsoft.Maui.Controls.Shapes: Shape, Rectangle, RoundRectangle, Ellipse and Line hold their paint; nothing is drawn.
namespace Microsoft.Maui.Controls.Shapes;

/// <summary>A view that draws a shape.</summary>
public abstract class Shape : View
{
    /// <summary>Backs <see cref="Fill"/>.</summary>
    public static readonly BindableProperty FillProperty = BindableProperty.Create(nameof(Fill), typeof(Brush), typeof(Shape), null);

    /// <summary>Backs <see cref="Stroke"/>.</summary>
    public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Shape), null);

    /// <summary>Backs <see cref="StrokeThickness"/>.</summary>
    public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Shape), 1d);

    /// <summary>The paint inside the shape.</summary>
    public Brush Fill { get => (Brush)GetValue(FillProperty); set => SetValue(FillProperty, value); }

    /// <summary>The paint of the outline.</summary>
    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }

    /// <summary>The width of the outline.</summary>
    public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }
}

/// <summary>A rectangle.</summary>
public sealed class Rectangle : Shape
{
}

/// <summary>A rectangle with rounded corners.</summary>
public sealed class RoundRectangle : Shape
{
    /// <summary>Backs <see cref="CornerRadius"/>.</summary>
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(RoundRectangle), new CornerRadius());

    /// <summary>The radii of the corners.</summary>
    public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
}

/// <summary>An ellipse filling the view's bounds.</summary>
public sealed class Ellipse : Shape
{
}

/// <summary>A straight line.</summary>
public sealed class Line : Shape
{
}
