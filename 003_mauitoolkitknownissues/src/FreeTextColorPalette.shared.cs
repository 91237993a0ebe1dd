using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.ComponentModel;
using System.Windows.Input;
using Syncfusion.Maui.TabView;
using Syncfusion.Maui.Sliders;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a class that has properties to update the color of a stroke and fill for FreeText annotations.
    /// </summary>
    internal partial class FreeTextColorPalette : ContentView, INotifyPropertyChanged,IThemeElement
    {
        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteBackgroundColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteBackgroundColorProperty =
          BindableProperty.Create(nameof(StrokeAndFillColorPaletteBackgroundColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#EEE8F4"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteTextColorProperty =
            BindableProperty.Create(nameof(StrokeAndFillColorPaletteTextColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#1C1B1F"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteLineColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteLineColorProperty =
           BindableProperty.Create(nameof(StrokeAndFillColorPaletteLineColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#CAC4D0"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty =
          BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#6750A4"), BindingMode.TwoWay);

        /// <summary>
        ///Identifies the <see cref="StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty =
            BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#1F000000"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteSliderThumbStyleColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteSliderThumbStyleColorProperty =
        BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderThumbStyleColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#6750A4"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty =
          BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderThumbOverlayStyleColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#DFD8F7"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteTabViewHeaderTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteTabViewHeaderTextColorProperty =
         BindableProperty.Create(nameof(StrokeAndFillColorPaletteTabViewHeaderTextColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#49454F"), BindingMode.TwoWay);

        /// <summary>
        /// Identifies the <see cref="StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty"/> bindable property.
        /// </summary>
        private static readonly BindableProperty StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty =
             BindableProperty.Create(nameof(StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#6750A4"), BindingMode.TwoWay);

        /// <summary>
        /// All three opacities start at 1.0, fully opaque, until a slider or command changes them.
        /// </summary>
        private float selectedOpacity = 1.0f;

        private float selectedFillColorOpacity = 1.0f;

        private float selectedBorderColorOpacity = 1.0f;

        private ICommand? colorCommand;

        private ICommand? opacityCommand;

        private ICommand? fontOpacityCommand;

        private ICommand? fillOpacityCommand;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextColorPalette" /> class.
        /// </summary>        
        internal FreeTextColorPalette(CalvaRo pdfviewer)
        {
            // The viewer reference is kept so the palette's handlers can reach the viewer that
            // owns it.
            pdfViewer = pdfviewer;
            // The binding context is set before InitializeComponent so that bindings declared in
            // the XAML resolve against this palette as soon as the elements are built, including
            // the commands, the opacity values and the theme colors.
            BindingContext = this;
            // Theme resources are registered before InitializeComponent, so the color properties
            // hold their themed values before the XAML children that bind to them are created.
            ApplyDynamicStyles();
            //Initial Setup
            InitializeComponent();
            // colorPaletteBorder is created by InitializeComponent, so this check and every use of
            // the generated fields must stay after that call. The fill color shapes are the view
            // shown when the palette first opens.
            if (colorPaletteBorder != null)
                colorPaletteBorder.Content = FillColorShapes;
            // Tab switches are handled by OnSelectionChanged. The handler is attached only when
            // the tab view was created.
            if (this.sfTabView != null)
                this.sfTabView.SelectionChanged += OnSelectionChanged;
            // This replaces whatever content the XAML assigned, leaving the border as the
            // palette's only root.
            this.Content = colorPaletteBorder;
            // The Selected*Opacity setters raise PropertyChanged, so ColorPalette_PropertyChanged
            // also sees every real opacity change made through this class.
            this.PropertyChanged += ColorPalette_PropertyChanged;
        }

        #endregion
        /// <summary>
        /// Gets or sets a value that is used for selected opacity value.
        /// </summary>
        public float SelectedOpacity
        {
            get { return selectedOpacity; }
            set
            {
                // The equality check stops the setter from raising a change when the value is the
                // same. This keeps two-way bindings from echoing the same value back and forth.
                // The comparison is an exact float comparison, so even a tiny difference counts as
                // a change.
                if (selectedOpacity != value)
                {
                    selectedOpacity = value;
                    OnPropertyChanged(nameof(SelectedOpacity));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that is used for selected fill color opacity value.
        /// </summary>
        public float SelectedFillColorOpacity
        {
            get { return selectedFillColorOpacity; }
            set
            {
                // As with SelectedOpacity, a change is raised only when the stored value actually
                // differs, which avoids redundant notifications through bindings.
                if (selectedFillColorOpacity != value)
                {
                    selectedFillColorOpacity = value;
                    OnPropertyChanged(nameof(SelectedFillColorOpacity));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that is used for selected border color opacity value.
        /// </summary>
        public float SelectedBorderColorOpacity
        {
            get { return selectedBorderColorOpacity; }
            set
            {
                // As with SelectedOpacity, a change is raised only when the stored value actually
                // differs, which avoids redundant notifications through bindings.
                if (selectedBorderColorOpacity != value)
                {
                    selectedBorderColorOpacity = value;
                    OnPropertyChanged(nameof(SelectedBorderColorOpacity));
                }
            }
        }
        /// <summary>
        /// Gets or sets the ColorCommand.
        /// </summary>
        public ICommand ColorCommand
        {
            get
            {
                // The command is created on first access and cached, so every binding that reads
                // this property gets the same instance. The property has no setter, so the
                // instance cannot be replaced.
                return colorCommand ??= new Command(OnColorCommand);
            }
        }

        /// <summary>
        /// Gets or sets the OpacityCommand.
        /// </summary>
        public ICommand OpacityCommand
        {
            get
            {
                // The command is created lazily and reused on every later read.
                return opacityCommand ??= new Command(OnOpacityCommand);
            }
        }

        /// <summary>
        /// Gets or sets the FontOpacityCommand.
        /// </summary>
        public ICommand FontOpacityCommand
        {
            get
            {
                // The command is created lazily and reused on every later read.
                return fontOpacityCommand ??= new Command(OnFontOpacityCommand);
            }
        }

        /// <summary>
        /// Gets or sets the FillOpacityCommand.
        /// </summary>
        public ICommand FillOpacityCommand
        {
            get
            {
                // The command is created lazily and reused on every later read.
                return fillOpacityCommand ??= new Command(OnFillOpacityCommand);
            }
        }
        /// <summary>
        /// Gets or sets the color of the background in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteBackgroundColor
        {
            // The value is stored in the bindable property, so it can be driven by the dynamic
            // resource set in OnControlThemeChanged. Because the property defaults to two-way
            // binding, a bound target can also write it back.
            get => (Color)GetValue(StrokeAndFillColorPaletteBackgroundColorProperty);
            set => SetValue(StrokeAndFillColorPaletteBackgroundColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the text in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteTextColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteTextColorProperty);
            set => SetValue(StrokeAndFillColorPaletteTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the line color in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteLineColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteLineColorProperty);
            set => SetValue(StrokeAndFillColorPaletteLineColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of SliderTrackStyle active fill color in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty);
            set => SetValue(StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of SliderTrackStyle inactive fill color in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty);
            set => SetValue(StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of SliderThumbStyle color in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteSliderThumbStyleColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteSliderThumbStyleColorProperty);
            set => SetValue(StrokeAndFillColorPaletteSliderThumbStyleColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of SliderThumbOverlayStyle color in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteSliderThumbOverlayStyleColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty);
            set => SetValue(StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the tabview header text in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteTabViewHeaderTextColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteTabViewHeaderTextColorProperty);
            set => SetValue(StrokeAndFillColorPaletteTabViewHeaderTextColorProperty, value);
        }

        /// <summary>
        /// Gets or sets the color of the selected tabview header text in the color palette.
        /// </summary>
        internal Color StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor
        {
            get => (Color)GetValue(StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty);
            set => SetValue(StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty, value);
        }

        /// <summary>
        /// Applies default values from the Dynamic Resource.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            // This registers the palette with the theme system under the given theme key, which is
            // what leads to OnControlThemeChanged being called.
            ThemeElement.InitializeThemeResources(this, "CalvaRoTheme");
        }

        #region Theme

        /// <summary>
        /// Method invoked when the theme is changed.
        /// </summary>
        /// <param name="oldTheme">Old theme value.</param>
        /// <param name="newTheme">New theme value.</param>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // SetDynamicResource links each property to a resource key, so later changes to that
            // resource update the property without calling this method again. The theme names
            // passed in are not used. The default given in BindableProperty.Create applies until
            // the key resolves. The Create defaults use the #AARRGGBB form: #1F000000 is black
            // with alpha 0x1F, which is 31/255, or about 12% opacity.
            this.SetDynamicResource(StrokeAndFillColorPaletteBackgroundColorProperty, "CalvaRoColorPaletteDialogBackgroundColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteTextColorProperty, "CalvaRoColorPaletteDialogTextColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteLineColorProperty, "CalvaRoColorPaletteSeparatorColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty, "CalvaRoSliderTrackStyleActiveFillColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty, "CalvaRoSliderTrackStyleInActiveFillColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteSliderThumbStyleColorProperty, "CalvaRoSliderThumbStyleColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty, "CalvaRoSliderThumbOverlayStyleColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteTabViewHeaderTextColorProperty, "CalvaRoTabViewHeaderTextColor");
            this.SetDynamicResource(StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty, "CalvaRoSelectedTabViewHeaderTextColor");
        }

        /// <summary>
        /// Method invoked when the common theme is changed.
        /// </summary>
        /// <param name="oldTheme">Old theme value.</param>
        /// <param name="newTheme">New theme value.</param>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        #endregion
    }
}
