// Stand-in for Syncfusion.Maui.Popup (SfPopup and PopupStyle): a dialog whose header, content and footer come from
// templates. Show builds them as the popup's children and opens it; OpenPopups lets the host show and tap the top one.
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Popup;

/// <summary>A popup window with a header, a content and an optional footer.</summary>
public class SfPopup : SfView
{
    static readonly List<SfPopup> openPopups = [];

    /// <summary>The popups open now, the last one on top.</summary>
    public static IReadOnlyList<SfPopup> OpenPopups { get; } = new ReadOnlyCollection<SfPopup>(openPopups);

    /// <summary>Bindable property of <see cref="IsOpen"/>.</summary>
    public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopup), false,
        BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfPopup)b).OnIsOpenChanged((bool)n));

    /// <summary>Bindable property of <see cref="ShowHeader"/>.</summary>
    public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(SfPopup), true);

    /// <summary>Bindable property of <see cref="ShowFooter"/>.</summary>
    public static readonly BindableProperty ShowFooterProperty = BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(SfPopup), false);

    /// <summary>Bindable property of <see cref="HeaderHeight"/>.</summary>
    public static readonly BindableProperty HeaderHeightProperty = BindableProperty.Create(nameof(HeaderHeight), typeof(double), typeof(SfPopup), 72d);

    /// <summary>Bindable property of <see cref="FooterHeight"/>.</summary>
    public static readonly BindableProperty FooterHeightProperty = BindableProperty.Create(nameof(FooterHeight), typeof(double), typeof(SfPopup), 88d);

    /// <summary>Bindable property of <see cref="HeaderTemplate"/>.</summary>
    public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfPopup));

    /// <summary>Bindable property of <see cref="ContentTemplate"/>.</summary>
    public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(SfPopup));

    /// <summary>Bindable property of <see cref="FooterTemplate"/>.</summary>
    public static readonly BindableProperty FooterTemplateProperty = BindableProperty.Create(nameof(FooterTemplate), typeof(DataTemplate), typeof(SfPopup));

    /// <summary>Bindable property of <see cref="PopupStyle"/>.</summary>
    public static readonly BindableProperty PopupStyleProperty = BindableProperty.Create(nameof(PopupStyle), typeof(PopupStyle), typeof(SfPopup), null,
        defaultValueCreator: _ => new PopupStyle());

    /// <summary>Whether the popup is shown. Setting it opens or closes the popup.</summary>
    public bool IsOpen
    {
        get => (bool)GetValue(IsOpenProperty);
        set => SetValue(IsOpenProperty, value);
    }

    /// <summary>Whether the header is shown.</summary>
    public bool ShowHeader
    {
        get => (bool)GetValue(ShowHeaderProperty);
        set => SetValue(ShowHeaderProperty, value);
    }

    /// <summary>Whether the footer is shown.</summary>
    public bool ShowFooter
    {
        get => (bool)GetValue(ShowFooterProperty);
        set => SetValue(ShowFooterProperty, value);
    }

    /// <summary>The height of the header.</summary>
    public double HeaderHeight
    {
        get => (double)GetValue(HeaderHeightProperty);
        set => SetValue(HeaderHeightProperty, value);
    }

    /// <summary>The height of the footer.</summary>
    public double FooterHeight
    {
        get => (double)GetValue(FooterHeightProperty);
        set => SetValue(FooterHeightProperty, value);
    }

    /// <summary>Builds the header.</summary>
    public DataTemplate HeaderTemplate
    {
        get => (DataTemplate)GetValue(HeaderTemplateProperty);
        set => SetValue(HeaderTemplateProperty, value);
    }

    /// <summary>Builds the content.</summary>
    public DataTemplate ContentTemplate
    {
        get => (DataTemplate)GetValue(ContentTemplateProperty);
        set => SetValue(ContentTemplateProperty, value);
    }

    /// <summary>Builds the footer.</summary>
    public DataTemplate FooterTemplate
    {
        get => (DataTemplate)GetValue(FooterTemplateProperty);
        set => SetValue(FooterTemplateProperty, value);
    }

    /// <summary>The look of the popup window.</summary>
    public PopupStyle PopupStyle
    {
        get => (PopupStyle)GetValue(PopupStyleProperty);
        set => SetValue(PopupStyleProperty, value);
    }

    /// <summary>Whether the popup fills the screen.</summary>
    public bool IsFullScreen { get; private set; }

    /// <summary>Opens the popup, in the middle of the screen or filling it.</summary>
    public void Show(bool isFullScreen = false)
    {
        IsFullScreen = isFullScreen;
        IsOpen = true;
    }

    /// <summary>Closes the popup.</summary>
    public void Dismiss() => IsOpen = false;

    void OnIsOpenChanged(bool isOpen)
    {
        Clear();
        openPopups.Remove(this);
        if (!isOpen)
            return;
        if (ShowHeader)
            AddPart(HeaderTemplate);
        AddPart(ContentTemplate);
        if (ShowFooter)
            AddPart(FooterTemplate);
        openPopups.Add(this);
    }

    void AddPart(DataTemplate template)
    {
        var content = template?.CreateContent();
        if (((content as ViewCell)?.View ?? content as View) is { } view)
            Add(view);
    }
}

/// <summary>The look of an <see cref="SfPopup"/> window.</summary>
public class PopupStyle : Element
{
    /// <summary>Bindable property of <see cref="HasShadow"/>.</summary>
    public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(PopupStyle), false);

    /// <summary>Bindable property of <see cref="CornerRadius"/>.</summary>
    public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PopupStyle), new CornerRadius(28));

    /// <summary>Bindable property of <see cref="MessageBackground"/>.</summary>
    public static readonly BindableProperty MessageBackgroundProperty = BindableProperty.Create(nameof(MessageBackground), typeof(Brush), typeof(PopupStyle));

    /// <summary>Bindable property of <see cref="HeaderBackground"/>.</summary>
    public static readonly BindableProperty HeaderBackgroundProperty = BindableProperty.Create(nameof(HeaderBackground), typeof(Brush), typeof(PopupStyle));

    /// <summary>Bindable property of <see cref="FooterBackground"/>.</summary>
    public static readonly BindableProperty FooterBackgroundProperty = BindableProperty.Create(nameof(FooterBackground), typeof(Brush), typeof(PopupStyle));

    /// <summary>Whether the window casts a shadow.</summary>
    public bool HasShadow
    {
        get => (bool)GetValue(HasShadowProperty);
        set => SetValue(HasShadowProperty, value);
    }

    /// <summary>The rounding of the window's corners.</summary>
    public CornerRadius CornerRadius
    {
        get => (CornerRadius)GetValue(CornerRadiusProperty);
        set => SetValue(CornerRadiusProperty, value);
    }

    /// <summary>The background of the content.</summary>
    public Brush MessageBackground
    {
        get => (Brush)GetValue(MessageBackgroundProperty);
        set => SetValue(MessageBackgroundProperty, value);
    }

    /// <summary>The background of the header.</summary>
    public Brush HeaderBackground
    {
        get => (Brush)GetValue(HeaderBackgroundProperty);
        set => SetValue(HeaderBackgroundProperty, value);
    }

    /// <summary>The background of the footer.</summary>
    public Brush FooterBackground
    {
        get => (Brush)GetValue(FooterBackgroundProperty);
        set => SetValue(FooterBackgroundProperty, value);
    }
}
