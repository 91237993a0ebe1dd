// Stand-in for Syncfusion.Maui.Buttons.SfCheckBox: a check box whose IsChecked a tap toggles.
namespace Syncfusion.Maui.Buttons;

/// <summary>A check box.</summary>
public class SfCheckBox : View
{
    /// <summary>Bindable property of <see cref="IsChecked"/>.</summary>
    public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfCheckBox), false, BindingMode.TwoWay);

    /// <summary>Creates an unchecked box; a tap toggles it.</summary>
    public SfCheckBox()
    {
        var tap = new TapGestureRecognizer();
        // A tap here always ends on true or false; this stub has no three-state mode, in which
        // Syncfusion's box also reaches null on a tap.
        tap.Tapped += (_, _) => IsChecked = IsChecked != true;
        GestureRecognizers.Add(tap);
    }

    /// <summary>Whether the box is checked (null: indeterminate).</summary>
    public bool? IsChecked
    {
        get => (bool?)GetValue(IsCheckedProperty);
        set => SetValue(IsCheckedProperty, value);
    }

    /// <summary>The colour of the unchecked box.</summary>
    public Color UncheckedColor { get; set; }

    /// <summary>The colour of the checked box.</summary>
    public Color CheckedColor { get; set; }
}
