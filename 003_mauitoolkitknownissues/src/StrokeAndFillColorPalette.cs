/*
 * Builds, in code, a panel with Stroke and Fill tabs, each holding a ColorGrid of swatches, a
 * no-colour button and an opacity slider. It writes choices to the CalvaRo's selected circle,
 * square or polygon annotation or, with nothing selected, to AnnotationSettings for the current
 * AnnotationMode. Colours arrive through ColorCommand, and slider releases arrive through
 * OpacityCommand or FillOpacityCommand. SelectedBorderColorOpacity and SelectedFillColorOpacity
 * are shared state: the sliders bind to them, the commands write them, and colour picks for
 * settings read them. Showing the panel or switching tabs marks the matching swatch and syncs the
 * slider, and hiding it clears the marks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Sliders;
using Syncfusion.Maui.TabView;
using Syncfusion.Maui.Themes;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace Syncfusion.Maui.PdfViewer
{
	/// <summary>
	/// color and stroke palette which is used to choose stroke and Fill color with various opacity
	/// </summary>
	internal class StrokeAndFillColorPalette : ContentView, INotifyPropertyChanged ,IThemeElement
	{
		#region DependencyPropertyRegistration
		/// <summary>
		/// Each palette colour lives in a private static one-way bindable property with a default,
		/// which OnControlThemeChanged later points at theme resources. InitializeComponent copies
		/// the current values into the controls it builds. A value that changes after construction
		/// reaches those controls only where code reads the property again, as OnSelectionChanged
		/// does for the tab header colours.
		/// </summary>
		private static readonly BindableProperty StrokeAndFillColorPaletteBackgroundColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteBackgroundColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#EEE8F4"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteTextColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteTextColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteLineColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteLineColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#CAC4D0"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#6750A4"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#1F000000"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteSliderThumbStyleColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderThumbStyleColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#6750A4"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteSliderThumbOverlayStyleColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#DFD8F7"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteTabViewHeaderTextColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteTabViewHeaderTextColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#49454F"), BindingMode.OneWay);

		private static readonly BindableProperty StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty = BindableProperty.Create(nameof(StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor), typeof(Color), typeof(StrokeAndFillColorPalette), Color.FromArgb("#6750A4"), BindingMode.OneWay);

		/// <summary>
		/// Background of the outer Border, read once when InitializeComponent builds that Border.
		/// </summary>
		internal Color StrokeAndFillColorPaletteBackgroundColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteBackgroundColorProperty);
			set => SetValue(StrokeAndFillColorPaletteBackgroundColorProperty, value);
		}

		/// <summary>
		/// Text colour read once for the two icon labels, the no-colour label and the opacity label
		/// in each tab.
		/// </summary>
		internal Color StrokeAndFillColorPaletteTextColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteTextColorProperty);
			set => SetValue(StrokeAndFillColorPaletteTextColorProperty, value);
		}

		/// <summary>
		/// Colour of the four separator lines in each tab, read once at build time.
		/// </summary>
		internal Color StrokeAndFillColorPaletteLineColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteLineColorProperty);
			set => SetValue(StrokeAndFillColorPaletteLineColorProperty, value);
		}

		/// <summary>
		/// Active track fill for both opacity sliders, copied into a new SliderTrackStyle for each
		/// slider at build time.
		/// </summary>
		internal Color StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty);
			set => SetValue(StrokeAndFillColorPaletteSliderTrackStyleActiveFillColorProperty, value);
		}

		/// <summary>
		/// Inactive track fill, paired with the active fill in the same SliderTrackStyle of each
		/// slider.
		/// </summary>
		internal Color StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty);
			set => SetValue(StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColorProperty, value);
		}

		/// <summary>
		/// Thumb and thumb-overlay colours are copied into each slider's SliderThumbStyle and
		/// SliderThumbOverlayStyle, where the overlay also gets a fixed radius of 20.
		/// </summary>
		internal Color StrokeAndFillColorPaletteSliderThumbStyleColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteSliderThumbStyleColorProperty);
			set => SetValue(StrokeAndFillColorPaletteSliderThumbStyleColorProperty, value);
		}

		internal Color StrokeAndFillColorPaletteSliderThumbOverlayStyleColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty);
			set => SetValue(StrokeAndFillColorPaletteSliderThumbOverlayStyleColorProperty, value);
		}

		/// <summary>
		/// Header text colour for both tabs at build time. After a tab change, OnSelectionChanged
		/// gives it to the tab that is not selected.
		/// </summary>
		internal Color StrokeAndFillColorPaletteTabViewHeaderTextColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteTabViewHeaderTextColorProperty);
			set => SetValue(StrokeAndFillColorPaletteTabViewHeaderTextColorProperty, value);
		}

		/// <summary>
		/// Read only in OnSelectionChanged, which gives it to the header that has just been
		/// selected, so no header shows it before the first tab change.
		/// </summary>
		internal Color StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor
		{
			get => (Color)GetValue(StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty);
			set => SetValue(StrokeAndFillColorPaletteSelectedTabViewHeaderTextColorProperty, value);
		}

		private void ApplyDynamicStyles()
		{
			// Passes this element and the theme key to ThemeElement.InitializeThemeResources. The
			// constructor calls this before InitializeComponent, which reads the colour properties
			// as it builds controls.
			ThemeElement.InitializeThemeResources(this, "CalvaRoTheme");
		}

		public void OnControlThemeChanged(string oldTheme, string newTheme)
		{
			// SetDynamicResource ties each bindable property to a resource key, so the property
			// follows that resource's value. The key names must match the keys the theme
			// dictionary defines, or the property keeps its default.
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
		public void OnCommonThemeChanged(string oldTheme, string newTheme)
		{

		}
		#endregion

		#region Fields

		/// <summary>
		/// Defines the fill color shapes
		/// </summary>
		private Grid FillColorShapes;

		/// <summary>
		/// Defines the sfTabView
		/// </summary>
		private SfTabView sfTabView;

		/// <summary>
		/// Defines the Stroke
		/// </summary>
		private SfTabItem Stroke;

		/// <summary>
		/// Defines the strokeGrid
		/// </summary>
		private Grid strokeGrid;

		/// <summary>
		/// Color grid which has user defined color pairs
		/// </summary>
		private ColorGrid? strokeColorGrid;

		/// <summary>
		/// Defines the fillGrid
		/// </summary>
		private Grid fillGrid;

		/// <summary>
		/// Color grid which has user defined color pairs
		/// </summary>
		private ColorGrid? fillColorGrid;

		/// <summary>
		/// Defines the strokeOpacitySlider
		/// </summary>
		private SfSlider strokeOpacitySlider;

		/// <summary>
		/// Defines the colorPaletteBorder
		/// </summary>
		private Border? colorPaletteBorder;

		/// <summary>
		/// Defines the selectedFillColorOpacity
		/// </summary>
		private float selectedFillColorOpacity = 1f;

		/// <summary>
		/// Defines the selectedBorderColorOpacity
		/// </summary>
		private float selectedBorderColorOpacity = 1f;

		/// <summary>
		/// Defines the fillOpacitySlider
		/// </summary>
		private SfSlider fillOpacitySlider;

		/// <summary>
		/// Defines the innerFillGrid
		/// </summary>
		private Grid? innerFillGrid;

		/// <summary>
		/// Defines the Fill
		/// </summary>
		private SfTabItem Fill;

		/// <summary>
		/// Defines the innerStrokeGrid
		/// </summary>
		private Grid? innerStrokeGrid;

		/// <summary>
		/// Defines the pdfViewer
		/// </summary>
		private CalvaRo? pdfViewer;

		/// <summary>
		/// Defines the colorCommand
		/// </summary>
		private ICommand? colorCommand;

		/// <summary>
		/// Defines the opacityCommand
		/// </summary>
		private ICommand? opacityCommand;

		/// <summary>
		/// Defines the fillOpacityCommand
		/// </summary>
		private ICommand? fillOpacityCommand;
		#endregion Fields
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="StrokeAndFillColorPalette"/> class.
		/// </summary>
		/// <param name="pdfviewer">The pdfviewer<see cref="CalvaRo"/></param>
		internal StrokeAndFillColorPalette(CalvaRo pdfviewer)
		{
			// Stored first because InitializeComponent creates the two ColorGrids only when this
			// reference is non-null. With a null argument the tabs have no swatch grid, and the
			// later code skips the grids through its null checks.
			this.pdfViewer = pdfviewer;
			// Makes the palette its own binding source, so the slider bindings to the two opacity
			// properties resolve here. The click and slider handlers execute commands only when
			// BindingContext is a StrokeAndFillColorPalette, so they run them on this instance.
			this.BindingContext = this;
			ApplyDynamicStyles();
			InitializeComponent();
			// colorPaletteBorder and FillColorShapes exist only after InitializeComponent. The
			// border wraps the grid holding the tab view and becomes the whole Content.
			if (this.colorPaletteBorder != null)
				this.colorPaletteBorder.Content = FillColorShapes;
			// Attached after SfTabView_LayoutChanged, which InitializeComponent added to the same
			// SelectionChanged event. A tab change therefore refreshes the swatch mark and also
			// updates the headers, height and slider here.
			if (this.sfTabView != null)
				this.sfTabView.SelectionChanged += this.OnSelectionChanged;
			Content = colorPaletteBorder;
			// Watches the palette's own property changes. Only IsVisible is acted on, and it
			// drives the swatch marks and the toolbar-button state on show and hide.
			PropertyChanged += ColorPalette_PropertyChanged;
		}

		#endregion Constructor

		#region Properties

		/// <summary>
		/// Gets or sets the SelectedFillColorOpacity
		/// </summary>
		public float SelectedFillColorOpacity
		{
			get { return selectedFillColorOpacity; }
			set
			{
				// Exact float comparison: an equal value raises no change notification, so storing
				// the value the bound fill slider already holds does not push it again.
				if (selectedFillColorOpacity != value)
				{
					selectedFillColorOpacity = value;
					OnPropertyChanged("SelectedFillColorOpacity");
				}
			}
		}

		/// <summary>
		/// Gets or sets the SelectedBorderColorOpacity
		/// </summary>
		public float SelectedBorderColorOpacity
		{
			get { return selectedBorderColorOpacity; }
			set
			{
				// Same guard as SelectedFillColorOpacity; the stroke slider binds to this
				// property.
				if (selectedBorderColorOpacity != value)
				{
					selectedBorderColorOpacity = value;
					OnPropertyChanged("SelectedBorderColorOpacity");
				}
			}
		}
		/// <summary>
		/// Gets the Command for color.
		/// </summary>
		public ICommand ColorCommand => colorCommand ?? (colorCommand = new Command(OnColorCommand));

		/// <summary>
		/// Gets the Command for opacity.
		/// </summary>
		public ICommand OpacityCommand => opacityCommand ?? (opacityCommand = new Command(OnOpacityCommand));


		/// <summary>
		/// Gets the Command for Fill opacity.
		/// </summary>
		public ICommand FillOpacityCommand => fillOpacityCommand ?? (fillOpacityCommand = new Command(OnFillOpacityCommand));

		#endregion Properties

		#region Methods

		/// <summary>
		/// The InitializeComponent
		/// </summary>
		private void InitializeComponent()
		{
			this.FillColorShapes = new Grid();

			this.strokeGrid = new Grid
			{
				RowDefinitions =
	{
		new RowDefinition { Height = 2 },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = 35 },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = 40 },
	},
			};

			var strokeTopSeparator = new BoxView
			{
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.Start,
				Color = StrokeAndFillColorPaletteLineColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			strokeGrid.Add(strokeTopSeparator, 0, 0);
			if (this.pdfViewer != null)
			{
				this.strokeColorGrid = new ColorGrid(pdfViewer) { Margin = new Thickness(0, 10, 0, 0) };
				strokeGrid.Add(strokeColorGrid, 0, 1);
			}
			var strokeColorsSeparator = new BoxView
			{
				Margin = new Thickness(0, 12, 0, 8),
				HeightRequest = 1,
				VerticalOptions = LayoutOptions.Start,
				Color = StrokeAndFillColorPaletteLineColor,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			strokeGrid.Add(strokeColorsSeparator, 0, 2);

			var strokeNoColorGrid = new Grid();

			this.innerStrokeGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = 30 },
					new ColumnDefinition(),
				},
			};

			innerStrokeGrid.Add(new Label
			{
				Text = "\ue73f",
				FontFamily = "Maui Material Assets",
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				TextColor = StrokeAndFillColorPaletteTextColor,

			}, 0, 0);

			innerStrokeGrid.Add(new Label
			{
				Text = "\ue73d",
				FontFamily = "Maui Material Assets",
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				TextColor = StrokeAndFillColorPaletteTextColor,
			}, 0, 0);

			innerStrokeGrid.Add(new Label
			{
				Text = CalvaRoResources.GetLocalizedString("NoColor"),
				FontSize = 16,
				TextColor = StrokeAndFillColorPaletteTextColor,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(15, 0, 0, 0)
			}, 1, 0);

			Button strokeNoColorButton = new Button
			{
				BackgroundColor = Colors.Transparent,
				BorderColor = Colors.Transparent,
				HeightRequest = 50,
				CornerRadius = 0
			};
			strokeNoColorButton.Clicked += StrokeNoColor_Clicked;

			strokeNoColorGrid.Children.Add(innerStrokeGrid);
			strokeNoColorGrid.Children.Add(strokeNoColorButton);
			strokeGrid.Add(strokeNoColorGrid, 0, 3);

			BoxView strokeNoColorSeparator = new BoxView
			{
				Margin = new Thickness(0, 8, 0, 0),
				HeightRequest = 1,
				Color = StrokeAndFillColorPaletteLineColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			strokeGrid.Add(strokeNoColorSeparator, 0, 4);
			strokeGrid.Add(new Label
			{
				Text = CalvaRoResources.GetLocalizedString("Opacity"),
				TextColor = StrokeAndFillColorPaletteTextColor,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(15, 24, 0, 0)
			}, 0, 5);
			strokeGrid.Add(strokeOpacitySlider = new SfSlider()
			{
				Minimum = 0d,
				Maximum = 1d,
				HorizontalOptions = LayoutOptions.Start,
				TrackStyle = new SliderTrackStyle()
				{
					ActiveFill = StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor,
					InactiveFill = StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor
				},
				ThumbStyle = new SliderThumbStyle()
				{
					Fill = StrokeAndFillColorPaletteSliderThumbStyleColor
				},
				ThumbOverlayStyle = new SliderThumbOverlayStyle()
				{
					Fill = StrokeAndFillColorPaletteSliderThumbOverlayStyleColor,
					Radius = 20,
				}
			}, 0, 6);

			strokeOpacitySlider.SetBinding(SfSlider.ValueProperty, new Binding("SelectedBorderColorOpacity"));
			this.fillGrid = new Grid
			{
				RowDefinitions =
	{
		new RowDefinition { Height = 2 },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = 35 },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = GridLength.Auto },
		new RowDefinition { Height = 40 },
	},
			};
			BoxView fillTopSeparator = new BoxView
			{
				HeightRequest = 1,
				Color = StrokeAndFillColorPaletteLineColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
			};
			fillGrid.Add(fillTopSeparator, 0, 0);
			if (this.pdfViewer != null)
			{
				this.fillColorGrid = new ColorGrid(pdfViewer) { Margin = new Thickness(0, 10, 0, 0) };
				fillGrid.Add(fillColorGrid, 0, 1);
			}
			BoxView fillColorsSeparator = new BoxView
			{
				Margin = new Thickness(0, 12, 0, 8),
				HeightRequest = 1,
				Color = StrokeAndFillColorPaletteLineColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start
			};
			fillGrid.Add(fillColorsSeparator, 0, 2);
			var fillNoColorGrid = new Grid();
			this.innerFillGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = 30 },
					new ColumnDefinition(),
				},
			};

			innerFillGrid.Add(new Label
			{
				Text = "\ue73f",
				FontFamily = "Maui Material Assets",
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				TextColor = StrokeAndFillColorPaletteTextColor,
			}, 0, 0);

			innerFillGrid.Add(new Label
			{
				Text = "\ue73d",
				FontFamily = "Maui Material Assets",
				FontSize = 18,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				TextColor = StrokeAndFillColorPaletteTextColor,
			}, 0, 0);

			innerFillGrid.Add(new Label
			{
				Text = CalvaRoResources.GetLocalizedString("NoColor"),
				FontSize = 16,
				TextColor = StrokeAndFillColorPaletteTextColor,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(15, 0, 0, 0)
			}, 1, 0);
			Button fillNoColorButton = new Button
			{
				BackgroundColor = Colors.Transparent,
				BorderColor = Colors.Transparent,
				HeightRequest = 50,
				CornerRadius = 0
			};
			fillNoColorButton.Clicked += FillNoColor_Clicked;

			fillNoColorGrid.Children.Add(innerFillGrid);
			fillNoColorGrid.Children.Add(fillNoColorButton);
			fillGrid.Add(fillNoColorGrid, 0, 3);
			BoxView fillNoColorSeparator = new BoxView
			{
				Margin = new Thickness(0, 8, 0, 0),
				HeightRequest = 1,
				Color = StrokeAndFillColorPaletteLineColor,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			fillGrid.Add(fillNoColorSeparator, 0, 4);

			fillGrid.Add(new Label
			{
				Text = CalvaRoResources.GetLocalizedString("Opacity"),
				TextColor = StrokeAndFillColorPaletteTextColor,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.End,
				Margin = new Thickness(16, 16, 0, 0)
			}, 0, 5);
			fillGrid.Add(fillOpacitySlider = new SfSlider()
			{
				Minimum = 0d,
				Maximum = 1d,
				HorizontalOptions = LayoutOptions.Start,

				TrackStyle = new SliderTrackStyle()
				{
					ActiveFill = StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor,
					InactiveFill = StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor
				},
				ThumbStyle = new SliderThumbStyle()
				{
					Fill = StrokeAndFillColorPaletteSliderThumbStyleColor
				},
				ThumbOverlayStyle = new SliderThumbOverlayStyle()
				{
					Fill = StrokeAndFillColorPaletteSliderThumbOverlayStyleColor,
					Radius = 20,
				}

			}, 0, 6);
			fillOpacitySlider.SetBinding(SfSlider.ValueProperty, new Binding("SelectedFillColorOpacity"));
			this.colorPaletteBorder = new Border
			{
				BackgroundColor = StrokeAndFillColorPaletteBackgroundColor,
				Stroke = Color.FromArgb("#26000000"),
				StrokeThickness = 1,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.Start,
				StrokeShape = new RoundRectangle
				{
					CornerRadius = new CornerRadius(12)
				},
				Shadow = new Shadow
				{
					Offset = new Point(-1, 0),
					Brush = Color.FromRgba("#000000"),
					Radius = 8,
					Opacity = 0.5f,
				},
				WidthRequest = 316,
				HeightRequest = 394
			};

			this.sfTabView = new SfTabView();
			sfTabView.TabWidthMode = TabWidthMode.Default;
			sfTabView.HorizontalOptions = LayoutOptions.Start;
			sfTabView.VerticalOptions = LayoutOptions.Start;
			sfTabView.SelectionChanged += SfTabView_LayoutChanged;

			this.Stroke = new SfTabItem { Header = CalvaRoResources.GetLocalizedString("Stroke") ?? "Stroke", Content = strokeGrid, TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
			this.Fill = new SfTabItem { Header = CalvaRoResources.GetLocalizedString("Fill") ?? "Fill", Content = fillGrid, TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };

			sfTabView.TabWidthMode = TabWidthMode.SizeToContent;

			sfTabView.Items.Add(Stroke);
			sfTabView.Items.Add(Fill);
			FillColorShapes.Add(sfTabView);
			this.fillOpacitySlider.ValueChangeEnd += FillOpacitySliderChanged;
			this.strokeOpacitySlider.ValueChangeEnd += StrokeOpacitySliderChanged;
		}

		/// <summary>
		/// The SfTabView_LayoutChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void SfTabView_LayoutChanged(object? sender, EventArgs e)
		{
			// Attached to SelectionChanged despite its name, it re-marks the swatch for the newly
			// selected tab's current colour. It does nothing while the palette that the CalvaRo
			// exposes is hidden.
			CurrentSelectedColor();
		}

		/// <summary>
		/// The ColorPalette_PropertyChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="PropertyChangedEventArgs"/></param>
		private void ColorPalette_PropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			// Only IsVisible matters here. OnPropertyChanged calls for the opacity properties also
			// reach this handler and fall through.
			if (e.PropertyName == nameof(this.IsVisible))
			{
				if (!this.IsVisible)
				{
					// On hide, the marked stroke swatch returns to 32 by 32 with corner radius 20,
					// and the highlight ellipse is made transparent, detached and nulled so that
					// the next ChooseColor builds a fresh one. Nothing is reset unless both
					// PreButton and the highlight are set.
					if (this.strokeColorGrid?.PreButton != null && this.strokeColorGrid.SelectedColorButtonHighlight != null)
					{
						this.strokeColorGrid.PreButton.HeightRequest = 32;
						this.strokeColorGrid.PreButton.WidthRequest = 32;
						this.strokeColorGrid.PreButton.CornerRadius = 20;
						this.strokeColorGrid.SelectedColorButtonHighlight.Stroke = Brush.Transparent;
						if (this.strokeColorGrid.SelectedColorButtonHighlight.Parent != null)
						{
							this.strokeColorGrid.Children.Remove(this.strokeColorGrid.SelectedColorButtonHighlight);
						}

						this.strokeColorGrid.SelectedColorButtonHighlight = null;
					}
					// Same reset for the fill swatch grid.
					if (this.fillColorGrid?.PreButton != null && this.fillColorGrid.SelectedColorButtonHighlight != null)
					{
						this.fillColorGrid.PreButton.HeightRequest = 32;
						this.fillColorGrid.PreButton.WidthRequest = 32;
						this.fillColorGrid.PreButton.CornerRadius = 20;
						this.fillColorGrid.SelectedColorButtonHighlight.Stroke = Brush.Transparent;
						if (this.fillColorGrid.SelectedColorButtonHighlight.Parent != null)
						{
							this.fillColorGrid.Children.Remove(this.fillColorGrid.SelectedColorButtonHighlight);
						}

						this.fillColorGrid.SelectedColorButtonHighlight = null;
					}
					// Clears the pressed background on the colour-picker buttons of the rectangle,
					// circle and polygon desktop toolbars; each is skipped when its toolbar or
					// button is null.
					if (this.pdfViewer != null && this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
					{
						this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = Colors.Transparent;
					}
					if (this.pdfViewer != null && this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
					{
						this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = Colors.Transparent;
					}
					if (this.pdfViewer != null && this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
					{
						this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = Colors.Transparent;
					}
				}
				else if (this.IsVisible)
				{
					// On show, the same three buttons take DesktopToolbarIconIsPressedColor,
					// marking the picker as open.
					if (this.pdfViewer != null && this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
					{
						this.pdfViewer.RectangleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = pdfViewer.DesktopToolbarIconIsPressedColor;
					}

					if (this.pdfViewer != null && this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
					{
						this.pdfViewer.CircleSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = pdfViewer.DesktopToolbarIconIsPressedColor;
					}

					if (this.pdfViewer != null && this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
					{
						this.pdfViewer.PolygonSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = pdfViewer.DesktopToolbarIconIsPressedColor;
					}
					// Marks the swatch for the selected tab's current colour, then syncs that
					// tab's slider. The Set...SliderValues methods check IsSelected again, along
					// with the visibility of the CalvaRo's palette, and change nothing if either
					// fails.
					CurrentSelectedColor();
					if (this.sfTabView != null)
					{
						foreach (var item in sfTabView.Items)
						{
							if (item is SfTabItem tabitem)
							{
								if (this.Stroke != null && this.Stroke.IsSelected)
								{
									SetBorderOpacitySliderValues();
								}
								if (this.Fill != null && this.Fill.IsSelected)
								{
									SetFillOpacitySliderValues();
								}

							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Sets the border opacity sliders values
		/// </summary>
		internal void SetBorderOpacitySliderValues()
		{
			// Fallback used when no annotation is selected and the mode is not Square, Circle or
			// Polygon. Example: for a selected SquareAnnotation whose Color alpha is 0.6, opacity
			// starts at 0.1, becomes SelectedAnnotation.Opacity, then is replaced by 0.6.
			float opacity = 0.1f;
			if (this.pdfViewer?.SelectedAnnotation != null)
			{
				// Annotation-level Opacity is kept only for types other than the three below,
				// which take the alpha of their stroke Color instead.
				opacity = this.pdfViewer.SelectedAnnotation.Opacity;
				if (this.pdfViewer.SelectedAnnotation is CircleAnnotation annotation)
				{
					opacity = annotation.Color.Alpha;
				}
				else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
				{
					opacity = square.Color.Alpha;
				}
				else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
				{
					opacity = polygon.Color.Alpha;
				}
			}
			else
			{
				// With no selection, the mode's settings Opacity is used rather than the alpha of
				// the settings Color. If pdfViewer is null, the switch value is null, no case
				// matches, and the dereferences inside the cases are never reached.
				switch (this.pdfViewer?.AnnotationMode)
				{
					case AnnotationMode.Square:
						opacity = this.pdfViewer.AnnotationSettings.Square.Opacity;
						break;
					case AnnotationMode.Circle:
						opacity = this.pdfViewer.AnnotationSettings.Circle.Opacity;
						break;
					case AnnotationMode.Polygon:
						opacity = this.pdfViewer.AnnotationSettings.Polygon.Opacity;
						break;
				}
			}
			// The value is stored only while the CalvaRo's palette is visible and the Stroke tab
			// is selected, and the binding then moves the stroke slider.
			if (this.pdfViewer?.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
			{
				if (this.Stroke != null && this.Stroke.IsSelected)
				{
					this.SelectedBorderColorOpacity = opacity;
				}
			}
		}
		/// <summary>
		/// Sets the Fill opacity sliders values
		/// </summary>
		internal void SetFillOpacitySliderValues()
		{
			// Fill defaults to fully opaque, unlike the 0.1 stroke fallback.
			float opacity = 1f;
			if (this.pdfViewer?.SelectedAnnotation != null)
			{
				// Every branch reads the alpha of a FillColor: first the base
				// SelectedAnnotation.FillColor, then the same property through the circle, square
				// or polygon type.
				opacity = this.pdfViewer.SelectedAnnotation.FillColor.Alpha;
				if (this.pdfViewer.SelectedAnnotation is CircleAnnotation annotation)
				{
					opacity = annotation.FillColor.Alpha;
				}
				else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
				{
					opacity = square.FillColor.Alpha;
				}
				else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
				{
					opacity = polygon.FillColor.Alpha;
				}
			}
			else
			{
				// Settings are read through FillColor.Alpha, matching OnFillOpacityCommand, which
				// stores fill opacity only as the alpha of the fill colour.
				switch (this.pdfViewer?.AnnotationMode)
				{
					case AnnotationMode.Square:
						opacity = this.pdfViewer.AnnotationSettings.Square.FillColor.Alpha;
						break;
					case AnnotationMode.Circle:
						opacity = this.pdfViewer.AnnotationSettings.Circle.FillColor.Alpha;
						break;
					case AnnotationMode.Polygon:
						opacity = this.pdfViewer.AnnotationSettings.Polygon.FillColor.Alpha;
						break;
				}
			}
			// Stored only when the palette is visible and the Fill tab is selected.
			if (this.pdfViewer?.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
			{
				if (this.Fill != null && this.Fill.IsSelected)
				{
					this.SelectedFillColorOpacity = opacity;
				}
			}
		}

		/// <summary>
		/// The OnFillOpacityCommand
		/// </summary>
		/// <param name="parameter">The parameter<see cref="object"/></param>
		private void OnFillOpacityCommand(object parameter)
		{
			// Runs only for a float argument. FillOpacitySliderChanged casts the slider's double
			// Value before executing, and any other argument type does nothing.
			if (parameter is float val)
			{
				// A selected annotation takes the new alpha on its FillColor and keeps its RGB;
				// for example, a FillColor at alpha 1 with val 0.3 becomes the same colour at
				// alpha 0.3. Types other than circle, square and polygon, and a hidden palette,
				// leave both the annotation and SelectedFillColorOpacity unchanged.
				if (this.pdfViewer?.SelectedAnnotation is not null)
				{
					if (this.pdfViewer?.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
					{
						if (this.sfTabView != null)
						{
							foreach (var item in sfTabView.Items)
							{
								if (item is SfTabItem tabitem)
								{
									if (this.Fill != null && this.Fill.IsSelected)
									{
										if (this.pdfViewer.SelectedAnnotation is CircleAnnotation annotation)
										{
											annotation.FillColor = annotation.FillColor.WithAlpha(val);
											this.SelectedFillColorOpacity = val;

										}
										else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
										{
											square.FillColor = square.FillColor.WithAlpha(val);
											this.SelectedFillColorOpacity = val;
										}
										else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
										{
											polygon.FillColor = polygon.FillColor.WithAlpha(val);
											this.SelectedFillColorOpacity = val;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					// With no selection, the AnnotationSettings entry for the current mode gets
					// the new alpha on its FillColor, and other modes change nothing. Unlike the
					// branch above, this one does not check the palette's visibility.
					if (this.sfTabView != null)
					{
						foreach (var item in sfTabView.Items)
						{
							if (item is SfTabItem tabitem)
							{
								if (this.Fill != null && this.Fill.IsSelected && this.pdfViewer != null)
								{
									switch (this.pdfViewer.AnnotationMode)
									{
										case AnnotationMode.Square:
											this.pdfViewer.AnnotationSettings.Square.FillColor = this.pdfViewer.AnnotationSettings.Square.FillColor.WithAlpha(val);
											this.SelectedFillColorOpacity = val;
											break;
										case AnnotationMode.Circle:
											this.pdfViewer.AnnotationSettings.Circle.FillColor = this.pdfViewer.AnnotationSettings.Circle.FillColor.WithAlpha(val);
											this.SelectedFillColorOpacity = val;
											break;
										case AnnotationMode.Polygon:
											this.pdfViewer.AnnotationSettings.Polygon.FillColor = this.pdfViewer.AnnotationSettings.Polygon.FillColor.WithAlpha(val);
											this.SelectedFillColorOpacity = val;
											break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The OnOpacityCommand
		/// </summary>
		/// <param name="parameter">The parameter<see cref="object"/></param>
		private void OnOpacityCommand(object parameter)
		{
			// Stroke counterpart of OnFillOpacityCommand: a float val becomes the alpha of the
			// stroke Color, not the value of the annotation's Opacity property.
			if (parameter is float val)
			{
				if (this.pdfViewer?.SelectedAnnotation is not null)
				{
					if (this.pdfViewer?.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
					{
						if (this.sfTabView != null)
						{
							foreach (var item in sfTabView.Items)
							{
								if (item is SfTabItem tabitem)
								{
									if (this.Stroke != null && this.Stroke.IsSelected)
									{
										// Example: a circle whose Color has alpha 1, given a val
										// of 0.5, ends with the same RGB at alpha 0.5, and
										// SelectedBorderColorOpacity becomes 0.5.
										if (this.pdfViewer.SelectedAnnotation is CircleAnnotation annotation)
										{
											annotation.Color = annotation.Color.WithAlpha(val);
											this.SelectedBorderColorOpacity = val;
										}
										else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
										{
											square.Color = square.Color.WithAlpha(val);
											this.SelectedBorderColorOpacity = val;
										}
										else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
										{
											polygon.Color = polygon.Color.WithAlpha(val);
											this.SelectedBorderColorOpacity = val;
										}
									}
								}
							}
						}
					}
				}
				else
				{
					if (this.sfTabView != null)
					{
						foreach (var item in sfTabView.Items)
						{
							if (item is SfTabItem tabitem)
							{
								if (this.Stroke != null && this.Stroke.IsSelected && this.pdfViewer != null)
								{
									switch (this.pdfViewer.AnnotationMode)
									{
										case AnnotationMode.Square:
											this.pdfViewer.AnnotationSettings.Square.Color = this.pdfViewer.AnnotationSettings.Square.Color.WithAlpha(val);
											this.SelectedBorderColorOpacity = val;
											break;
										case AnnotationMode.Circle:
											this.pdfViewer.AnnotationSettings.Circle.Color = this.pdfViewer.AnnotationSettings.Circle.Color.WithAlpha(val);
											this.SelectedBorderColorOpacity = val;
											break;
										case AnnotationMode.Polygon:
											this.pdfViewer.AnnotationSettings.Polygon.Color = this.pdfViewer.AnnotationSettings.Polygon.Color.WithAlpha(val);
											this.SelectedBorderColorOpacity = val;
											break;
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The OnColorCommand
		/// </summary>
		/// <param name="parameter">The parameter<see cref="object"/></param>
		private void OnColorCommand(object parameter)
		{
			// Only Color arguments are handled. The target follows the selected tab, not the
			// control that sent the colour, so either no-colour button acts on whichever tab is
			// selected.
			if (parameter is Color color)
			{
				if (this.pdfViewer?.SelectedAnnotation is not null)
				{
					if (this.pdfViewer.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
					{
						if (this.sfTabView != null)
						{
							foreach (var item in sfTabView.Items)
							{
								if (item is SfTabItem tabitem)
								{
									// Fill is checked before Stroke, so one call changes at most
									// one colour property.
									if (this.Fill != null && this.Fill.IsSelected)
									{

										if (this.pdfViewer.SelectedAnnotation is CircleAnnotation annotation)
										{
											// For a selected annotation the colour is stored
											// exactly as given, with its own alpha. The opacity
											// property changes only for Colors.Transparent,
											// dropping to that colour's alpha so the slider shows
											// zero; any other colour leaves the slider value as it
											// was.
											if (color == Colors.Transparent)
											{
												annotation.FillColor = color;
												this.SelectedFillColorOpacity = color.Alpha;
											}
											else
												annotation.FillColor = color;
										}
										else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
										{
											if (color == Colors.Transparent)
											{
												square.FillColor = color;
												this.SelectedFillColorOpacity = color.Alpha;
											}
											else
												square.FillColor = color;
										}
										else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
										{
											if (color == Colors.Transparent)
											{
												polygon.FillColor = color;
												this.SelectedFillColorOpacity = color.Alpha;
											}
											polygon.FillColor = color;
										}
									}
									else if (this.Stroke != null && this.Stroke.IsSelected)
									{
										if (this.pdfViewer.SelectedAnnotation is CircleAnnotation circle)
										{
											if (color == Colors.Transparent)
											{
												circle.Color = color;
												this.SelectedBorderColorOpacity = color.Alpha;
											}
											else
												circle.Color = color;
										}
										else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
										{
											if (color == Colors.Transparent)
											{
												square.Color = color;
												this.SelectedBorderColorOpacity = color.Alpha;
											}
											else
												square.Color = color;
										}
										else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
										{
											if (color == Colors.Transparent)
											{
												polygon.Color = color;
												this.SelectedBorderColorOpacity = color.Alpha;
											}
											else
												polygon.Color = color;
										}
									}

								}
							}
						}
					}
				}
				else if (this.pdfViewer?.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
				{
					if (this.sfTabView != null)
					{
						foreach (var item in sfTabView.Items)
						{
							if (item is SfTabItem tabitem)
							{
								if (this.Fill != null && this.Fill.IsSelected)
								{
									switch (this.pdfViewer.AnnotationMode)
									{
										case AnnotationMode.Square:
											// With no selection, IsColorTransparent decides: an
											// alpha-0 colour is kept at its own alpha and also
											// sets SelectedFillColorOpacity to 0, while any other
											// colour takes the slider's opacity. Example: a swatch
											// at alpha 1 with SelectedFillColorOpacity 0.4 is
											// stored at alpha 0.4.
											this.pdfViewer.AnnotationSettings.Square.FillColor = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedFillColorOpacity);
											break;
										case AnnotationMode.Circle:
											this.pdfViewer.AnnotationSettings.Circle.FillColor = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedFillColorOpacity);
											break;
										case AnnotationMode.Polygon:
											this.pdfViewer.AnnotationSettings.Polygon.FillColor = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedFillColorOpacity);
											break;
									}
								}
								else if (this.Stroke != null && this.Stroke.IsSelected)
								{
									switch (this.pdfViewer.AnnotationMode)
									{
										case AnnotationMode.Square:
											// Same rule for the stroke Color with
											// SelectedBorderColorOpacity. IsColorTransparent is
											// evaluated only inside a matching case, so other
											// modes change nothing, not even the slider.
											this.pdfViewer.AnnotationSettings.Square.Color = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedBorderColorOpacity);
											break;
										case AnnotationMode.Circle:
											this.pdfViewer.AnnotationSettings.Circle.Color = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedBorderColorOpacity);
											break;
										case AnnotationMode.Polygon:
											this.pdfViewer.AnnotationSettings.Polygon.Color = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedBorderColorOpacity);
											break;
									}
								}
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// The CurrentSelectedColor
		/// </summary>
		private void CurrentSelectedColor()
		{
			// Takes the colour to mark from the selected annotation when there is one, and
			// otherwise from AnnotationSettings for the current mode, which here also covers
			// FreeText (FillColor for the Fill tab, BorderColor for Stroke). Nothing happens while
			// the CalvaRo's palette is hidden.
			if (this.pdfViewer?.SelectedAnnotation is not null)
			{
				if (this.pdfViewer.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
				{
					if (this.sfTabView != null)
					{
						foreach (var item in sfTabView.Items)
						{
							if (item is SfTabItem tabitem)
							{
								if (this.Fill != null && this.Fill.IsSelected)
								{
									if (this.pdfViewer.SelectedAnnotation is CircleAnnotation annotation)
									{
										ChooseColor(annotation.FillColor, fillColorGrid);
									}
									else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
									{
										ChooseColor(square.FillColor, fillColorGrid);
									}
									else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
									{
										ChooseColor(polygon.FillColor, fillColorGrid);
									}
								}
								else if (this.Stroke != null && this.Stroke.IsSelected)
								{
									if (this.pdfViewer.SelectedAnnotation is CircleAnnotation annotation)
									{
										ChooseColor(annotation.Color, strokeColorGrid);
									}
									else if (this.pdfViewer.SelectedAnnotation is SquareAnnotation square)
									{
										ChooseColor(square.Color, strokeColorGrid);
									}
									else if (this.pdfViewer.SelectedAnnotation is PolygonAnnotation polygon)
									{
										ChooseColor(polygon.Color, strokeColorGrid);
									}
								}
							}

						}
					}
				}
			}
			else if (this.pdfViewer?.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
			{
				if (this.sfTabView != null)
				{
					foreach (var item in sfTabView.Items)
					{
						if (item is SfTabItem tabitem)
						{
							if (this.Fill != null && this.Fill.IsSelected)
							{
								switch (this.pdfViewer.AnnotationMode)
								{
									case AnnotationMode.Square:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.Square.FillColor, fillColorGrid);
										break;
									case AnnotationMode.Circle:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.Circle.FillColor, fillColorGrid);
										break;
									case AnnotationMode.Polygon:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.Polygon.FillColor, fillColorGrid);
										break;
									case AnnotationMode.FreeText:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.FreeText.FillColor, fillColorGrid);
										break;
								}
							}
							else if (this.Stroke != null && this.Stroke.IsSelected)
							{
								switch (this.pdfViewer.AnnotationMode)
								{
									case AnnotationMode.Square:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.Square.Color, strokeColorGrid);
										break;
									case AnnotationMode.Circle:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.Circle.Color, strokeColorGrid);
										break;
									case AnnotationMode.Polygon:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.Polygon.Color, strokeColorGrid);
										break;
									case AnnotationMode.FreeText:
										this.ChooseColor(this.pdfViewer.AnnotationSettings.FreeText.BorderColor, strokeColorGrid);
										break;
								}
							}
						}

					}
				}
			}
		}

		/// <summary>
		/// The ChooseColor
		/// </summary>
		/// <param name="color">The color<see cref="Color?"/></param>
		/// <param name="grid">The grid<see cref="ColorGrid?"/></param>
		private void ChooseColor(Color? color, ColorGrid? grid)
		{
			// A null colour, or a grid that was never created because there was no CalvaRo at
			// construction, leaves the marks unchanged.
			if (color == null || grid == null)
			{
				return;
			}

			// Scans the grid's children for the first Frame whose BackgroundColor equals the
			// colour. Equality includes alpha, so a stored colour at alpha 0.5 matches no swatch
			// at alpha 1. When nothing matches, the current mark and PreButton stay where they
			// were.
			for (int i = 0; i < grid.Children.Count; i++)
			{
				if (grid.Children[i] is Frame frame)
				{
					if (frame.BackgroundColor.Equals(color))
					{
						// PreButton remembers the marked swatch so that the hide handler and the
						// no-colour buttons can restore its size later.
						grid.PreButton = frame;

						int col = Grid.GetColumn(frame);
						int row = Grid.GetRow(frame);

						// The ellipse is created lazily and reused. The reset paths null it, so
						// after a reset a new one is built here with the grid's
						// ColorPaletteSelectedButtonStrokeColor.
						if (grid.SelectedColorButtonHighlight == null)
						{
							grid.SelectedColorButtonHighlight = new Microsoft.Maui.Controls.Shapes.Ellipse
							{
								WidthRequest = 30,
								HeightRequest = 30,
								VerticalOptions = LayoutOptions.Center,
								HorizontalOptions = LayoutOptions.Center,
								Stroke = grid.ColorPaletteSelectedButtonStrokeColor,
								StrokeThickness = 2
							};
						}

						// Shrinks the swatch to a 22 by 22 circle (radius 11) centred inside the
						// 30 by 30 ring, leaving room for the ring's stroke of 2.
						frame.HeightRequest = 22;
						frame.WidthRequest = 22;
						frame.CornerRadius = 11;
						frame.HorizontalOptions = LayoutOptions.Center;
						frame.VerticalOptions = LayoutOptions.Center;

						// The ring goes into the swatch's own cell. It is added only when it has
						// no parent, so a reused ring already in the grid is just moved.
						Grid.SetColumn(grid.SelectedColorButtonHighlight, col);
						Grid.SetRow(grid.SelectedColorButtonHighlight, row);

						if (grid.SelectedColorButtonHighlight.Parent == null)
						{
							grid.Add(grid.SelectedColorButtonHighlight);
						}

						// Stops at the first match, so when swatch colours repeat, only the
						// earliest child is marked.
						return;
					}
				}
			}
		}

		/// <summary>
		/// The IsColorTransparent
		/// </summary>
		/// <param name="color">The color<see cref="Color"/></param>
		/// <returns>The <see cref="bool"/></returns>
		private bool IsColorTransparent(Color color)
		{
			// Not a pure check: an alpha-0 colour also sets SelectedFillColorOpacity to 0 while
			// the Fill tab is selected, and SelectedBorderColorOpacity otherwise, so the bound
			// slider drops to zero. The comparison is exact, so an alpha of 0.001 counts as not
			// transparent.
			if (this.Fill != null && this.Fill.IsSelected)
			{
				if (color.Alpha == 0f) SelectedFillColorOpacity = 0f;
				return color.Alpha == 0f;
			}
			else
			{
				if (color.Alpha == 0f) SelectedBorderColorOpacity = 0f;
				return color.Alpha == 0f;
			}
		}

		/// <summary>
		/// The StrokeNoColor_Clicked
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void StrokeNoColor_Clicked(object sender, EventArgs e)
		{
			// Undoes the stroke grid's swatch mark, restoring 32 by 32 and radius 20 as the hide
			// handler does. It then sends Colors.Transparent through ColorCommand, which applies
			// it to the selected tab's target.
			if (this.strokeColorGrid?.PreButton != null)
			{
				this.strokeColorGrid.PreButton.HeightRequest = 32;
				this.strokeColorGrid.PreButton.WidthRequest = 32;
				this.strokeColorGrid.PreButton.CornerRadius = 20;
				this.strokeColorGrid.Children.Remove(this.strokeColorGrid.SelectedColorButtonHighlight);
				this.strokeColorGrid.SelectedColorButtonHighlight = null;
			}
			if (sender is Button)
			{
				// The constructor sets BindingContext to this. If it is replaced with another
				// type, the click only clears the mark.
				if (this.BindingContext is StrokeAndFillColorPalette context)
				{
					context.ColorCommand.Execute(Colors.Transparent);
				}
			}
		}

		/// <summary>
		/// The FillNoColor_Clicked
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void FillNoColor_Clicked(object sender, EventArgs e)
		{
			// Fill-grid counterpart of StrokeNoColor_Clicked; the transparent colour goes to
			// whichever tab is selected when OnColorCommand runs.
			if (this.fillColorGrid?.PreButton != null)
			{
				this.fillColorGrid.PreButton.HeightRequest = 32;
				this.fillColorGrid.PreButton.WidthRequest = 32;
				this.fillColorGrid.PreButton.CornerRadius = 20;
				this.fillColorGrid.Children.Remove(this.fillColorGrid.SelectedColorButtonHighlight);
				this.fillColorGrid.SelectedColorButtonHighlight = null;
			}
			if (sender is Button)
			{
				if (this.BindingContext is StrokeAndFillColorPalette context)
				{
					context.ColorCommand.Execute(Colors.Transparent);
				}
			}
		}

		/// <summary>
		/// The FillOpacitySliderChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void FillOpacitySliderChanged(object? sender, EventArgs e)
		{
			// Runs on ValueChangeEnd, so only the released value is applied, not each step of a
			// drag. The double Value is cast to float because the command acts only on float
			// arguments, and 0 is sent if the slider field is null.
			float opacity = 0f;
			if (this.fillOpacitySlider != null)
				opacity = (float)this.fillOpacitySlider.Value;
			if (this.BindingContext is StrokeAndFillColorPalette paletteview)
			{
				paletteview.FillOpacityCommand.Execute(opacity);
			}
		}

		/// <summary>
		/// The StrokeOpacitySliderChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void StrokeOpacitySliderChanged(object? sender, EventArgs e)
		{
			// Stroke counterpart: the released value goes to OpacityCommand, which writes the
			// alpha of the stroke Color.
			float opacity = 0f;
			if (this.strokeOpacitySlider != null)
				opacity = (float)this.strokeOpacitySlider.Value;
			if (this.BindingContext is StrokeAndFillColorPalette paletteview)
			{
				paletteview.OpacityCommand.Execute(opacity);
			}
		}

		/// <summary>
		/// The OnSelectionChanged
		/// </summary>
		/// <param name="sender">The sender<see cref="object"/></param>
		/// <param name="e">The e<see cref="EventArgs"/></param>
		private void OnSelectionChanged(object? sender, TabSelectionChangedEventArgs e)
		{
			// Ignores events in which the selected index did not change.
			if (e.OldIndex != e.NewIndex)
			{
				// Acts only when the sender is a view whose parent is a Grid; the palette's tab
				// view sits in FillColorShapes, so this holds for it.
				if (sender is View view && view.Parent is Grid parentGrid)
				{
					// The Fill tab sets the border height to 394, the initial height, and the
					// Stroke tab sets it to 402. The selected header takes the selected text
					// colour and the other header the normal one, then that tab's slider is
					// synced.
					if (this.Fill != null && this.Fill.IsSelected && this.colorPaletteBorder != null && this.Stroke != null)
					{
						this.colorPaletteBorder.HeightRequest = 394;
						this.Fill.TextColor = this.StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor;
						this.Stroke.TextColor = this.StrokeAndFillColorPaletteTabViewHeaderTextColor;
						this.SetFillOpacitySliderValues();
					}
					else if (this.Stroke != null && this.Stroke.IsSelected && this.colorPaletteBorder != null && this.Fill != null)
					{
						this.colorPaletteBorder.HeightRequest = 402;
						this.Stroke.TextColor = this.StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor;
						this.Fill.TextColor = this.StrokeAndFillColorPaletteTabViewHeaderTextColor;
						this.SetBorderOpacitySliderValues();
					}
					// Gives the tab view the row that its parent Grid itself has in its own
					// container. FillColorShapes has no row set inside the border, so this is row
					// 0.
					int row = Grid.GetRow(parentGrid);
					Grid.SetRow(view, row);
				}
			}
		}
		#endregion
	}
}
