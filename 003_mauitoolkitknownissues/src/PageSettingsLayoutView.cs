/*
 * Provides the themed pop-up container for mobile page settings: a border with radius-4 rounded
 * corners, a transparent stroke, a black shadow at 30 percent opacity offset by 2,2, and 8 units
 * of vertical padding. Its background follows one color property whose callback writes Background,
 * and that property is bound to a theme key in OnControlThemeChanged.
 */
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    internal class PageSettingsLayoutView : Border, IThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// Every change, including one from the dynamic theme resource, is copied straight to
        /// Background.
        /// </summary>
        private static readonly BindableProperty PageSettingsLayoutViewBackgroundColorProperty =
            BindableProperty.Create(nameof(PageSettingsLayoutViewBackgroundColor), typeof(Color), typeof(PageSettingsLayoutView), Color.FromArgb("#F7F2FB"),
                propertyChanged: (bindable, oldValue, newValue) => ((PageSettingsLayoutView)bindable).Background = (Color)newValue);

        #endregion

        #region Internal Properties

        internal Color PageSettingsLayoutViewBackgroundColor
        {
            get => (Color)GetValue(PageSettingsLayoutViewBackgroundColorProperty);
            set => SetValue(PageSettingsLayoutViewBackgroundColorProperty, value);
        }



        #endregion

        #region Constructor

        internal PageSettingsLayoutView()
        {
            // Theme initialization comes before the property is read below, so the starting
            // background reflects the theme when one is available.
            this.ApplyDynamicStyles();
            this.Background = PageSettingsLayoutViewBackgroundColor;
            this.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 4 };
            this.Stroke = Brush.Transparent;
            this.Shadow = new Shadow
            {
                Brush = Colors.Black,
                Offset = new Point(2, 2),
                Radius = 12,
                Opacity = 0.3f
            };
            this.Padding = new Thickness(0, 8, 0, 8);
        }      

      
       #endregion

        #region Themes

        private void ApplyDynamicStyles()
        {
            ThemeElement.InitializeThemeResources(this, "CalvaRoTheme");
        }

        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Ties the background property to its resource key, so later theme changes reach
            // Background through the callback.
            this.SetDynamicResource(PageSettingsLayoutViewBackgroundColorProperty, "CalvaRoPageLayoutViewBackgroundColor");
        }

        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {

        }

        #endregion
    }
}
