// Stand-in for the PDF viewer's missing theme members (Syncfusion.Maui.PdfViewer's viewer): the toolbar colours, with
// their Material defaults, taken from the "CalvaRoTheme" resources when the theme changes, and the touch handling
// that moves the ink eraser's pointer.
namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        static readonly BindableProperty MobileToolbarBackgroundColorProperty =
            BindableProperty.Create(nameof(MobileToolbarBackgroundColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#F7F2FB"));

        static readonly BindableProperty MobileToolbarIconIsPressedColorProperty =
            BindableProperty.Create(nameof(MobileToolbarIconIsPressedColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#1C1B1F1F"));

        static readonly BindableProperty MobileSeparatorColorProperty =
            BindableProperty.Create(nameof(MobileSeparatorColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#CAC4D0"));

        static readonly BindableProperty MobileToolbarTextColorProperty =
            BindableProperty.Create(nameof(MobileToolbarTextColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#49454F"));

        static readonly BindableProperty MobileSearchBusyIndicatorColorProperty =
            BindableProperty.Create(nameof(MobileSearchBusyIndicatorColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#6750A4"));

        static readonly BindableProperty MobileToolbarSliderThumbStyleColorProperty =
            BindableProperty.Create(nameof(MobileToolbarSliderThumbStyleColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#6750A4"));

        static readonly BindableProperty MobileToolbarSliderActiveFillColorProperty =
            BindableProperty.Create(nameof(MobileToolbarSliderActiveFillColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#6750A4"));

        static readonly BindableProperty MobileToolbarSliderInActiveFillColorProperty =
            BindableProperty.Create(nameof(MobileToolbarSliderInActiveFillColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#E7E0EC"));

        static readonly BindableProperty PageLayoutModeSelectionColorProperty =
            BindableProperty.Create(nameof(PageLayoutModeSelectionColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#1C1B1F1F"));

        static readonly BindableProperty DesktopToolbarIconIsPressedColorProperty =
            BindableProperty.Create(nameof(DesktopToolbarIconIsPressedColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#1C1B1F1F"));

        static readonly BindableProperty DesktopToolbarIconIsHoveredColorProperty =
            BindableProperty.Create(nameof(DesktopToolbarIconIsHoveredColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#1C1B1F14"));

        static readonly BindableProperty ToolbarDesktopBackgroundColorProperty =
            BindableProperty.Create(nameof(ToolbarDesktopBackgroundColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#F7F2FB"));

        static readonly BindableProperty ToolbarDesktopTextColorProperty =
            BindableProperty.Create(nameof(ToolbarDesktopTextColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#49454F"));

        static readonly BindableProperty PrimaryToolbarViewDesktopSeparatorColorProperty =
            BindableProperty.Create(nameof(PrimaryToolbarViewDesktopSeparatorColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#CAC4D0"));

        static readonly BindableProperty PrimaryToolbarViewDesktopEntryViewTextColorProperty =
            BindableProperty.Create(nameof(PrimaryToolbarViewDesktopEntryViewTextColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#1C1B1F"));

        static readonly BindableProperty PrimaryToolbarViewDesktopEntryViewFocusedColorProperty =
            BindableProperty.Create(nameof(PrimaryToolbarViewDesktopEntryViewFocusedColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#6750A4"));

        static readonly BindableProperty PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty =
            BindableProperty.Create(nameof(PrimaryToolbarViewDesktopEntryViewBackgroundColor), typeof(Color), typeof(CalvaRo), Color.FromArgb("#FFFBFE"));

        /// <summary>Gets or sets the colour of the mobile toolbars' background.</summary>
        internal Color MobileToolbarBackgroundColor { get => (Color)GetValue(MobileToolbarBackgroundColorProperty); set => SetValue(MobileToolbarBackgroundColorProperty, value); }

        /// <summary>Gets or sets the colour of a pressed mobile toolbar icon's background.</summary>
        internal Color MobileToolbarIconIsPressedColor { get => (Color)GetValue(MobileToolbarIconIsPressedColorProperty); set => SetValue(MobileToolbarIconIsPressedColorProperty, value); }

        /// <summary>Gets or sets the colour of the mobile toolbars' separators.</summary>
        internal Color MobileSeparatorColor { get => (Color)GetValue(MobileSeparatorColorProperty); set => SetValue(MobileSeparatorColorProperty, value); }

        /// <summary>Gets or sets the colour of the mobile toolbars' text.</summary>
        internal Color MobileToolbarTextColor { get => (Color)GetValue(MobileToolbarTextColorProperty); set => SetValue(MobileToolbarTextColorProperty, value); }

        /// <summary>Gets or sets the colour of the mobile search toolbar's busy indicator.</summary>
        internal Color MobileSearchBusyIndicatorColor { get => (Color)GetValue(MobileSearchBusyIndicatorColorProperty); set => SetValue(MobileSearchBusyIndicatorColorProperty, value); }

        /// <summary>Gets or sets the colour of the mobile slider's thumb and tooltip.</summary>
        internal Color MobileToolbarSliderThumbStyleColor { get => (Color)GetValue(MobileToolbarSliderThumbStyleColorProperty); set => SetValue(MobileToolbarSliderThumbStyleColorProperty, value); }

        /// <summary>Gets or sets the colour of the mobile slider's track up to the thumb.</summary>
        internal Color MobileToolbarSliderActiveFillColor { get => (Color)GetValue(MobileToolbarSliderActiveFillColorProperty); set => SetValue(MobileToolbarSliderActiveFillColorProperty, value); }

        /// <summary>Gets or sets the colour of the mobile slider's track after the thumb.</summary>
        internal Color MobileToolbarSliderInActiveFillColor { get => (Color)GetValue(MobileToolbarSliderInActiveFillColorProperty); set => SetValue(MobileToolbarSliderInActiveFillColorProperty, value); }

        /// <summary>Gets or sets the colour of a touched page layout menu item's background.</summary>
        internal Color PageLayoutModeSelectionColor { get => (Color)GetValue(PageLayoutModeSelectionColorProperty); set => SetValue(PageLayoutModeSelectionColorProperty, value); }

        /// <summary>Gets or sets the colour of a pressed desktop toolbar icon's background.</summary>
        internal Color DesktopToolbarIconIsPressedColor { get => (Color)GetValue(DesktopToolbarIconIsPressedColorProperty); set => SetValue(DesktopToolbarIconIsPressedColorProperty, value); }

        /// <summary>Gets or sets the colour of a hovered desktop toolbar icon's background.</summary>
        internal Color DesktopToolbarIconIsHoveredColor { get => (Color)GetValue(DesktopToolbarIconIsHoveredColorProperty); set => SetValue(DesktopToolbarIconIsHoveredColorProperty, value); }

        /// <summary>Gets or sets the colour of the desktop toolbars' background.</summary>
        internal Color ToolbarDesktopBackgroundColor { get => (Color)GetValue(ToolbarDesktopBackgroundColorProperty); set => SetValue(ToolbarDesktopBackgroundColorProperty, value); }

        /// <summary>Gets or sets the colour of the desktop toolbars' text.</summary>
        internal Color ToolbarDesktopTextColor { get => (Color)GetValue(ToolbarDesktopTextColorProperty); set => SetValue(ToolbarDesktopTextColorProperty, value); }

        /// <summary>Gets or sets the colour of the desktop primary toolbar's separators.</summary>
        internal Color PrimaryToolbarViewDesktopSeparatorColor { get => (Color)GetValue(PrimaryToolbarViewDesktopSeparatorColorProperty); set => SetValue(PrimaryToolbarViewDesktopSeparatorColorProperty, value); }

        /// <summary>Gets or sets the colour of the desktop page number entry's text.</summary>
        internal Color PrimaryToolbarViewDesktopEntryViewTextColor { get => (Color)GetValue(PrimaryToolbarViewDesktopEntryViewTextColorProperty); set => SetValue(PrimaryToolbarViewDesktopEntryViewTextColorProperty, value); }

        /// <summary>Gets or sets the colour of the desktop page number entry's border while focused.</summary>
        internal Color PrimaryToolbarViewDesktopEntryViewFocusedColor { get => (Color)GetValue(PrimaryToolbarViewDesktopEntryViewFocusedColorProperty); set => SetValue(PrimaryToolbarViewDesktopEntryViewFocusedColorProperty, value); }

        /// <summary>Gets or sets the colour of the desktop page number entry's background.</summary>
        internal Color PrimaryToolbarViewDesktopEntryViewBackgroundColor { get => (Color)GetValue(PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty); set => SetValue(PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty, value); }

        /// <summary>
        /// Takes the toolbar colours from the theme's resources.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            SetDynamicResource(MobileToolbarBackgroundColorProperty, "CalvaRoMobileToolbarBackgroundColor");
            SetDynamicResource(MobileToolbarIconIsPressedColorProperty, "CalvaRoMobileToolbarIconIsPressedColor");
            SetDynamicResource(MobileSeparatorColorProperty, "CalvaRoMobileSeparatorColor");
            SetDynamicResource(MobileToolbarTextColorProperty, "CalvaRoMobileToolbarTextColor");
            SetDynamicResource(MobileSearchBusyIndicatorColorProperty, "CalvaRoMobileSearchBusyIndicatorColor");
            SetDynamicResource(MobileToolbarSliderThumbStyleColorProperty, "CalvaRoMobileToolbarSliderThumbStyleColor");
            SetDynamicResource(MobileToolbarSliderActiveFillColorProperty, "CalvaRoMobileToolbarSliderActiveFillColor");
            SetDynamicResource(MobileToolbarSliderInActiveFillColorProperty, "CalvaRoMobileToolbarSliderInActiveFillColor");
            SetDynamicResource(PageLayoutModeSelectionColorProperty, "CalvaRoPageLayoutModeSelectionColor");
            SetDynamicResource(DesktopToolbarIconIsPressedColorProperty, "CalvaRoDesktopToolbarIconIsPressedColor");
            SetDynamicResource(DesktopToolbarIconIsHoveredColorProperty, "CalvaRoDesktopToolbarIconIsHoveredColor");
            SetDynamicResource(ToolbarDesktopBackgroundColorProperty, "CalvaRoToolbarDesktopBackgroundColor");
            SetDynamicResource(ToolbarDesktopTextColorProperty, "CalvaRoToolbarDesktopTextColor");
            SetDynamicResource(PrimaryToolbarViewDesktopSeparatorColorProperty, "CalvaRoPrimaryToolbarViewDesktopSeparatorColor");
            SetDynamicResource(PrimaryToolbarViewDesktopEntryViewTextColorProperty, "CalvaRoPrimaryToolbarViewDesktopEntryViewTextColor");
            SetDynamicResource(PrimaryToolbarViewDesktopEntryViewFocusedColorProperty, "CalvaRoPrimaryToolbarViewDesktopEntryViewFocusedColor");
            SetDynamicResource(PrimaryToolbarViewDesktopEntryViewBackgroundColorProperty, "CalvaRoPrimaryToolbarViewDesktopEntryViewBackgroundColor");
        }

        /// <summary>
        /// The viewer takes no colours from the common theme.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Moves the ink eraser's pointer with the finger while the eraser is the tool.
        /// </summary>
        /// <param name="e">The touch.</param>
        public void OnTouch(Syncfusion.Maui.Core.Internals.PointerEventArgs e)
        {
            if (eraserPointer == null)
                return;
            eraserPointer.IsVisible = e.Action is Syncfusion.Maui.Core.Internals.PointerActions.Pressed or Syncfusion.Maui.Core.Internals.PointerActions.Moved;
            eraserPointer.TranslationX = e.TouchPoint.X - eraserPointer.WidthRequest / 2;
            eraserPointer.TranslationY = e.TouchPoint.Y - eraserPointer.HeightRequest / 2;
        }
    }
}
