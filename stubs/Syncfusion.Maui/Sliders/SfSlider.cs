// Stand-in for Syncfusion.Maui.Sliders (SfSlider, its style and tooltip types, SliderValueChangedEventArgs): a value
// between Minimum and Maximum, kept in range, with ValueChanged raised on each change and a drag's start and end events.
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Sliders;

/// <summary>Where a slider's tooltip appears.</summary>
public enum SliderTooltipPosition
{
    /// <summary>Where there is room.</summary>
    Auto,
}

/// <summary>Data of <see cref="SfSlider.ValueChanged"/>.</summary>
public class SliderValueChangedEventArgs : EventArgs
{
    /// <summary>The value before.</summary>
    public double OldValue { get; internal set; }

    /// <summary>The value now.</summary>
    public double NewValue { get; internal set; }
}

/// <summary>The look of a slider's thumb.</summary>
public class SliderThumbStyle
{
    /// <summary>The thumb's fill.</summary>
    public Brush Fill { get; set; }
}

/// <summary>The look of the ring around a pressed thumb.</summary>
public class SliderThumbOverlayStyle
{
    /// <summary>The ring's fill.</summary>
    public Brush Fill { get; set; }

    /// <summary>The ring's radius.</summary>
    public double Radius { get; set; } = 24;
}

/// <summary>The look of a slider's track.</summary>
public class SliderTrackStyle
{
    /// <summary>The fill of the part below the value.</summary>
    public Brush ActiveFill { get; set; }

    /// <summary>The fill of the part above the value.</summary>
    public Brush InactiveFill { get; set; }
}

/// <summary>The label that shows a slider's value.</summary>
public class SliderTooltip
{
    /// <summary>Whether the tooltip is shown all the time.</summary>
    public bool ShowAlways { get; set; }

    /// <summary>Where it appears.</summary>
    public SliderTooltipPosition Position { get; set; }

    /// <summary>The font size of its text.</summary>
    public double FontSize { get; set; } = 14;

    /// <summary>The .NET number format of the value shown.</summary>
    public string NumberFormat { get; set; }

    /// <summary>Its background.</summary>
    public Brush Fill { get; set; }
}

/// <summary>A slider over a range of numbers.</summary>
public class SfSlider : SfView
{
    /// <summary>Bindable property of <see cref="Value"/>.</summary>
    public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(SfSlider), 0d, BindingMode.TwoWay,
        coerceValue: (b, v) => ((SfSlider)b).Clamp((double)v),
        propertyChanged: (b, o, n) => ((SfSlider)b).ValueChanged?.Invoke(b, new() { OldValue = (double)o, NewValue = (double)n }));

    /// <summary>Bindable property of <see cref="Minimum"/>.</summary>
    public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(SfSlider), 0d,
        propertyChanged: (b, o, n) => ((SfSlider)b).Value = ((SfSlider)b).Value);

    /// <summary>Bindable property of <see cref="Maximum"/>.</summary>
    public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(SfSlider), 1d,
        propertyChanged: (b, o, n) => ((SfSlider)b).Value = ((SfSlider)b).Value);

    /// <summary>The value, kept between <see cref="Minimum"/> and <see cref="Maximum"/>.</summary>
    public double Value
    {
        get => (double)GetValue(ValueProperty);
        set => SetValue(ValueProperty, value);
    }

    /// <summary>The smallest value.</summary>
    public double Minimum
    {
        get => (double)GetValue(MinimumProperty);
        set => SetValue(MinimumProperty, value);
    }

    /// <summary>The largest value.</summary>
    public double Maximum
    {
        get => (double)GetValue(MaximumProperty);
        set => SetValue(MaximumProperty, value);
    }

    /// <summary>The step between the labels and ticks.</summary>
    public double Interval { get; set; }

    /// <summary>The look of the thumb.</summary>
    public SliderThumbStyle ThumbStyle { get; set; } = new();

    /// <summary>The look of the ring around a pressed thumb.</summary>
    public SliderThumbOverlayStyle ThumbOverlayStyle { get; set; } = new();

    /// <summary>The look of the track.</summary>
    public SliderTrackStyle TrackStyle { get; set; } = new();

    /// <summary>The tooltip that shows the value, or null for none.</summary>
    public SliderTooltip Tooltip { get; set; }

    /// <summary>Raised when the value changed.</summary>
    public event EventHandler<SliderValueChangedEventArgs> ValueChanged;

    /// <summary>Raised when the user lets go of the thumb.</summary>
    public event EventHandler<EventArgs> ValueChangeEnd;

    /// <summary>Drags the thumb to <paramref name="value"/> as a finger does (the host plays the finger): sets
    /// <see cref="Value"/> and raises <see cref="ValueChangeEnd"/>.</summary>
    public void Drag(double value)
    {
        Value = value;
        ValueChangeEnd?.Invoke(this, EventArgs.Empty);
    }

    double Clamp(double value) => Math.Clamp(value, Math.Min(Minimum, Maximum), Math.Max(Minimum, Maximum));
}
