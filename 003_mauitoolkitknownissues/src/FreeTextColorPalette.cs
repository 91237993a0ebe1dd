/*
 * Builds and runs a three-tab color palette (text, border, fill) for free-text annotations in the
 * viewer. InitializeComponent gives each tab a ColorGrid of swatches and an opacity slider bound
 * to SelectedOpacity, SelectedBorderColorOpacity or SelectedFillColorOpacity; the border and fill
 * tabs also get a "no color" button. Slider moves and button clicks reach the command properties
 * through the binding context, which the constructor sets to the palette itself. The command
 * handlers write the color or alpha either to the selected FreeTextAnnotation or, when nothing is
 * selected and the viewer is in FreeText mode, to AnnotationSettings.FreeText. Going the other
 * way, switching tabs or showing the palette reads those values back to highlight the matching
 * swatch and set the sliders. The handlers pick their target by testing which of Font, Stroke and
 * Fill is selected.
 */
using Microsoft.Maui.Controls;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Syncfusion.Maui.TabView;
using Syncfusion.Maui.Sliders;
using Color = Microsoft.Maui.Graphics.Color;
using View = Microsoft.Maui.Controls.View;

namespace Syncfusion.Maui.PdfViewer
{
    internal partial class FreeTextColorPalette
    {
        /// <summary>
        /// Root grid of the palette. Its only child is sfTabView, and the constructor places it
        /// inside colorPaletteBorder, which becomes the view's Content.
        /// </summary>
        private Grid FillColorShapes;
        /// <summary>
        /// Tab view holding the Font, Stroke and Fill items in that order. It is null before
        /// InitializeComponent runs, which is why the handlers guard it.
        /// </summary>
        private SfTabView? sfTabView;
        /// <summary>
        /// Stroke is the tab headed with the localized "Border" text and Font the one headed
        /// "Text". Their IsSelected flags decide which annotation color each command writes.
        /// </summary>
        private SfTabItem? Stroke, Font;
        /// <summary>
        /// Content of the Text tab, in five rows: a 2-unit top separator row, the font ColorGrid, a
        /// separator, the "Opacity" label and opacitySlider.
        /// </summary>
        private Grid fontGrid;
        /// <summary>
        /// Swatch grid for the text color. ChooseColor highlights a swatch in it, and
        /// ColorPalette_PropertyChanged clears that highlight when the palette hides.
        /// </summary>
        private ColorGrid? fontColorGrid;
        /// <summary>
        /// Content of the Border tab, in seven rows: the same rows as fontGrid plus a fixed 35-unit
        /// row for the "no color" control and a second separator before the opacity label.
        /// </summary>
        private Grid strokeGrid;
        /// <summary>
        /// Swatch grid for the border color. StrokeNoColor_Clicked also clears its highlight.
        /// </summary>
        private ColorGrid? strokeColorGrid;
        /// <summary>
        /// Content of the Fill tab, laid out row for row like strokeGrid.
        /// </summary>
        private Grid fillGrid;
        /// <summary>
        /// Swatch grid for the fill color. FillNoColor_Clicked also clears its highlight.
        /// </summary>
        private ColorGrid? fillColorGrid;
        /// <summary>
        /// Border opacity slider, with a range of 0 to 1 and bound to SelectedBorderColorOpacity.
        /// Its ValueChanged sends the value through OpacityCommand.
        /// </summary>
        private SfSlider? strokeOpacitySlider;
        /// <summary>
        /// Rounded, shadowed container, 315 units wide. Its HeightRequest starts at 352 for the
        /// Text tab, and OnSelectionChanged raises it to 396 for Border and Fill, whose extra "no
        /// color" row needs the room.
        /// </summary>
        private Border? colorPaletteBorder;
        /// <summary>
        /// Fill opacity slider, with a range of 0 to 1 and bound to SelectedFillColorOpacity. Its
        /// ValueChanged sends the value through FillOpacityCommand.
        /// </summary>
        private SfSlider? fillOpacitySlider;
        /// <summary>
        /// Two-column row of the Fill tab's "no color" control: two glyph labels stacked in the
        /// 30-unit first column and the localized "NoColor" text in the second. A transparent
        /// button laid over this row in the same cell receives the click.
        /// </summary>
        private Grid innerFillGrid;
        /// <summary>
        /// Fill tab item. It is added last, so it is the third tab.
        /// </summary>
        private SfTabItem? Fill;
        /// <summary>
        /// Stroke-tab counterpart of innerFillGrid, whose overlay button is wired to
        /// StrokeNoColor_Clicked.
        /// </summary>
        private Grid innerStrokeGrid;
        /// <summary>
        /// Viewer that this palette edits. The constructor assigns it before calling
        /// InitializeComponent, which passes it to each new ColorGrid, so that order has to stay.
        /// </summary>
        private CalvaRo? pdfViewer;
        /// <summary>
        /// Text opacity slider. Its Minimum is 0.1 rather than 0, so the lowest text alpha it can
        /// send is 0.1. It is not listed in the MemberNotNull attribute, so it stays nullable.
        /// </summary>
        private SfSlider? opacitySlider;
        //Initial Setup for the color palette
        [MemberNotNull(nameof(FillColorShapes), nameof(Font), nameof(Stroke), nameof(Fill),
        nameof(fontGrid), nameof(strokeGrid), nameof(fillGrid), nameof(innerFillGrid), nameof(innerStrokeGrid),nameof(colorPaletteBorder))]
        private void InitializeComponent()
        {
            this.FillColorShapes = new Grid();

            this.fontGrid = new Grid()
            {
                Padding = new Thickness(4),
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(2)),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };
            this.fontGrid.Add(new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Start, Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand }, 0, 0);
            fontColorGrid = new ColorGrid(pdfViewer) { Margin = new Thickness(0, 10, 0, 0) };
            this.fontGrid.Add(this.fontColorGrid, 0, 1);
            this.fontGrid.Add(new BoxView { Margin = new Thickness(0, 10, 0, 0), HeightRequest = 1, Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start }, 0, 2);
            this.fontGrid.Add(new Label { Text = CalvaRoResources.GetLocalizedString("Opacity"), TextColor = StrokeAndFillColorPaletteTextColor, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(15, 24, 0, 0) }, 0, 3);
            this.fontGrid.Add(this.opacitySlider = new SfSlider { HorizontalOptions = LayoutOptions.Start, Minimum = 0.1, Maximum = 1.0 },0,4);
            this.opacitySlider.TrackStyle = new SliderTrackStyle
            {
                ActiveFill = this.StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor,
                InactiveFill = this.StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor
            };
            this.opacitySlider.ThumbStyle = new SliderThumbStyle
            {
                Fill = this.StrokeAndFillColorPaletteSliderThumbStyleColor
            };
            this.opacitySlider.ThumbOverlayStyle = new SliderThumbOverlayStyle
            {
                Fill = this.StrokeAndFillColorPaletteSliderThumbOverlayStyleColor,
                Radius = 20
            };
            this.opacitySlider.SetBinding(SfSlider.ValueProperty, new Microsoft.Maui.Controls.Binding(nameof(SelectedOpacity)));
            this.strokeGrid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(2)),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(new GridLength(35)),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };

            this.strokeGrid.Add(new BoxView { HeightRequest = 1, VerticalOptions = LayoutOptions.Start, Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand }, 0, 0);

            strokeColorGrid = new ColorGrid(pdfViewer) { Margin = new Thickness(0, 10, 0, 0) };
            this.strokeGrid.Add(this.strokeColorGrid, 0, 1);

            this.strokeGrid.Add(new BoxView { Margin = new Thickness(0, 10, 0, 8), HeightRequest = 1, VerticalOptions = LayoutOptions.Start, Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand }, 0, 2);

            Grid strokeNoColorGrid = new Grid();
            this.innerStrokeGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(30)),
                    new ColumnDefinition()
                }
            };
            this.innerStrokeGrid.Add(new Label { Text = "\uE73F", FontFamily = "Maui Material Assets", FontSize = 18, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End, TextColor = StrokeAndFillColorPaletteTextColor }, 0, 0);
            this.innerStrokeGrid.Add(new Label { Text = "\uE73D", FontFamily = "Maui Material Assets", FontSize = 18, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End, TextColor = StrokeAndFillColorPaletteTextColor }, 0, 0);
            this.innerStrokeGrid.Add(new Label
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
                BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent,
                BorderColor = Microsoft.Maui.Graphics.Colors.Transparent,
                HeightRequest = 50,
                CornerRadius = 0
            };
            strokeNoColorButton.Clicked += StrokeNoColor_Clicked;
            strokeNoColorGrid.Add(this.innerStrokeGrid);
            strokeNoColorGrid.Add(strokeNoColorButton);
            this.strokeGrid.Add(strokeNoColorGrid, 0, 3);

            this.strokeGrid.Add(new BoxView { HeightRequest = 1, Margin = new Thickness(0, 8, 0, 0), Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center }, 0, 4);

            this.strokeGrid.Add(new Label { Text = CalvaRoResources.GetLocalizedString("Opacity"), TextColor = StrokeAndFillColorPaletteTextColor, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.End, Margin = new Thickness(15, 24, 0, 0) }, 0, 5);

            this.strokeGrid.Add(this.strokeOpacitySlider = new SfSlider { HorizontalOptions = LayoutOptions.Start, Minimum = 0, Maximum = 1 }, 0, 6);
            this.strokeOpacitySlider.TrackStyle = new SliderTrackStyle
            {
                ActiveFill = this.StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor,
                InactiveFill = this.StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor
            };
            this.strokeOpacitySlider.ThumbStyle = new SliderThumbStyle
            {
                Fill = this.StrokeAndFillColorPaletteSliderThumbStyleColor
            };
            this.strokeOpacitySlider.ThumbOverlayStyle = new SliderThumbOverlayStyle
            {
                Fill = this.StrokeAndFillColorPaletteSliderThumbOverlayStyleColor,
                Radius = 20
            };
            this.strokeOpacitySlider.SetBinding(SfSlider.ValueProperty, new Microsoft.Maui.Controls.Binding(nameof(SelectedBorderColorOpacity)));

            this.fillGrid = new Grid()
            {
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(2)),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(new GridLength(35)),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Auto)
                }
            };

            this.fillGrid.Add(new BoxView { HeightRequest = 1, Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start }, 0, 0);

            fillColorGrid = new ColorGrid(pdfViewer) { Margin = new Thickness(0, 10, 0, 0) };
            this.fillGrid.Add(this.fillColorGrid, 0, 1);

            this.fillGrid.Add(new BoxView { Margin = new Thickness(0, 10, 0, 8), HeightRequest = 1, Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start }, 0, 2);

            Grid fillNoColorGrid = new Grid();
            this.innerFillGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(new GridLength(30)),
                    new ColumnDefinition()
                }
            };
            this.innerFillGrid.Add(new Label { Text = "\uE73F", FontFamily = "Maui Material Assets", FontSize = 18, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End, TextColor = StrokeAndFillColorPaletteTextColor }, 0, 0);
            this.innerFillGrid.Add(new Label { Text = "\uE73D", FontFamily = "Maui Material Assets", FontSize = 18, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.End, TextColor = StrokeAndFillColorPaletteTextColor }, 0, 0);
            this.innerFillGrid.Add(new Label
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
                BackgroundColor = Microsoft.Maui.Graphics.Colors.Transparent,
                BorderColor = Microsoft.Maui.Graphics.Colors.Transparent,
                HeightRequest = 50,
                CornerRadius = 0
            };
            fillNoColorButton.Clicked += FillNoColor_Clicked;
            fillNoColorGrid.Add(this.innerFillGrid);
            fillNoColorGrid.Add(fillNoColorButton);
            this.fillGrid.Add(fillNoColorGrid, 0, 3);

            this.fillGrid.Add(new BoxView { HeightRequest = 1, Margin = new Thickness(0, 8, 0, 0), Color = StrokeAndFillColorPaletteLineColor, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center }, 0, 4);

            this.fillGrid.Add(new Label { Text = CalvaRoResources.GetLocalizedString("Opacity"), TextColor = StrokeAndFillColorPaletteTextColor, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.End, Margin = new Thickness(15, 24, 0, 0) }, 0, 5);

            this.fillGrid.Add(this.fillOpacitySlider = new SfSlider { HorizontalOptions = LayoutOptions.Start, Minimum = 0, Maximum = 1 }, 0, 6);
            this.fillOpacitySlider.TrackStyle = new SliderTrackStyle
            {
                ActiveFill = this.StrokeAndFillColorPaletteSliderTrackStyleActiveFillColor,
                InactiveFill = this.StrokeAndFillColorPaletteSliderTrackStyleInActiveFillColor
            };
            this.fillOpacitySlider.ThumbStyle = new SliderThumbStyle
            {
                Fill = this.StrokeAndFillColorPaletteSliderThumbStyleColor
            };
            this.fillOpacitySlider.ThumbOverlayStyle = new SliderThumbOverlayStyle
            {
                Fill = this.StrokeAndFillColorPaletteSliderThumbOverlayStyleColor,
                Radius = 20
            };
            this.fillOpacitySlider.SetBinding(SfSlider.ValueProperty, new Microsoft.Maui.Controls.Binding(nameof(SelectedFillColorOpacity)));

            this.colorPaletteBorder = new Border
            {
                BackgroundColor = StrokeAndFillColorPaletteBackgroundColor,
                Stroke = Color.FromArgb("#26000000"),
                StrokeThickness = 1,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start,
                StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
                {
                    CornerRadius = 12,
                },
                Shadow = new Shadow
                {
                    Offset = new Point(-1, 0),
                    Brush = Color.FromRgba("#000000"),
                    Radius = 8,
                    Opacity = 0.5f,
                },
                WidthRequest = 315,
                HeightRequest = 352,
            };
            this.sfTabView = new SfTabView();
            this.sfTabView.TabWidthMode = TabWidthMode.Default;
            this.sfTabView.HorizontalOptions = LayoutOptions.Start;
            this.sfTabView.VerticalOptions = LayoutOptions.Start;
            this.sfTabView.SelectionChanged += SfTabView_LayoutChanged;
            this.Font = new SfTabItem
            {
                Header = CalvaRoResources.GetLocalizedString("Text") ?? "Text",
                Content = this.fontGrid,
                TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            this.Stroke = new SfTabItem
            {
                Header = CalvaRoResources.GetLocalizedString("Border") ?? "Border",
                Content = this.strokeGrid,
                TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };
            this.Fill = new SfTabItem
            {
                Header = CalvaRoResources.GetLocalizedString("Fill") ?? "Fill",
                Content = this.fillGrid,
                TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
            };
            this.sfTabView.TabWidthMode = TabWidthMode.SizeToContent;
            this.sfTabView.Items.Add(Font);
            this.sfTabView.Items.Add(Stroke);
            this.sfTabView.Items.Add(Fill);
            this.FillColorShapes.Add(this.sfTabView);
            this.fillOpacitySlider.ValueChanged += FillOpacitySliderChanged;
            this.strokeOpacitySlider.ValueChanged += StrokeOpacitySliderChanged;
            this.opacitySlider.ValueChanged += OpacitySliderChanged;
        }

        /// <summary>
        /// Forwards the text slider's value to FontOpacityCommand. Because the constructor sets
        /// BindingContext to this palette, the type test matches and the command runs on this same
        /// instance.
        /// </summary>
        private void OpacitySliderChanged(object? sender, EventArgs e)
        {
            // Stays 0 only if the slider was never created.
            float value = 0;
            if (this.opacitySlider != null)
                value = (float)this.opacitySlider.Value;

            if (this.BindingContext is FreeTextColorPalette viewModel)
            {
                // The value is passed as a boxed float; OnFontOpacityCommand ignores any other
                // parameter type.
                viewModel.FontOpacityCommand.Execute(value);
            }
        }

        /// <summary>
        /// Subscribed to SelectionChanged inside InitializeComponent, before the constructor
        /// subscribes OnSelectionChanged, so the newly selected tab's swatch is highlighted before
        /// the header and height are restyled.
        /// </summary>
        private void SfTabView_LayoutChanged(object? sender, EventArgs e)
        {
            CurrentSelectedColor();
        }
        // Handling property change
        private void ColorPalette_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Only IsVisible changes are handled: hiding clears the selection visuals, and showing
            // rebuilds them from the current annotation values.
            if (e.PropertyName == "IsVisible")
            {
                if (!this.IsVisible)
                {
                    // A grid is reset only when it has both a remembered swatch and a highlight
                    // ring, which undoes what ChooseColor did.
                    if (this.strokeColorGrid?.PreButton != null && this.strokeColorGrid.SelectedColorButtonHighlight != null)
                    {
                        // Returns the swatch from the 24-unit selected size to the 32-unit normal
                        // size.
                        this.strokeColorGrid.PreButton.HeightRequest = 32;
                        this.strokeColorGrid.PreButton.WidthRequest = 32;
                        this.strokeColorGrid.PreButton.CornerRadius = 20;
                        this.strokeColorGrid.SelectedColorButtonHighlight.Stroke = Microsoft.Maui.Controls.Brush.Transparent;
                        // The Parent check skips removal for a ring that was created but never
                        // added to the grid.
                        if (this.strokeColorGrid.SelectedColorButtonHighlight.Parent != null)
                        {
                            this.strokeColorGrid.Children.Remove(this.strokeColorGrid.SelectedColorButtonHighlight);
                        }
                        // Nulling the ring makes the next ChooseColor build a fresh one.
                        this.strokeColorGrid.SelectedColorButtonHighlight = null;
                    }
                    // Same reset for the fill swatch grid.
                    if (this.fillColorGrid?.PreButton != null && this.fillColorGrid.SelectedColorButtonHighlight != null)
                    {
                        this.fillColorGrid.PreButton.HeightRequest = 32;
                        this.fillColorGrid.PreButton.WidthRequest = 32;
                        this.fillColorGrid.PreButton.CornerRadius = 20;
                        this.fillColorGrid.SelectedColorButtonHighlight.Stroke = Microsoft.Maui.Controls.Brush.Transparent;
                        if (this.fillColorGrid.SelectedColorButtonHighlight.Parent != null)
                        {
                            this.fillColorGrid.Children.Remove(this.fillColorGrid.SelectedColorButtonHighlight);
                        }
                        this.fillColorGrid.SelectedColorButtonHighlight = null;
                    }
                    // Same reset for the text swatch grid.
                    if (this.fontColorGrid?.PreButton != null && this.fontColorGrid.SelectedColorButtonHighlight != null)
                    {
                        this.fontColorGrid.PreButton.HeightRequest = 32;
                        this.fontColorGrid.PreButton.WidthRequest = 32;
                        this.fontColorGrid.PreButton.CornerRadius = 20;
                        this.fontColorGrid.SelectedColorButtonHighlight.Stroke = Microsoft.Maui.Controls.Brush.Transparent;
                        if (this.fontColorGrid.SelectedColorButtonHighlight.Parent != null)
                        {
                            this.fontColorGrid.Children.Remove(this.fontColorGrid.SelectedColorButtonHighlight);
                        }
                        this.fontColorGrid.SelectedColorButtonHighlight = null;
                    }
                    // Returns the desktop toolbar's color-picker button to its unpressed look.
                    // Each link in the chain is null-checked because the desktop toolbar view may
                    // not exist.
                    if ((this.pdfViewer != null) && (this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop != null) && this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
                    {
                        this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = Microsoft.Maui.Graphics.Colors.Transparent;
                    }
                }
                else if (this.IsVisible)
                {
                    if (this.pdfViewer != null && this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop != null && this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop.ColorPickerButton != null)
                    {
                        // Shows the toolbar color-picker button as pressed while the palette is
                        // open.
                        this.pdfViewer.FreeTextSecondaryAnnotationToolbarViewDesktop.ColorPickerButton.Background = this.pdfViewer.DesktopToolbarIconIsPressedColor;
                    }
                    // Highlights the swatch for the selected tab's current color before the
                    // sliders are synced.
                    CurrentSelectedColor();

                    if (this.sfTabView != null)
                    {
                        // Only the setter for the selected tab has any effect, since each Set
                        // method itself also requires its tab to be selected and the palette to be
                        // visible.
                        foreach (var item in this.sfTabView.Items)
                        {
                            if (item is SfTabItem tabItem)
                            {
                                if (Font != null && Font.IsSelected)
                                {
                                    SetSliderValues();
                                }
                                if (Stroke != null && Stroke.IsSelected)
                                {
                                    SetBorderOpacitySliderValues();
                                }
                                if (Fill != null && Fill.IsSelected)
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
        /// Loads the current text-color alpha into SelectedOpacity, which the binding feeds to
        /// opacitySlider.
        /// </summary>
        internal void SetSliderValues()
        {
            // Used when there is neither a selected annotation nor FreeText mode; it equals the
            // text slider's minimum.
            float selectedOpacity = 0.1f;
            if (this.pdfViewer?.SelectedAnnotation != null)
            {
                // For an annotation that is not a FreeTextAnnotation, its overall Opacity is used.
                selectedOpacity = this.pdfViewer.SelectedAnnotation.Opacity;
                if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                {
                    // For a free-text annotation, the alpha of its text Color replaces Opacity;
                    // for example, a Color with alpha 0.6 gives 0.6 whatever Opacity holds.
                    selectedOpacity = freeTextAnnotation.Color.Alpha;
                }
            }
            else if (this.pdfViewer?.AnnotationMode is AnnotationMode.FreeText)
            {
                // With nothing selected, the defaults for new free-text annotations supply the
                // alpha.
                selectedOpacity = this.pdfViewer.AnnotationSettings.FreeText.Color.Alpha;
            }
            // The property is written only while the viewer's palette is visible and the Text tab
            // is selected, so a hidden palette or another tab leaves the slider untouched.
            if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
            {
                if (Font != null && Font.IsSelected)
                {
                    // The setter raises PropertyChanged only when the value actually differs.
                    SelectedOpacity = selectedOpacity;
                }
            }
        }

        /// <summary>
        /// Border counterpart of SetSliderValues: it loads the BorderColor alpha into
        /// SelectedBorderColorOpacity.
        /// </summary>
        internal void SetBorderOpacitySliderValues()
        {
            float selectedOpacity = 0.1f;
            if (this.pdfViewer?.SelectedAnnotation != null)
            {
                selectedOpacity = this.pdfViewer.SelectedAnnotation.Opacity;
                if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                {
                    // A free-text annotation's BorderColor alpha replaces the generic Opacity.
                    selectedOpacity = freeTextAnnotation.BorderColor.Alpha;
                }
            }
            else if (this.pdfViewer?.AnnotationMode is AnnotationMode.FreeText)
            {
                // With nothing selected, the FreeText defaults' border alpha is used.
                selectedOpacity = this.pdfViewer.AnnotationSettings.FreeText.BorderColor.Alpha;
            }
            // As with the text slider, the value is written only while the palette is visible and
            // the Border tab is selected.
            if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
            {
                if (Stroke != null && Stroke.IsSelected)
                {
                    SelectedBorderColorOpacity = selectedOpacity;
                }
            }
        }

        /// <summary>
        /// Fill counterpart. The fallback is 1.0, a fully opaque fill, instead of the 0.1 the other
        /// two setters use.
        /// </summary>
        internal void SetFillOpacitySliderValues()
        {
            float selectedFillColorOpacity = 1.0f;
            if (this.pdfViewer?.SelectedAnnotation != null)
            {
                // Unlike the other two setters, an annotation that is not free text contributes
                // its FillColor alpha rather than its Opacity.
                selectedFillColorOpacity = this.pdfViewer.SelectedAnnotation.FillColor.Alpha;
                if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                {
                    selectedFillColorOpacity = freeTextAnnotation.FillColor.Alpha;
                }
            }
            else if (this.pdfViewer?.AnnotationMode is AnnotationMode.FreeText)
            {
                // With nothing selected, the FreeText defaults' fill alpha is used.
                selectedFillColorOpacity = this.pdfViewer.AnnotationSettings.FreeText.FillColor.Alpha;
            }
            if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
            {
                if (Fill != null && Fill.IsSelected)
                {
                    // Written only while the palette is visible and the Fill tab is selected.
                    SelectedFillColorOpacity = selectedFillColorOpacity;
                }
            }
        }

        /// <summary>
        /// Applies a fill opacity from the Fill slider. With an annotation selected and the palette
        /// visible, it changes that free-text annotation; otherwise, in FreeText mode, it changes
        /// the defaults for new annotations.
        /// </summary>
        private void OnFillOpacityCommand(object parameter)
        {
            // Parameters that are not floats are ignored.
            if (parameter is float opacityValue)
            {
                if (this.pdfViewer?.SelectedAnnotation != null)
                {
                    if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
                    {
                        if (this.sfTabView != null)
                        {
                            foreach (var item in this.sfTabView.Items)
                            {
                                if (item is SfTabItem tabItem)
                                {
                                    if (Fill != null && Fill.IsSelected)
                                    {
                                        if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                        {
                                            // WithAlpha keeps the RGB of the current fill and
                                            // swaps only the alpha; for example, an opaque fill
                                            // and a slider value of 0.3 give the same color at
                                            // alpha 0.3.
                                            freeTextAnnotation.FillColor = freeTextAnnotation.FillColor.WithAlpha(opacityValue);
                                            // Keeps SelectedFillColorOpacity in step with what was
                                            // applied; the setter does nothing when it already
                                            // holds this value.
                                            this.SelectedFillColorOpacity = opacityValue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no annotation selected, the value goes to the settings used for
                    // annotations created later. This applies only in FreeText mode, and this
                    // branch does not check the palette's visibility.
                    if (this.sfTabView != null)
                    {
                        foreach (var item in this.sfTabView.Items)
                        {
                            if (item is SfTabItem tabItem)
                            {
                                if (Fill != null && Fill.IsSelected)
                                {
                                    if (this.pdfViewer?.AnnotationMode is AnnotationMode.FreeText)
                                    {
                                        // Only the alpha of the default fill changes; its RGB is
                                        // kept.
                                        this.pdfViewer.AnnotationSettings.FreeText.FillColor = this.pdfViewer.AnnotationSettings.FreeText.FillColor.WithAlpha(opacityValue);
                                        this.SelectedFillColorOpacity = opacityValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Text-color counterpart of OnFillOpacityCommand. It does not write SelectedOpacity, and
        /// its no-selection branch also requires the palette to be visible.
        /// </summary>
        private void OnFontOpacityCommand(object parameter)
        {
            if (parameter is float opacityValue)
            {
                if (this.pdfViewer?.SelectedAnnotation != null)
                {
                    if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
                    {
                        if (this.sfTabView != null)
                        {
                            foreach (var item in this.sfTabView.Items)
                            {
                                if (item is SfTabItem tabItem)
                                {
                                    if (Font != null && Font.IsSelected)
                                    {
                                        if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                        {
                                            // Only the alpha of the annotation's text color
                                            // changes.
                                            freeTextAnnotation.Color = freeTextAnnotation.Color.WithAlpha(opacityValue);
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
                        foreach (var item in this.sfTabView.Items)
                        {
                            if (item is SfTabItem tabItem)
                            {
                                if (Font != null && Font.IsSelected)
                                {
                                    if (this.pdfViewer?.AnnotationMode is AnnotationMode.FreeText)
                                    {
                                        if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
                                        {
                                            // Changes the alpha of the default text color for new
                                            // free-text annotations.
                                            this.pdfViewer.AnnotationSettings.FreeText.Color = this.pdfViewer.AnnotationSettings.FreeText.Color.WithAlpha(opacityValue);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Despite its name, this handles the Border tab: it applies the border slider's value as
        /// the alpha of BorderColor.
        /// </summary>
        private void OnOpacityCommand(object parameter)
        {
            if (parameter is float opacityValue)
            {
                if (this.pdfViewer?.SelectedAnnotation != null)
                {
                    if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
                    {
                        if (this.sfTabView != null)
                        {
                            foreach (var item in this.sfTabView.Items)
                            {
                                if (item is SfTabItem tabItem)
                                {
                                    if (Stroke != null && Stroke.IsSelected)
                                    {
                                        if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                        {
                                            // Keeps the border RGB, replaces the alpha, and
                                            // mirrors the value into SelectedBorderColorOpacity.
                                            freeTextAnnotation.BorderColor = freeTextAnnotation.BorderColor.WithAlpha(opacityValue);
                                            this.SelectedBorderColorOpacity = opacityValue;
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
                        foreach (var item in this.sfTabView.Items)
                        {
                            if (item is SfTabItem tabItem)
                            {
                                if (Stroke != null && Stroke.IsSelected)
                                {
                                    if (this.pdfViewer?.AnnotationMode is AnnotationMode.FreeText)
                                    {
                                        // Same alpha change, applied to the FreeText default
                                        // border color.
                                        this.pdfViewer.AnnotationSettings.FreeText.BorderColor = this.pdfViewer.AnnotationSettings.FreeText.BorderColor.WithAlpha(opacityValue);
                                        this.SelectedBorderColorOpacity = opacityValue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies a swatch color, or Colors.Transparent from a "no color" button, to the fill,
        /// text or border color, depending on which tab is selected.
        /// </summary>
        private void OnColorCommand(object parameter)
        {
            if (parameter is Color color)
            {
                // A selected annotation takes fill and border colors as given, and its text color
                // gets SelectedOpacity as alpha. Without a selection, the FreeText defaults are
                // changed and the slider alpha is reapplied.
                if (this.pdfViewer?.SelectedAnnotation != null)
                {
                    if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
                    {
                        if (this.sfTabView != null)
                        {
                            foreach (var item in this.sfTabView.Items)
                            {
                                if (item is SfTabItem tabItem)
                                {
                                    if (Fill != null && Fill.IsSelected)
                                    {
                                        if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                        {
                                            // Choosing "no color" also sets the fill slider to the
                                            // transparent color's alpha of 0, so the slider shows
                                            // that no fill is drawn.
                                            if (color == Microsoft.Maui.Graphics.Colors.Transparent)
                                            {
                                                freeTextAnnotation.FillColor = color;
                                                SelectedFillColorOpacity = color.Alpha;
                                            }
                                            else
                                            {
                                                // Any other swatch replaces the whole fill, alpha
                                                // included; the slider value is not consulted here.
                                                freeTextAnnotation.FillColor = color;
                                            }
                                        }
                                    }
                                    else if (Font != null && Font.IsSelected)
                                    {
                                        if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                        {
                                            // Text color always takes the text slider's alpha; for
                                            // example, a swatch color with SelectedOpacity at 0.5
                                            // is stored at alpha 0.5.
                                            freeTextAnnotation.Color = color.WithAlpha(this.SelectedOpacity);
                                        }
                                    }
                                    else if (Stroke != null && Stroke.IsSelected)
                                    {
                                        if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                        {
                                            // Same transparent handling as for fill, but it resets
                                            // the border slider.
                                            if (color == Microsoft.Maui.Graphics.Colors.Transparent)
                                            {
                                                freeTextAnnotation.BorderColor = color;
                                                SelectedBorderColorOpacity = color.Alpha;
                                            }
                                            else
                                            {
                                                freeTextAnnotation.BorderColor = color;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
                {
                    // With no annotation selected, this branch runs only while the palette is
                    // visible, and each case also requires FreeText mode.
                    if (this.sfTabView != null)
                    {
                        foreach (var item in this.sfTabView.Items)
                        {
                            if (item is SfTabItem tabItem)
                            {
                                if (Fill != null && Fill.IsSelected)
                                {
                                    if (this.pdfViewer.AnnotationMode is AnnotationMode.FreeText)
                                    {
                                        // IsColorTransparent also sets SelectedFillColorOpacity to
                                        // 0 for a zero-alpha color. Such a color keeps its own
                                        // alpha, and any other color gets the slider's; for
                                        // example, a red swatch with the slider at 0.4 is stored
                                        // as red at alpha 0.4.
                                        this.pdfViewer.AnnotationSettings.FreeText.FillColor = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedFillColorOpacity);
                                    }
                                }
                                else if (Font != null && Font.IsSelected)
                                {
                                    if (this.pdfViewer.AnnotationMode is AnnotationMode.FreeText)
                                    {
                                        // Default text color combines the swatch RGB with the text
                                        // slider's alpha.
                                        this.pdfViewer.AnnotationSettings.FreeText.Color = color.WithAlpha(this.SelectedOpacity);
                                    }
                                }
                                else if (Stroke != null && Stroke.IsSelected)
                                {
                                    if (this.pdfViewer.AnnotationMode is AnnotationMode.FreeText)
                                    {
                                        // Same rule as the fill default, using the border slider
                                        // and SelectedBorderColorOpacity.
                                        this.pdfViewer.AnnotationSettings.FreeText.BorderColor = IsColorTransparent(color) ? color.WithAlpha(color.Alpha) : color.WithAlpha(this.SelectedBorderColorOpacity);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Syncs the selected tab's swatch highlight with the color being edited. That color is the
        /// selected free-text annotation's FillColor, Color or BorderColor, or, with no selection
        /// and in FreeText mode, the matching FreeText default.
        /// </summary>
        private void CurrentSelectedColor()
        {
            if (this.pdfViewer?.SelectedAnnotation != null)
            {
                if ((this.pdfViewer.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
                {
                    if (this.sfTabView != null)
                    {
                        foreach (var item in this.sfTabView.Items)
                        {
                            if (item is SfTabItem tabItem)
                            {
                                // The else-if chain updates at most one grid per pass, the one
                                // whose tab is selected.
                                if (Fill != null && Fill.IsSelected)
                                {
                                    if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                    {
                                        if(this.fillColorGrid != null)
                                         this.ChooseColor(freeTextAnnotation.FillColor, this.fillColorGrid);
                                    }
                                }
                                else if (Font != null && Font.IsSelected)
                                {
                                    if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                    {
                                        if (this.fontColorGrid != null)
                                            this.ChooseColor(freeTextAnnotation.Color, this.fontColorGrid);
                                    }
                                }
                                else if (Stroke != null && Stroke.IsSelected)
                                {
                                    if (this.pdfViewer.SelectedAnnotation is FreeTextAnnotation freeTextAnnotation)
                                    {
                                        if (this.strokeColorGrid != null)
                                            this.ChooseColor(freeTextAnnotation.BorderColor, this.strokeColorGrid);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if ((this.pdfViewer?.FreeTextColorPalette != null) && this.pdfViewer.FreeTextColorPalette.IsVisible)
            {
                // No-selection case, which is reached only while the viewer's palette is visible.
                if (this.sfTabView != null)
                {
                    foreach (var item in this.sfTabView.Items)
                    {
                        if (item is SfTabItem tabItem)
                        {
                            if (Fill != null && Fill.IsSelected)
                            {
                                if (this.pdfViewer.AnnotationMode is AnnotationMode.FreeText)
                                {
                                    if (this.fillColorGrid != null)
                                        this.ChooseColor(this.pdfViewer.AnnotationSettings.FreeText.FillColor, this.fillColorGrid);
                                }
                            }
                            else if (Font != null && Font.IsSelected)
                            {
                                if (this.pdfViewer.AnnotationMode is AnnotationMode.FreeText)
                                {
                                    if (this.fontColorGrid != null)
                                        this.ChooseColor(this.pdfViewer.AnnotationSettings.FreeText.Color, this.fontColorGrid);
                                }
                            }
                            else if (Stroke != null && Stroke.IsSelected)
                            {
                                if (this.pdfViewer.AnnotationMode is AnnotationMode.FreeText)
                                {
                                    if (this.strokeColorGrid != null)
                                        this.ChooseColor(this.pdfViewer.AnnotationSettings.FreeText.BorderColor, this.strokeColorGrid);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the swatch whose background equals the given color: it shrinks that swatch to 24
        /// units and places a 32-unit ellipse ring in the same grid cell.
        /// </summary>
        private void ChooseColor(Color? color, ColorGrid grid)
        {
            // A null color, such as an unset setting, leaves the grid as it is.
            if (color is null || grid is null)
            {
                return;
            }
#pragma warning disable CA1416
            for (int i = 0; i < grid.Children.Count; i++)
            {
                // Only Frame children count as swatches; the highlight ellipse and any other views
                // are skipped.
                if (grid.Children[i] is Microsoft.Maui.Controls.Frame frame)
                {
                    // Equality includes alpha, so a color whose alpha the slider changed matches
                    // only a swatch with that same alpha. With no match nothing changes, and an
                    // earlier highlight stays where it was.
                    if (frame.BackgroundColor.Equals(color))
                    {
                        // Remembered so that hiding the palette or a "no color" click can restore
                        // this swatch's 32-unit size.
                        grid.PreButton = frame;
                        int column = Grid.GetColumn(frame);
                        int row = Grid.GetRow(frame);
                        // The ring is created once per grid and is moved on later matches rather
                        // than rebuilt.
                        if (grid.SelectedColorButtonHighlight == null)
                        {
                            grid.SelectedColorButtonHighlight = new Microsoft.Maui.Controls.Shapes.Ellipse
                            {
                                WidthRequest = 32,
                                HeightRequest = 32,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.Center,
                                Stroke = grid.ColorPaletteSelectedButtonStrokeColor, 
                                StrokeThickness = 2
                            };
                        }

                        frame.HeightRequest = 24;
                        frame.WidthRequest = 24;
                        frame.CornerRadius = 20;
                        frame.HorizontalOptions = LayoutOptions.Center;
                        frame.VerticalOptions = LayoutOptions.Center;
                        // Puts the ring in the swatch's cell so both are centered on the same
                        // spot.
                        Grid.SetColumn(grid.SelectedColorButtonHighlight, column);
                        Grid.SetRow(grid.SelectedColorButtonHighlight, row);

                        // Adding the ring only when it has no parent keeps a single ring in the
                        // grid when an existing one is just moved.
                        if (grid.SelectedColorButtonHighlight.Parent == null)
                        {
                            grid.Add(grid.SelectedColorButtonHighlight);
                        }
                        // Stops at the first matching swatch.
                        return;
                    }
                }
            }
#pragma warning restore CA1416
        }

        /// <summary>
        /// Reports whether a color has zero alpha. As a side effect, it sets the selected tab's
        /// opacity to 0: the fill opacity when Fill is selected, and the border opacity otherwise.
        /// </summary>
        private bool IsColorTransparent(Color color)
        {
            if (Fill != null && Fill.IsSelected)
            {
                if (color.Alpha == 0)
                    SelectedFillColorOpacity = 0;
                // For example, Colors.Transparent has alpha 0 and returns true, while an opaque
                // swatch returns false and leaves the opacity unchanged.
                return color.Alpha == 0;
            }
            else
            {
                if (color.Alpha == 0)
                    SelectedBorderColorOpacity = 0;
                return color.Alpha == 0;
            }
        }

        /// <summary>
        /// Clears the border swatch highlight, then sends Colors.Transparent through ColorCommand.
        /// With the Border tab selected, that makes the border transparent and sets its slider to
        /// 0.
        /// </summary>
        private void StrokeNoColor_Clicked(object? sender, EventArgs e)
        {
            if (this.strokeColorGrid?.PreButton != null)
            {
                // Restores the previously highlighted swatch to its unselected 32-unit size before
                // removing the ring.
                this.strokeColorGrid.PreButton.HeightRequest = 32;
                this.strokeColorGrid.PreButton.WidthRequest = 32;
                this.strokeColorGrid.PreButton.CornerRadius = 20;
                this.strokeColorGrid.Children.Remove(this.strokeColorGrid.SelectedColorButtonHighlight);
                this.strokeColorGrid.SelectedColorButtonHighlight = null;
            }

            if (sender is Button button)
            {
                if (this.BindingContext is FreeTextColorPalette viewModel)
                {
                    // The command runs on this palette, because the constructor makes the palette
                    // its own binding context.
                    viewModel.ColorCommand.Execute(Microsoft.Maui.Graphics.Colors.Transparent);
                }
            }
        }

        /// <summary>
        /// Fill counterpart of StrokeNoColor_Clicked: it clears the fill highlight and sends
        /// Colors.Transparent.
        /// </summary>
        private void FillNoColor_Clicked(object? sender, EventArgs e)
        {
            if (this.fillColorGrid?.PreButton != null)
            {
                this.fillColorGrid.PreButton.HeightRequest = 32;
                this.fillColorGrid.PreButton.WidthRequest = 32;
                this.fillColorGrid.PreButton.CornerRadius = 20;
                this.fillColorGrid.Children.Remove(this.fillColorGrid.SelectedColorButtonHighlight);
                this.fillColorGrid.SelectedColorButtonHighlight = null;
            }

            if (sender is Button button)
            {
                if (this.BindingContext is FreeTextColorPalette viewModel)
                {
                    viewModel.ColorCommand.Execute(Microsoft.Maui.Graphics.Colors.Transparent);
                }
            }
        }

        /// <summary>
        /// Forwards the fill slider's value to FillOpacityCommand, whose handler applies it only
        /// when the Fill tab is selected.
        /// </summary>
        private void FillOpacitySliderChanged(object? sender, EventArgs e)
        {
            float value = 0;
            if (this.fillOpacitySlider != null)
                value = (float)this.fillOpacitySlider.Value;

            if (this.BindingContext is FreeTextColorPalette viewModel)
            {
                viewModel.FillOpacityCommand.Execute(value);
            }
        }

        /// <summary>
        /// Forwards the border slider's value to OpacityCommand, which is the border-opacity
        /// handler.
        /// </summary>
        private void StrokeOpacitySliderChanged(object? sender, EventArgs e)
        {
            float value = 0;
            if (this.strokeOpacitySlider != null)
                value = (float)this.strokeOpacitySlider.Value;

            if (this.BindingContext is FreeTextColorPalette viewModel)
            {
                viewModel.OpacityCommand.Execute(value);
            }
        }

        /// <summary>
        /// Restyles the palette after a tab switch: it highlights the selected tab's header, sizes
        /// the container and reloads that tab's slider value.
        /// </summary>
        private void OnSelectionChanged(object sender, TabSelectionChangedEventArgs e)
        {
            // A selection event that keeps the same index changes nothing.
            if (e.OldIndex != e.NewIndex)
            {
                // Check if the sender is a View and its parent is a Grid
                if (sender is View view && view.Parent is Grid parentGrid)
                {
                    // Fill and Border need 396 units of height for their extra "no color" row.
                    if (Fill != null && Fill.IsSelected && colorPaletteBorder != null && Stroke != null && Font != null)
                    {
                        colorPaletteBorder.HeightRequest = 396;
                        Fill.TextColor = StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor;
                        Stroke.TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor;
                        Font.TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor;
                        SetFillOpacitySliderValues();

                    }
                    else if (Font != null && Font.IsSelected && colorPaletteBorder != null && Fill != null && Stroke != null)
                    {
                        // The Text tab has no "no color" row, so the height goes back to the
                        // initial 352.
                        colorPaletteBorder.HeightRequest = 352;
                        Font.TextColor = StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor;
                        Fill.TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor;
                        Stroke.TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor;
                        SetSliderValues();
                    }

                    else if (Stroke != null && Stroke.IsSelected && colorPaletteBorder != null && Fill != null && Font != null)
                    {
                        // Border uses the same taller height as Fill and loads the border opacity
                        // into its slider.
                        colorPaletteBorder.HeightRequest = 396;
                        Stroke.TextColor = StrokeAndFillColorPaletteSelectedTabViewHeaderTextColor;
                        Fill.TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor;
                        Font.TextColor = StrokeAndFillColorPaletteTabViewHeaderTextColor;
                        SetBorderOpacitySliderValues();
                    }
                    // Get the row of the parent grid
                    int parentGridRow = Microsoft.Maui.Controls.Grid.GetRow(parentGrid);

                    // Set the row of the sender to match the parent grid row
                    Microsoft.Maui.Controls.Grid.SetRow(view, parentGridRow);
                }
            }
        }
    }
}
