// Stand-in for Microsoft.Maui.Controls.Label, FormattedString and Span: they hold and show text.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls;

/// <summary>A view that shows read-only text, plain or formatted.</summary>
[ContentProperty(nameof(Text))]
public class Label : View
{
    /// <summary>Backs <see cref="Text"/>.</summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null,
        propertyChanged: (b, o, n) => { if (n != null) ((Label)b).FormattedText = null; });

    /// <summary>Backs <see cref="FormattedText"/>.</summary>
    public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText), typeof(FormattedString), typeof(Label), null,
        propertyChanged: (b, o, n) =>
        {
            var label = (Label)b;
            label.RemoveLogicalChild(o as Element);
            label.AddLogicalChild(n as Element);
            if (n != null)
                label.Text = null;
        });

    /// <summary>Backs <see cref="TextColor"/>.</summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), null);

    /// <summary>Backs <see cref="FontSize"/>.</summary>
    public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), 14d);

    /// <summary>Backs <see cref="FontFamily"/>.</summary>
    public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Label), null);

    /// <summary>Backs <see cref="FontAttributes"/>.</summary>
    public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label), FontAttributes.None);

    /// <summary>Backs <see cref="LineBreakMode"/>.</summary>
    public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);

    /// <summary>Backs <see cref="MaxLines"/>.</summary>
    public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(Label), -1);

    /// <summary>Backs <see cref="HorizontalTextAlignment"/>.</summary>
    public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);

    /// <summary>Backs <see cref="VerticalTextAlignment"/>.</summary>
    public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);

    /// <summary>Backs <see cref="Padding"/>.</summary>
    public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Label), default(Thickness));

    /// <summary>Backs <see cref="CharacterSpacing"/>.</summary>
    public static readonly BindableProperty CharacterSpacingProperty = BindableProperty.Create(nameof(CharacterSpacing), typeof(double), typeof(Label), 0d);

    /// <summary>Backs <see cref="TextDecorations"/>.</summary>
    public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Label), TextDecorations.None);

    /// <summary>Backs <see cref="TextTransform"/>.</summary>
    public static readonly BindableProperty TextTransformProperty = BindableProperty.Create(nameof(TextTransform), typeof(TextTransform), typeof(Label), TextTransform.Default);

    /// <summary>Backs <see cref="FontAutoScalingEnabled"/>.</summary>
    public static readonly BindableProperty FontAutoScalingEnabledProperty = BindableProperty.Create(nameof(FontAutoScalingEnabled), typeof(bool), typeof(Label), true);

    /// <summary>The plain text; setting it clears <see cref="FormattedText"/>.</summary>
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

    /// <summary>Text in spans of their own style; setting it clears <see cref="Text"/>.</summary>
    public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }

    /// <summary>The text colour.</summary>
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }

    /// <summary>The font size.</summary>
    [TypeConverter(typeof(FontSizeConverter))]
    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }

    /// <summary>The font family.</summary>
    public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

    /// <summary>Bold and italic.</summary>
    public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

    /// <summary>How text that does not fit is wrapped or cut.</summary>
    public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }

    /// <summary>The most lines shown; -1 for no limit.</summary>
    public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }

    /// <summary>Horizontal place of the text.</summary>
    public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }

    /// <summary>Vertical place of the text.</summary>
    public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }

    /// <summary>Space inside the label around the text.</summary>
    public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

    /// <summary>Extra space between characters.</summary>
    public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }

    /// <summary>Underline or strike-through.</summary>
    public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }

    /// <summary>Case change of the shown text.</summary>
    public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

    /// <summary>Whether the font follows the phone's text size setting.</summary>
    public bool FontAutoScalingEnabled { get => (bool)GetValue(FontAutoScalingEnabledProperty); set => SetValue(FontAutoScalingEnabledProperty, value); }
}

/// <summary>Text made of spans, each with its own style.</summary>
[ContentProperty(nameof(Spans))]
public class FormattedString : Element
{
    readonly ObservableCollection<Span> spans = [];

    /// <summary>An empty formatted string.</summary>
    public FormattedString() => spans.CollectionChanged += OnSpansChanged;

    /// <summary>The spans, in reading order.</summary>
    public IList<Span> Spans => spans;

    /// <summary>The spans' texts, joined.</summary>
    public override string ToString() => string.Concat(spans.Select(s => s.Text));

    void OnSpansChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.Action == NotifyCollectionChangedAction.Reset)
            ClearLogicalChildren();
        foreach (Span span in e.OldItems ?? Array.Empty<Span>())
            RemoveLogicalChild(span);
        foreach (Span span in e.NewItems ?? Array.Empty<Span>())
            AddLogicalChild(span);
        OnPropertyChanged(nameof(Spans));
    }
}

/// <summary>A piece of formatted text with its own style and gestures.</summary>
[ContentProperty(nameof(Text))]
public class Span : Element
{
    /// <summary>Backs <see cref="Text"/>.</summary>
    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Span), "");

    /// <summary>Backs <see cref="TextColor"/>.</summary>
    public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Span), null);


    /// <summary>Backs <see cref="CharacterSpacing"/>.</summary>
    public static readonly BindableProperty CharacterSpacingProperty = BindableProperty.Create(nameof(CharacterSpacing), typeof(double), typeof(Span), 0d);

    /// <summary>Backs <see cref="TextDecorations"/>.</summary>
    public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Span), TextDecorations.None);

    /// <summary>Backs <see cref="TextTransform"/>.</summary>
    public static readonly BindableProperty TextTransformProperty = BindableProperty.Create(nameof(TextTransform), typeof(TextTransform), typeof(Span), TextTransform.Default);

    readonly ObservableCollection<IGestureRecognizer> gestureRecognizers = [];

    /// <summary>An empty span.</summary>
    public Span() => gestureRecognizers.CollectionChanged += (s, e) =>
    {
        foreach (var item in e.OldItems?.OfType<Element>() ?? [])
            RemoveLogicalChild(item);
        foreach (var item in e.NewItems?.OfType<Element>() ?? [])
            AddLogicalChild(item);
    };

    /// <summary>The span's text.</summary>
    public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

    /// <summary>The text colour.</summary>
    public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }


    /// <summary>Extra space between characters.</summary>
    public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }

    /// <summary>Underline or strike-through.</summary>
    public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }

    /// <summary>Case change of the shown text.</summary>
    public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

    /// <summary>The gestures the span answers, such as a tap on a link.</summary>
    public IList<IGestureRecognizer> GestureRecognizers => gestureRecognizers;
}
