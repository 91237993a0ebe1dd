// Stand-in for the simple views of .NET MAUI Controls: Image, Switch, ActivityIndicator and BoxView. They hold their values
// and raise their events; nothing is drawn.
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>A view that shows an image.</summary>
public class Image : View
{
    /// <summary>Backs <see cref="Source"/>.</summary>
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null);

    /// <summary>Backs <see cref="Aspect"/>.</summary>
    public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(Image), Aspect.AspectFit);

    /// <summary>The image shown.</summary>
    public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

    /// <summary>How the image is scaled into the view.</summary>
    public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
}

/// <summary>An on/off switch.</summary>
public class Switch : View
{
    /// <summary>Backs <see cref="IsToggled"/>.</summary>
    public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
        propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new((bool)n)));

    /// <summary>True when the switch is on.</summary>
    public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }

    /// <summary>Raised when the switch was turned on or off.</summary>
    public event EventHandler<ToggledEventArgs> Toggled;
}

/// <summary>A spinning sign that work is going on.</summary>
public class ActivityIndicator : View
{
    /// <summary>Backs <see cref="IsRunning"/>.</summary>
    public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityIndicator), false);

    /// <summary>Backs <see cref="Color"/>.</summary>
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(ActivityIndicator), null);

    /// <summary>True while the sign spins.</summary>
    public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }

    /// <summary>The colour of the sign.</summary>
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
}

/// <summary>A box of one colour, used as a line or block.</summary>
public class BoxView : View
{
    /// <summary>Backs <see cref="Color"/>.</summary>
    public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BoxView), null);

    /// <summary>The colour of the box.</summary>
    public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
}
