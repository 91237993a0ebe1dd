// Stand-in for Microsoft.Maui.Controls.SemanticProperties and the Android platform-specifics the app's XAML sets
// (PlatformConfiguration.AndroidSpecific ListView.IsFastScrollEnabled, WebView.EnableZoomControls): attached values, held.
namespace Microsoft.Maui.Controls
{
    /// <summary>What a screen reader says about an element.</summary>
    public static class SemanticProperties
    {
        /// <summary>The attached description read out.</summary>
        public static readonly BindableProperty DescriptionProperty = BindableProperty.CreateAttached("Description", typeof(string), typeof(SemanticProperties), null);

        /// <summary>The attached hint read out after the description.</summary>
        public static readonly BindableProperty HintProperty = BindableProperty.CreateAttached("Hint", typeof(string), typeof(SemanticProperties), null);

        /// <summary>The attached heading level.</summary>
        public static readonly BindableProperty HeadingLevelProperty = BindableProperty.CreateAttached("HeadingLevel", typeof(SemanticHeadingLevel), typeof(SemanticProperties), SemanticHeadingLevel.None);

        /// <summary>Sets the description of <paramref name="bindable"/>.</summary>
        public static void SetDescription(BindableObject bindable, string value) => bindable.SetValue(DescriptionProperty, value);

        /// <summary>Sets the hint of <paramref name="bindable"/>.</summary>
        public static void SetHint(BindableObject bindable, string value) => bindable.SetValue(HintProperty, value);

        /// <summary>Sets the heading level of <paramref name="bindable"/>.</summary>
        public static void SetHeadingLevel(BindableObject bindable, SemanticHeadingLevel value) => bindable.SetValue(HeadingLevelProperty, value);
    }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific
{
    /// <summary>Android-only settings of a list view.</summary>
    public static class ListView
    {
        /// <summary>The attached fast-scroll switch.</summary>
        public static readonly BindableProperty IsFastScrollEnabledProperty = BindableProperty.CreateAttached("IsFastScrollEnabled", typeof(bool), typeof(Controls.ListView), false);
    }

    /// <summary>Android-only settings of a web view.</summary>
    public static class WebView
    {
        /// <summary>The attached zoom-controls switch.</summary>
        public static readonly BindableProperty EnableZoomControlsProperty = BindableProperty.CreateAttached("EnableZoomControls", typeof(bool), typeof(Controls.WebView), false);
    }
}
