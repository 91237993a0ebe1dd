// Stand-in for Syncfusion.Maui.Core.SfTextInputLayout: a box around one input view with a hint, a helper text and an
// error state. It holds these values and shows its input view (and trailing view) as its children.
namespace Syncfusion.Maui.Core;

/// <summary>A decorated container for one input view.</summary>
[ContentProperty(nameof(Content))]
public class SfTextInputLayout : SfView
{
    /// <summary>Bindable property of <see cref="Content"/>.</summary>
    public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTextInputLayout), null,
        propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Replace((View)o, (View)n));

    /// <summary>Bindable property of <see cref="TrailingView"/>.</summary>
    public static readonly BindableProperty TrailingViewProperty = BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(SfTextInputLayout), null,
        propertyChanged: (b, o, n) => ((SfTextInputLayout)b).Replace((View)o, (View)n));

    /// <summary>Bindable property of <see cref="Hint"/>.</summary>
    public static readonly BindableProperty HintProperty = BindableProperty.Create(nameof(Hint), typeof(string), typeof(SfTextInputLayout), string.Empty);

    /// <summary>Bindable property of <see cref="HelperText"/>.</summary>
    public static readonly BindableProperty HelperTextProperty = BindableProperty.Create(nameof(HelperText), typeof(string), typeof(SfTextInputLayout), string.Empty);

    /// <summary>Bindable property of <see cref="ShowHint"/>.</summary>
    public static readonly BindableProperty ShowHintProperty = BindableProperty.Create(nameof(ShowHint), typeof(bool), typeof(SfTextInputLayout), true);

    /// <summary>Bindable property of <see cref="IsHintAlwaysFloated"/>.</summary>
    public static readonly BindableProperty IsHintAlwaysFloatedProperty = BindableProperty.Create(nameof(IsHintAlwaysFloated), typeof(bool), typeof(SfTextInputLayout), false);

    /// <summary>Bindable property of <see cref="ContainerType"/>.</summary>
    public static readonly BindableProperty ContainerTypeProperty = BindableProperty.Create(nameof(ContainerType), typeof(ContainerType), typeof(SfTextInputLayout), ContainerType.Filled);

    /// <summary>Bindable property of <see cref="ContainerBackground"/>.</summary>
    public static readonly BindableProperty ContainerBackgroundProperty = BindableProperty.Create(nameof(ContainerBackground), typeof(Brush), typeof(SfTextInputLayout));

    /// <summary>Bindable property of <see cref="Stroke"/>.</summary>
    public static readonly BindableProperty StrokeProperty = BindableProperty.Create(nameof(Stroke), typeof(Color), typeof(SfTextInputLayout));

    /// <summary>Bindable property of <see cref="HasError"/>.</summary>
    public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);

    /// <summary>The input view inside the box.</summary>
    public View Content
    {
        get => (View)GetValue(ContentProperty);
        set => SetValue(ContentProperty, value);
    }

    /// <summary>A view shown after the input view.</summary>
    public View TrailingView
    {
        get => (View)GetValue(TrailingViewProperty);
        set => SetValue(TrailingViewProperty, value);
    }

    /// <summary>The hint (label) of the box.</summary>
    public string Hint
    {
        get => (string)GetValue(HintProperty);
        set => SetValue(HintProperty, value);
    }

    /// <summary>The helper text shown below the box.</summary>
    public string HelperText
    {
        get => (string)GetValue(HelperTextProperty);
        set => SetValue(HelperTextProperty, value);
    }

    /// <summary>Whether the hint is shown.</summary>
    public bool ShowHint
    {
        get => (bool)GetValue(ShowHintProperty);
        set => SetValue(ShowHintProperty, value);
    }

    /// <summary>Whether the hint stays above the input even when it is empty.</summary>
    public bool IsHintAlwaysFloated
    {
        get => (bool)GetValue(IsHintAlwaysFloatedProperty);
        set => SetValue(IsHintAlwaysFloatedProperty, value);
    }

    /// <summary>How the box is drawn.</summary>
    public ContainerType ContainerType
    {
        get => (ContainerType)GetValue(ContainerTypeProperty);
        set => SetValue(ContainerTypeProperty, value);
    }

    /// <summary>The background of the box.</summary>
    public Brush ContainerBackground
    {
        get => (Brush)GetValue(ContainerBackgroundProperty);
        set => SetValue(ContainerBackgroundProperty, value);
    }

    /// <summary>The colour of the box's outline.</summary>
    public Color Stroke
    {
        get => (Color)GetValue(StrokeProperty);
        set => SetValue(StrokeProperty, value);
    }

    /// <summary>Whether the box shows an error.</summary>
    public bool HasError
    {
        get => (bool)GetValue(HasErrorProperty);
        set => SetValue(HasErrorProperty, value);
    }

    /// <summary>Whether space is kept for the helper and error texts.</summary>
    public bool ReserveSpaceForAssistiveLabels { get; set; } = true;

    /// <summary>The padding around the input view.</summary>
    public Thickness InputViewPadding { get; set; }

    /// <summary>The outline's thickness while focused.</summary>
    public double FocusedStrokeThickness { get; set; } = 2;

    /// <summary>The outline's thickness while not focused.</summary>
    public double UnfocusedStrokeThickness { get; set; } = 1;

    /// <summary>The rounding of the outline's corners.</summary>
    public double OutlineCornerRadius { get; set; } = 4;

    void Replace(View oldView, View newView)
    {
        if (oldView != null)
            Remove(oldView);
        if (newView == null)
            return;
        if (newView == TrailingView)
            Add(newView);
        else
            Insert(0, newView);
    }
}
