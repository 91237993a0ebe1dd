namespace Syncfusion.Maui.PdfViewer
{
    internal partial class StampViewDialog
    {
        /// <summary>
        /// Indentifies the <see cref="StampViewDialogBackgroundColor"/> bindable property
        /// </summary>
        private static readonly BindableProperty StampViewDialogBackgroundColorProperty =
            BindableProperty.Create(nameof(StampViewDialogBackgroundColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#EEE8F4"));

        /// <summary>
        /// Indentifies the <see cref="StampViewDialogTextColor"/> bindable property
        /// </summary>
        private static readonly BindableProperty StampViewDialogTextColorProperty =
            BindableProperty.Create(nameof(StampViewDialogTextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#49454F"));

        /// <summary>
        /// Indentifies the <see cref="StampViewTabViewSelectedTabTextColor"/> bindable property
        /// </summary>
        private static readonly BindableProperty StampViewTabViewSelectedTabTextColorProperty =
            BindableProperty.Create(nameof(StampViewTabViewSelectedTabTextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"));

        /// <summary>
        /// Indentifies the <see cref="StampViewTabViewNormalTabTextColor"/> bindable property
        /// </summary>
        private static readonly BindableProperty StampViewTabViewNormalTabTextColorProperty =
            BindableProperty.Create(nameof(StampViewTabViewNormalTabTextColorProperty), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#49454F"));

        /// <summary>
        /// Indentifies the <see cref="CreateStampButtonBackgroundColorProperty"/> bindable property
        /// </summary>
        private static readonly BindableProperty CreateStampButtonBackgroundColorProperty =
            BindableProperty.Create(nameof(CreateStampButtonBackgroundColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#6750A4"));

        /// <summary>
        /// Indentifies the <see cref="CreateStampButtonTextColorProperty"/> bindable property
        /// </summary>
        private static readonly BindableProperty CreateStampButtonTextColorProperty =
            BindableProperty.Create(nameof(CreateStampButtonTextColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#FFFFFF"));

        /// <summary>
        /// Indentifies the <see cref="StampListViewSelectedItemBackgroundColorProperty"/> bindable property
        /// </summary>
        private static readonly BindableProperty StampListViewSelectedItemBackgroundColorProperty = 
            BindableProperty.Create(nameof(StampListViewSelectedItemBackgroundColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#1C1B1F1F"));

        /// <summary>
        /// Indentifies the <see cref="CreateStampButtonLongPressedBackgroundColorProperty"/> bindable property
        /// </summary>
        private static readonly BindableProperty CreateStampButtonLongPressedBackgroundColorProperty = 
            BindableProperty.Create(nameof(CreateStampButtonLongPressedBackgroundColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#B3261E"));

        /// <summary>
        /// This default, like the others above, applies to every dialog instance until a theme
        /// resource for the property resolves.
        /// </summary>
        private static readonly BindableProperty StampViewEditableStampSelectionBorderColorProperty = 
            BindableProperty.Create(nameof(StampViewEditableStampSelectionBorderColor), typeof(Microsoft.Maui.Graphics.Color), typeof(StampViewDialog), Microsoft.Maui.Graphics.Color.FromArgb("#1C1B1F"));

        /// <summary>
        /// Gets or sets the background color of the stamp view dialog.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color StampViewDialogBackgroundColor
        {
            // The cast is unchecked, but only Color values or null can be stored under this
            // property type. Because Color is a reference type, this returns null only if null was
            // set explicitly.
            get { return (Microsoft.Maui.Graphics.Color)GetValue(StampViewDialogBackgroundColorProperty); }
            // A direct set here replaces the dynamic resource link made in OnControlThemeChanged.
            // The property then stops following theme changes until that method runs again. The
            // same applies to every setter below.
            set { SetValue(StampViewDialogBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the stamp view dialog.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color StampViewDialogTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(StampViewDialogTextColorProperty); }
            set { SetValue(StampViewDialogTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the create stamp button.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color CreateStampButtonBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CreateStampButtonBackgroundColorProperty); }
            set { SetValue(CreateStampButtonBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the create stamp button.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color CreateStampButtonTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CreateStampButtonTextColorProperty); }
            set { SetValue(CreateStampButtonTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the create stamp button when it is long pressed.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color CreateStampButtonLongPressedBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(CreateStampButtonLongPressedBackgroundColorProperty); }
            set { SetValue(CreateStampButtonLongPressedBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the background color of the selected item in the stamp list view.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color StampListViewSelectedItemBackgroundColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(StampListViewSelectedItemBackgroundColorProperty); }
            set { SetValue(StampListViewSelectedItemBackgroundColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the selected tab in the stamp view tab view.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color StampViewTabViewSelectedTabTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(StampViewTabViewSelectedTabTextColorProperty); }
            set { SetValue(StampViewTabViewSelectedTabTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text color of the normal tab in the stamp view tab view.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color StampViewTabViewNormalTabTextColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(StampViewTabViewNormalTabTextColorProperty); }
            set { SetValue(StampViewTabViewNormalTabTextColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets the border color of the editable stamp selection.
        /// </summary>

        internal Microsoft.Maui.Graphics.Color StampViewEditableStampSelectionBorderColor
        {
            get { return (Microsoft.Maui.Graphics.Color)GetValue(StampViewEditableStampSelectionBorderColorProperty); }
            set { SetValue(StampViewEditableStampSelectionBorderColorProperty, value); }
        }

        /// <summary>
        /// Must run before OnControlThemeChanged takes effect, since the keys it binds come from
        /// the resources loaded here.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            // Loads the "CalvaRoTheme" resources for this dialog. The keys bound in
            // OnControlThemeChanged are looked up in these resources, so this has to run before
            // those keys can supply theme colors.
            Syncfusion.Maui.Themes.ThemeElement.InitializeThemeResources(this, "CalvaRoTheme");
        }

        /// <summary>
        /// Binds each color property to a theme resource key instead of copying a value once. Later
        /// changes to a key's resource reach the property without calling this method again. Until
        /// a key resolves, the property keeps the default from its BindableProperty.Create call.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // The dialog background and text colors read keys named for the stamp list view, not
            // for the dialog. Key strings must match the theme resources exactly, and a mismatch
            // fails silently by leaving the default in place.
            this.SetDynamicResource(StampViewDialogBackgroundColorProperty, "CalvaRoStampListViewBackgroundColor");
            this.SetDynamicResource(StampViewDialogTextColorProperty, "CalvaRoStampListViewTextColor");
            this.SetDynamicResource(CreateStampButtonBackgroundColorProperty, "CalvaRoCreateStampButtonBackgroundColor");
            this.SetDynamicResource(CreateStampButtonTextColorProperty, "CalvaRoCreateStampButtonTextColor");
            this.SetDynamicResource(CreateStampButtonLongPressedBackgroundColorProperty, "CalvaRoCreateStampButtonLongPressedBackgroundColor");
            this.SetDynamicResource(StampListViewSelectedItemBackgroundColorProperty, "CalvaRoStampListViewSelectedItemBackgroundColor");
            this.SetDynamicResource(StampViewTabViewNormalTabTextColorProperty, "CalvaRoStampViewTabViewNormalTabTextColor");
            this.SetDynamicResource(StampViewTabViewSelectedTabTextColorProperty, "CalvaRoStampViewTabViewSelectedTabTextColor");
            this.SetDynamicResource(StampViewEditableStampSelectionBorderColorProperty, "CalvaRoStampViewEditableStampSelectionBorderColor");
        }

        /// <summary>
        /// Nothing is refreshed here, because every theme-dependent color on this dialog is already
        /// tracked through the dynamic resources set in OnControlThemeChanged.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }
    }
}
