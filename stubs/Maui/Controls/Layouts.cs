// Stand-in for the layouts and containers of .NET MAUI Controls: StackLayout, VerticalStackLayout, HorizontalStackLayout,
// AbsoluteLayout, ScrollView, Frame and Border. They hold their children in the element tree; they do not measure them.
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>A layout that stacks its children with space between them.</summary>
public abstract class StackBase : Layout
{
    /// <summary>Backs <see cref="Spacing"/>.</summary>
    public static readonly BindableProperty SpacingProperty = BindableProperty.Create(nameof(Spacing), typeof(double), typeof(StackBase), 0d);

    /// <summary>The space between two children.</summary>
    public double Spacing { get => (double)GetValue(SpacingProperty); set => SetValue(SpacingProperty, value); }
}

/// <summary>A stack of children, top to bottom or start to end.</summary>
public class StackLayout : StackBase
{
    /// <summary>Backs <see cref="Orientation"/>.</summary>
    public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(StackOrientation), typeof(StackLayout), StackOrientation.Vertical);

    /// <summary>The direction of the stack.</summary>
    public StackOrientation Orientation { get => (StackOrientation)GetValue(OrientationProperty); set => SetValue(OrientationProperty, value); }
}

/// <summary>A stack of children, top to bottom.</summary>
public class VerticalStackLayout : StackBase
{
}

/// <summary>A stack of children, start to end.</summary>
public class HorizontalStackLayout : StackBase
{
}

/// <summary>A layout that places each child in bounds of its own.</summary>
public class AbsoluteLayout : Layout
{
    /// <summary>A bound's width or height that follows the child's own size.</summary>
    public static double AutoSize => -1;

    /// <summary>The attached bounds of a child.</summary>
    public static readonly BindableProperty LayoutBoundsProperty = BindableProperty.CreateAttached("LayoutBounds", typeof(Rect), typeof(AbsoluteLayout), new Rect(0, 0, AutoSize, AutoSize));

    /// <summary>Places <paramref name="bindable"/> in <paramref name="bounds"/>.</summary>
    public static void SetLayoutBounds(BindableObject bindable, Rect bounds) => bindable.SetValue(LayoutBoundsProperty, bounds);
}

/// <summary>A view that scrolls its content.</summary>
[ContentProperty(nameof(Content))]
public class ScrollView : View
{
    /// <summary>Backs <see cref="Content"/>.</summary>
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ScrollView), null,
        propertyChanged: (b, o, n) => ((ScrollView)b).Replace(o as Element, n as Element));

    /// <summary>Backs <see cref="Padding"/>.</summary>
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ScrollView), default(Thickness));

    /// <summary>Backs <see cref="VerticalScrollBarVisibility"/>.</summary>
    public static readonly BindableProperty VerticalScrollBarVisibilityProperty = BindableProperty.Create(nameof(VerticalScrollBarVisibility), typeof(ScrollBarVisibility), typeof(ScrollView), ScrollBarVisibility.Default);

    /// <summary>The scrolled view.</summary>
    public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

    /// <summary>Space around the content.</summary>
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

    /// <summary>When the vertical scroll bar shows.</summary>
    public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }

    void Replace(Element old, Element now)
    {
        RemoveLogicalChild(old);
        AddLogicalChild(now);
    }
}

/// <summary>A framed box around one view (obsolete in MAUI, still used by the app).</summary>
public class Frame : ContentView
{
    /// <summary>Backs <see cref="BorderColor"/>.</summary>
    public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Frame), null);

    /// <summary>Backs <see cref="CornerRadius"/>.</summary>
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(float), typeof(Frame), -1f);

    /// <summary>Backs <see cref="HasShadow"/>.</summary>
    public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(Frame), true);

    /// <summary>The colour of the frame's line.</summary>
    public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }

    /// <summary>The radius of the frame's corners.</summary>
    public float CornerRadius { get => (float)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

    /// <summary>Whether the frame casts a shadow.</summary>
    public bool HasShadow { get => (bool)GetValue(HasShadowProperty); set => SetValue(HasShadowProperty, value); }
}

/// <summary>A border around one view, drawn along a shape.</summary>
[ContentProperty(nameof(Content))]
public class Border : View
{
    /// <summary>Backs <see cref="Content"/>.</summary>
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(Border), null,
        propertyChanged: (b, o, n) =>
        {
            var border = (Border)b;
            border.RemoveLogicalChild(o as Element);
            border.AddLogicalChild(n as Element);
        });

    /// <summary>Backs <see cref="Padding"/>.</summary>
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Border), default(Thickness));

    /// <summary>Backs <see cref="Stroke"/>.</summary>
    public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(Border), null);

    /// <summary>Backs <see cref="StrokeThickness"/>.</summary>
    public static readonly BindableProperty StrokeThicknessProperty = BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(Border), 1d);

    /// <summary>Backs <see cref="StrokeShape"/>.</summary>
    public static readonly BindableProperty StrokeShapeProperty = BindableProperty.Create(nameof(StrokeShape), typeof(Shape), typeof(Border), null);

    /// <summary>The bordered view.</summary>
    public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }

    /// <summary>Space between the border and the content.</summary>
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

    /// <summary>The paint of the border line.</summary>
    public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }

    /// <summary>The width of the border line.</summary>
    public double StrokeThickness { get => (double)GetValue(StrokeThicknessProperty); set => SetValue(StrokeThicknessProperty, value); }

    /// <summary>The shape the border follows (a rectangle when none).</summary>
    public Shape StrokeShape { get => (Shape)GetValue(StrokeShapeProperty); set => SetValue(StrokeShapeProperty, value); }
}
