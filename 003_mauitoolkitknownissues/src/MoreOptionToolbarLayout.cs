/*
 * Provides a themed container for the mobile more-options menu: a border with radius-4 rounded
 * corners, a transparent stroke, a soft black drop shadow offset by 2,2, and vertical padding of
 * 8. Its background comes from one color property whose change callback writes Background, and
 * OnControlThemeChanged ties that property to a theme resource key.
 */
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    internal class MoreOptionToolbarLayout : Border, IThemeElement
    {
        #region Bindable Properties

        /// <summary>
        /// The callback keeps Background in step with later theme changes.
        /// </summary>
        private static readonly BindableProperty MoreOptionToolbarLayoutBackgroundColorProperty =
            BindableProperty.Create(nameof(MoreOptionToolbarLayoutBackgroundColor), typeof(Color), typeof(MoreOptionToolbarLayout), Color.FromArgb("#F7F2FB"),
                propertyChanged: (bindable, oldValue, newValue) => ((MoreOptionToolbarLayout)bindable).Background = (Color)newValue);

        #endregion

        #region Internal Property
        internal Color MoreOptionToolbarLayoutBackgroundColor
        {
            get => (Color)GetValue(MoreOptionToolbarLayoutBackgroundColorProperty);
            set => SetValue(MoreOptionToolbarLayoutBackgroundColorProperty, value);
        }
        #endregion

        #region Constructor

        public MoreOptionToolbarLayout()
        {
            // Theme resources are initialized before the property is read on the next line, so the
            // starting background reflects the theme when one is applied.
            this.ApplyDynamicStyles();
            this.Background = MoreOptionToolbarLayoutBackgroundColor;
            this.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle() { CornerRadius = 4 };
            this.Stroke = Brush.Transparent;
            this.Shadow = new Shadow
            {
                Brush = Colors.Black,
                Offset = new Point(2, 2),
                Radius = 12,
                Opacity = 0.3f,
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
            this.SetDynamicResource(MoreOptionToolbarLayoutBackgroundColorProperty, "CalvaRoMoreOptionToolbarLayoutBackgroundColor");
        }

        /// <summary>
        /// Empty; only the control-level theme key affects this container.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
        #endregion
    }


}
