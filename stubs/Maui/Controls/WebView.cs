// Stand-in for Microsoft.Maui.Controls.WebView and its sources: there is no browser engine here, so a new source is taken as
// loaded at once and Navigated fires with its address, as the phone's web view raises it after a load.
using System.ComponentModel;

namespace Microsoft.Maui.Controls;

/// <summary>A view that shows a web page or HTML.</summary>
public class WebView : View
{
    /// <summary>Backs <see cref="Source"/>.</summary>
    public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(WebViewSource), typeof(WebView), null,
        propertyChanged: (b, o, n) => ((WebView)b).OnSourceChanged((WebViewSource)o, (WebViewSource)n));

    /// <summary>What the view shows: a web address or HTML.</summary>
    [TypeConverter(typeof(WebViewSourceTypeConverter))]
    public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }

    /// <summary>Raised after a page loaded.</summary>
    public event EventHandler<WebNavigatedEventArgs> Navigated;

    /// <summary>Raises <see cref="Navigated"/>, as the platform does after it loaded a page.</summary>
    public void SendNavigated(WebNavigatedEventArgs args) => Navigated?.Invoke(this, args);

    void OnSourceChanged(WebViewSource oldValue, WebViewSource newValue)
    {
        if (oldValue != null)
            oldValue.SourceChanged -= OnSourceContentChanged;
        if (newValue != null)
            newValue.SourceChanged += OnSourceContentChanged;
        Load(newValue);
    }

    void OnSourceContentChanged(object sender, EventArgs e) => Load(Source);

    void Load(WebViewSource source)
    {
        var url = source switch
        {
            UrlWebViewSource u => u.Url,
            HtmlWebViewSource h => h.BaseUrl ?? "about:blank",
            _ => null,
        };
        if (url == null)
            return;
        SendNavigated(new(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
    }
}

/// <summary>What a web view shows.</summary>
[TypeConverter(typeof(WebViewSourceTypeConverter))]
public abstract class WebViewSource : BindableObject
{
    /// <summary>Raised when the source's content changed.</summary>
    internal event EventHandler SourceChanged;

    /// <summary>Tells the web view to load the source again.</summary>
    protected void OnSourceChanged() => SourceChanged?.Invoke(this, EventArgs.Empty);

    /// <summary>A source for the web address.</summary>
    public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };

    /// <summary>A source for the web address.</summary>
    public static implicit operator WebViewSource(Uri url) => new UrlWebViewSource { Url = url?.AbsoluteUri };
}

/// <summary>A web page at an address.</summary>
public class UrlWebViewSource : WebViewSource
{
    /// <summary>Backs <see cref="Url"/>.</summary>
    public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(UrlWebViewSource), null,
        propertyChanged: (b, o, n) => ((UrlWebViewSource)b).OnSourceChanged());

    /// <summary>The address of the page.</summary>
    public string Url { get => (string)GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
}

/// <summary>HTML given as text.</summary>
public class HtmlWebViewSource : WebViewSource
{
    /// <summary>Backs <see cref="Html"/>.</summary>
    public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlWebViewSource), null,
        propertyChanged: (b, o, n) => ((HtmlWebViewSource)b).OnSourceChanged());

    /// <summary>Backs <see cref="BaseUrl"/>.</summary>
    public static readonly BindableProperty BaseUrlProperty = BindableProperty.Create(nameof(BaseUrl), typeof(string), typeof(HtmlWebViewSource), null,
        propertyChanged: (b, o, n) => ((HtmlWebViewSource)b).OnSourceChanged());

    /// <summary>The HTML shown.</summary>
    public string Html { get => (string)GetValue(HtmlProperty); set => SetValue(HtmlProperty, value); }

    /// <summary>The address relative links in the HTML start from.</summary>
    public string BaseUrl { get => (string)GetValue(BaseUrlProperty); set => SetValue(BaseUrlProperty, value); }
}

/// <summary>Converts a web address in XAML to a <see cref="UrlWebViewSource"/>.</summary>
public class WebViewSourceTypeConverter : Microsoft.Maui.Converters.StringTypeConverter
{
    /// <inheritdoc/>
    protected override object Convert(string text) => new UrlWebViewSource { Url = text };
}

/// <summary>How a navigation came about.</summary>
public enum WebNavigationEvent
{
    /// <summary>Back.</summary>
    Back = 1,
    /// <summary>Forward.</summary>
    Forward = 2,
    /// <summary>A new page.</summary>
    NewPage = 3,
    /// <summary>A reload.</summary>
    Refresh = 4,
}

/// <summary>How a navigation ended.</summary>
public enum WebNavigationResult
{
    /// <summary>The page loaded.</summary>
    Success = 1,
    /// <summary>The load was cancelled.</summary>
    Cancel = 2,
    /// <summary>The load timed out.</summary>
    Timeout = 3,
    /// <summary>The load failed.</summary>
    Failure = 4,
}

/// <summary>A navigation of a web view.</summary>
public class WebNavigationEventArgs : EventArgs
{
    /// <summary>Arguments for a navigation to <paramref name="url"/>.</summary>
    protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url)
    {
        NavigationEvent = navigationEvent;
        Source = source;
        Url = url;
    }

    /// <summary>How the navigation came about.</summary>
    public WebNavigationEvent NavigationEvent { get; }

    /// <summary>The source navigated to.</summary>
    public WebViewSource Source { get; }

    /// <summary>The address navigated to.</summary>
    public string Url { get; }
}

/// <summary>A navigation that happened.</summary>
public class WebNavigatedEventArgs : WebNavigationEventArgs
{
    /// <summary>Arguments for a navigation that went to <paramref name="url"/>.</summary>
    public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result) : base(navigationEvent, source, url) =>
        Result = result;

    /// <summary>How the navigation ended.</summary>
    public WebNavigationResult Result { get; }
}
