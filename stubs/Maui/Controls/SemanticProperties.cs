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

        /// <summary>The description of <paramref name="bindable"/>.</summary>
        public static string GetDescription(BindableObject bindable) => (string)bindable.GetValue(DescriptionProperty);

        /// <summary>Sets the description of <paramref name="bindable"/>.</summary>
        public static void SetDescription(BindableObject bindable, string value) => bindable.SetValue(DescriptionProperty, value);

        /// <summary>The hint of <paramref name="bindable"/>.</summary>
        public static string GetHint(BindableObject bindable) => (string)bindable.GetValue(HintProperty);

        /// <summary>Sets the hint of <paramref name="bindable"/>.</summary>
        public static void SetHint(BindableObject bindable, string value) => bindable.SetValue(HintProperty, value);

        /// <summary>The heading level of <paramref name="bindable"/>.</summary>
        public static SemanticHeadingLevel GetHeadingLevel(BindableObject bindable) => (SemanticHeadingLevel)bindable.GetValue(HeadingLevelProperty);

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

        /// <summary>Whether fast scrolling is on for <paramref name="element"/>.</summary>
        public static bool GetIsFastScrollEnabled(BindableObject element) => (bool)element.GetValue(IsFastScrollEnabledProperty);

        /// <summary>Turns fast scrolling on or off for <paramref name="element"/>.</summary>
        public static void SetIsFastScrollEnabled(BindableObject element, bool value) => element.SetValue(IsFastScrollEnabledProperty, value);
    }

    /// <summary>Android-only settings of a web view.</summary>
    public static class WebView
    {
        /// <summary>The attached zoom-controls switch.</summary>
        public static readonly BindableProperty EnableZoomControlsProperty = BindableProperty.CreateAttached("EnableZoomControls", typeof(bool), typeof(Controls.WebView), false);

        /// <summary>Whether zoom controls are on for <paramref name="element"/>.</summary>
        public static bool GetEnableZoomControls(BindableObject element) => (bool)element.GetValue(EnableZoomControlsProperty);

        /// <summary>Turns zoom controls on or off for <paramref name="element"/>.</summary>
        public static void SetEnableZoomControls(BindableObject element, bool value) => element.SetValue(EnableZoomControlsProperty, value);
    }
}
