/*
 * Builds a horizontal strip holding one checkbox and one caption label. The checkbox's checked
 * state is two-way bound to the match-case flag of the viewer's mobile search toolbar. Four color
 * properties carry the label text color, the background, and the checkbox unchecked and checked
 * colors, and their change callbacks push each new value onto the matching children. The
 * constructor initializes theme resources before any child exists, then copies the current
 * property values into the new children and onto the strip itself. Colors are therefore right at
 * creation and after later theme changes routed through the callbacks.
 */
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    internal class MatchCaseToolbar : StackLayout, IThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// The change callback recolors every Label child. Before the constructor adds children it
        /// loops over nothing, which is why the constructor also copies this value into the label.
        /// </summary>
        private static readonly BindableProperty MatchcaseLabelTextColorProperty =
           BindableProperty.Create(nameof(MatchcaseLabelTextColor), typeof(Color), typeof(MatchCaseToolbar), Color.FromArgb("#49454F"), BindingMode.OneWay,
               propertyChanged: (bindable, oldValue, newValue) => { foreach (var label in ((MatchCaseToolbar)bindable).Children.OfType<Label>()) label.TextColor = (Color)newValue; });

        /// <summary>
        /// Sets the strip's own Background, so it takes effect even before any children exist.
        /// </summary>
        private static readonly BindableProperty MatchcaseToolbarBackgroundColorProperty =
           BindableProperty.Create(nameof(MatchcaseToolbarBackgroundColor), typeof(Color), typeof(MatchCaseToolbar), Color.FromArgb("#EEE8F4"), BindingMode.OneWay,
               propertyChanged: (bindable, oldValue, newValue) => ((MatchCaseToolbar)bindable).Background = (Color)newValue);

        /// <summary>
        /// Applies to every SfCheckBox child as its unchecked color. With no children yet, a change
        /// here has no visible effect until the constructor copies the value in.
        /// </summary>
        private static readonly BindableProperty MatchcaseLabelCheckBoxNormalColorProperty =
           BindableProperty.Create(nameof(MatchcaseLabelCheckBoxNormalColor), typeof(Color), typeof(MatchCaseToolbar), Color.FromArgb("#302D38"), BindingMode.OneWay,
               propertyChanged: (bindable, oldValue, newValue) => { foreach (var checkBox in ((MatchCaseToolbar)bindable).Children.OfType<Syncfusion.Maui.Buttons.SfCheckBox>()) checkBox.UncheckedColor = (Color)newValue; });

        private static readonly BindableProperty MatchcaseLabelCheckboxIsCheckedColorProperty =
           BindableProperty.Create(nameof(MatchcaseLabelCheckboxIsCheckedColor), typeof(Color), typeof(MatchCaseToolbar), Color.FromArgb("#302D38"), BindingMode.OneWay,
               propertyChanged: (bindable, oldValue, newValue) => { foreach (var checkBox in ((MatchCaseToolbar)bindable).Children.OfType<Syncfusion.Maui.Buttons.SfCheckBox>()) checkBox.CheckedColor = (Color)newValue; });

        #endregion

        #region Internal Properties

        /// <summary>
        /// Gets or sets the value that holds the text color of the label.
        /// </summary>
        internal Color MatchcaseLabelTextColor
        {
            get => (Color)GetValue(MatchcaseLabelTextColorProperty);
            set => SetValue(MatchcaseLabelTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the value that holds the background color of the toolbar.
        /// </summary>
        internal Color MatchcaseToolbarBackgroundColor
        {
            get => (Color)GetValue(MatchcaseToolbarBackgroundColorProperty);
            set => SetValue(MatchcaseToolbarBackgroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the value that holds the normal color of the checkbox.
        /// </summary>
        internal Color MatchcaseLabelCheckBoxNormalColor
        {
            get => (Color)GetValue(MatchcaseLabelCheckBoxNormalColorProperty);
            set => SetValue(MatchcaseLabelCheckBoxNormalColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the value that holds the checked color of the checkbox.
        /// </summary>
        internal Color MatchcaseLabelCheckboxIsCheckedColor
        {
            get => (Color)GetValue(MatchcaseLabelCheckboxIsCheckedColorProperty);
            set => SetValue(MatchcaseLabelCheckboxIsCheckedColorProperty, value);
        }

        #endregion

        #region Fields       

        /// <summary>
        /// Localized caption, falling back to the English text when the resource lookup returns
        /// null.
        /// </summary>
        private string matchcaseText = CalvaRoResources.GetLocalizedString("MatchCase") ?? "Match Case";

        #endregion

        #region Constructor

        public MatchCaseToolbar(CalvaRo pdfviewer)
        {
            // Runs first so the color properties hold theme values before they are read into the
            // new checkbox, label and background below.
            this.ApplyDynamicStyles();
            // BindingContext is inherited by children once they are added, so the checkbox binding
            // below resolves against this search toolbar object, which must expose a property
            // named IsMatchCase.
            this.BindingContext = pdfviewer.SearchToolbarViewMobile;
            var checkBox = new Syncfusion.Maui.Buttons.SfCheckBox()
            {
                HeightRequest = 40,
                WidthRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(8, 8, 4, 8),
                UncheckedColor = this.MatchcaseLabelCheckBoxNormalColor,
                CheckedColor = this.MatchcaseLabelCheckboxIsCheckedColor,
            };
            // Two-way: ticking the box writes the flag back, and changes to the flag from the
            // search toolbar update the box.
            checkBox.SetBinding(Buttons.SfCheckBox.IsCheckedProperty, nameof(SearchToolbar.IsMatchCase), BindingMode.TwoWay);

            // The label uses a fixed 16 font size with auto scaling off and a fixed 87 by 25 size
            // request, so system font scaling cannot enlarge the text beyond that box.
            var label = new Label
            {
                Text = matchcaseText,
                FontAutoScalingEnabled = false,
                Margin = new Thickness(0, 16, 16, 15),
                HeightRequest = 25,
                WidthRequest = 87,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 16,
                FontFamily = "Roboto",
                TextColor = this.MatchcaseLabelTextColor,
            };

            this.WidthRequest = ToolbarConstants.MatchCaseMenuWidth;
            this.HeightRequest = ToolbarConstants.MatchCaseMenuHeight;
            this.Background = MatchcaseToolbarBackgroundColor;
            this.Orientation = StackOrientation.Horizontal;
            // The checkbox is added first, so it sits before its caption in the horizontal stack.
            this.Children.Add(checkBox);
            this.Children.Add(label);
        }
        #endregion

        #region Themes

        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "CalvaRoTheme");
        }

        /// <summary>
        /// Links each color property to a theme resource key. When a key's value changes, the
        /// property updates and its callback recolors the matching children.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            this.SetDynamicResource(MatchcaseLabelTextColorProperty, "CalvaRoMatchcaseLabelTextColor");
            this.SetDynamicResource(MatchcaseToolbarBackgroundColorProperty, "CalvaRoMatchcaseToolbarBackgroundColor");
            this.SetDynamicResource(MatchcaseLabelCheckBoxNormalColorProperty, "CalvaRoMatchcaseLabelCheckBoxNormalColor");
            this.SetDynamicResource(MatchcaseLabelCheckboxIsCheckedColorProperty, "CalvaRoMatchcaseLabelCheckboxIsCheckedColor");
        }

        /// <summary>
        /// Empty, since no common-theme resources are used by this strip.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {

        }

        #endregion
    }
}
