// Stand-in for Microsoft.Maui.Controls.InputView, Entry and Editor: they hold the typed text and raise TextChanged and Completed.
using System.ComponentModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>The base of views that take typed text.</summary>
public abstract class InputView : View
{
    /// <summary>Backs <see cref="Text"/>.</summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
        coerceValue: (b, v) => v is string s && s.Length > ((InputView)b).MaxLength ? s[..((InputView)b).MaxLength] : v,
        propertyChanged: (b, o, n) => ((InputView)b).OnTextChanged((string)o, (string)n));

    /// <summary>Backs <see cref="Placeholder"/>.</summary>
    public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView), null);

    /// <summary>Backs <see cref="PlaceholderColor"/>.</summary>
    public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(InputView), null);

    /// <summary>Backs <see cref="TextColor"/>.</summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(InputView), null);

    /// <summary>Backs <see cref="FontSize"/>.</summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(InputView), 14d);

    /// <summary>Backs <see cref="FontAttributes"/>.</summary>
    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(InputView), FontAttributes.None);

    /// <summary>Backs <see cref="Keyboard"/>.</summary>
    public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default);

    /// <summary>Backs <see cref="IsReadOnly"/>.</summary>
    public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(InputView), false);

    /// <summary>Backs <see cref="MaxLength"/>.</summary>
    public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(InputView), int.MaxValue,
        propertyChanged: (b, o, n) => ((InputView)b).Text = ((InputView)b).Text);

    /// <summary>Backs <see cref="IsSpellCheckEnabled"/>.</summary>
    public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create(nameof(IsSpellCheckEnabled), typeof(bool), typeof(InputView), true);

    /// <summary>Backs <see cref="IsTextPredictionEnabled"/>.</summary>
    public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create(nameof(IsTextPredictionEnabled), typeof(bool), typeof(InputView), true);

    /// <summary>Backs <see cref="FontAutoScalingEnabled"/>.</summary>
    public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(InputView), true);

    /// <summary>The text; longer text is cut to <see cref="MaxLength"/>, as the phone's input filter does.</summary>
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

    /// <summary>The hint shown while there is no text.</summary>
    public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }

    /// <summary>The colour of the hint.</summary>
    public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }

    /// <summary>The text colour.</summary>
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    /// <summary>The font size.</summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

    /// <summary>Bold and italic.</summary>
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

    /// <summary>The on-screen keyboard asked for.</summary>
    public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }

    /// <summary>Whether the user may change the text.</summary>
    public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }

    /// <summary>The longest text allowed.</summary>
    public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }

    /// <summary>Whether spelling is checked.</summary>
    public bool IsSpellCheckEnabled { get => (bool)GetValue(IsSpellCheckEnabledProperty); set => SetValue(IsSpellCheckEnabledProperty, value); }

    /// <summary>Whether the keyboard suggests words.</summary>
    public bool IsTextPredictionEnabled { get => (bool)GetValue(IsTextPredictionEnabledProperty); set => SetValue(IsTextPredictionEnabledProperty, value); }

    /// <summary>Whether the font follows the phone's text size setting.</summary>
    public bool FontAutoScalingEnabled { get => (bool)GetValue(FontAutoScalingEnabledProperty); set => SetValue(FontAutoScalingEnabledProperty, value); }

    /// <summary>Raised after the text changed, with the old and the new text.</summary>
    public event EventHandler<TextChangedEventArgs> TextChanged;

    /// <summary>Raises <see cref="TextChanged"/>.</summary>
    protected virtual void OnTextChanged(string oldValue, string newValue) => TextChanged?.Invoke(this, new(oldValue, newValue));
}

/// <summary>A one-line text input.</summary>
public class Entry : InputView
{
    /// <summary>Backs <see cref="IsPassword"/>.</summary>
    public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);

    /// <summary>Backs <see cref="HorizontalTextAlignment"/>.</summary>
    public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Start);

    /// <summary>Whether the text is hidden as it is typed.</summary>
    public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }

    /// <summary>Horizontal place of the text.</summary>
    public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }

    /// <summary>Where the cursor stands in the text.</summary>
    public int CursorPosition { get; set; }

    /// <summary>Raised when the user finishes the input with the return key.</summary>
    public event EventHandler Completed;

    /// <summary>Finishes the input as the return key does: raises <see cref="Completed"/>.</summary>
    public void SendCompleted()
    {
        if (IsEnabled)
            Completed?.Invoke(this, EventArgs.Empty);
    }
}

/// <summary>A text input of several lines.</summary>
public class Editor : InputView
{
}
