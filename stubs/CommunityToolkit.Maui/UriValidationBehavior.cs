// Stand-in for CommunityToolkit.Maui.Behaviors.UriValidationBehavior: checks that an input view's text is a URI of
// UriKind, and gives the view ValidStyle or InvalidStyle accordingly.
namespace CommunityToolkit.Maui.Behaviors;

/// <summary>Validates that the text of the attached input view is a URI.</summary>
public class UriValidationBehavior : Behavior<VisualElement>
{
    /// <summary>Bindable property of <see cref="IsValid"/>.</summary>
    public static readonly BindableProperty IsValidProperty = BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(UriValidationBehavior), false, BindingMode.OneWayToSource);

    /// <summary>Bindable property of <see cref="ValidStyle"/>.</summary>
    public static readonly BindableProperty ValidStyleProperty = BindableProperty.Create(nameof(ValidStyle), typeof(Style), typeof(UriValidationBehavior));

    /// <summary>Bindable property of <see cref="InvalidStyle"/>.</summary>
    public static readonly BindableProperty InvalidStyleProperty = BindableProperty.Create(nameof(InvalidStyle), typeof(Style), typeof(UriValidationBehavior));

    /// <summary>Bindable property of <see cref="UriKind"/>.</summary>
    public static readonly BindableProperty UriKindProperty = BindableProperty.Create(nameof(UriKind), typeof(UriKind), typeof(UriValidationBehavior), UriKind.RelativeOrAbsolute);

    InputView view;

    /// <summary>Whether the text is a valid URI.</summary>
    public bool IsValid
    {
        get => (bool)GetValue(IsValidProperty);
        set => SetValue(IsValidProperty, value);
    }

    /// <summary>The style given to the view while its text is valid.</summary>
    public Style ValidStyle
    {
        get => (Style)GetValue(ValidStyleProperty);
        set => SetValue(ValidStyleProperty, value);
    }

    /// <summary>The style given to the view while its text is invalid.</summary>
    public Style InvalidStyle
    {
        get => (Style)GetValue(InvalidStyleProperty);
        set => SetValue(InvalidStyleProperty, value);
    }

    /// <summary>The kind of URI required.</summary>
    public UriKind UriKind
    {
        get => (UriKind)GetValue(UriKindProperty);
        set => SetValue(UriKindProperty, value);
    }

    /// <inheritdoc/>
    protected override void OnAttachedTo(VisualElement bindable)
    {
        base.OnAttachedTo(bindable);
        view = bindable as InputView;
        if (view == null)
            return;
        view.TextChanged += OnTextChanged;
        Validate();
    }

    /// <inheritdoc/>
    protected override void OnDetachingFrom(VisualElement bindable)
    {
        if (view != null)
            view.TextChanged -= OnTextChanged;
        view = null;
        base.OnDetachingFrom(bindable);
    }

    void OnTextChanged(object sender, TextChangedEventArgs e) => Validate();

    void Validate()
    {
        // Runs at once on each text change, unlike the toolkit, which validates asynchronously.
        IsValid = !string.IsNullOrWhiteSpace(view.Text) && Uri.TryCreate(view.Text, UriKind, out _);
        if ((IsValid ? ValidStyle : InvalidStyle) is { } style)
            view.Style = style;
    }
}
