// Stands in for the viewer's missing toolbar infrastructure: the secondary toolbars and overlays its toolbars open
// (the mobile top toolbar, the annotation tool and editing toolbars, the colour palette, the desktop annotations toolbar).
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A toolbar of named icon items whose taps choose an annotation tool, open the palettes and the slider that set
    /// the colour, opacity, thickness and text size of the selected annotation or else of the tool, or delete the selected
    /// annotation.
    /// </summary>
    internal class AnnotationToolbarView : Toolbar
    {
        static readonly Dictionary<string, string> icons = new()
        {
            ["Back"] = ToolbarMaterialFontName.BackIcon,
            ["Color"] = "\ue748",
            ["Thickness"] = "\ue749",
            ["Opacity"] = "\ue74a",
            ["TextSize"] = "\ue74b",
            ["Delete"] = "\ue70f",
        };

        /// <summary>
        /// The viewer the toolbar belongs to.
        /// </summary>
        protected readonly CalvaRo pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationToolbarView"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        /// <param name="name">The toolbar's name.</param>
        /// <param name="itemNames">The items: Back, an <see cref="AnnotationMode"/> name, Color, Thickness, Opacity, TextSize or Delete.</param>
        internal AnnotationToolbarView(CalvaRo pdfViewer, string name, params string[] itemNames)
        {
            this.pdfViewer = pdfViewer;
            Name = name;
            Items = new(this, pdfViewer);
            ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
            foreach (var itemName in itemNames)
            {
                var view = new ToolbarButtonIcon(icons.GetValueOrDefault(itemName, ToolbarMaterialFontName.Annotation)) { Margin = new Thickness(12) };
                ScrollableToolbar.TrailingItems.Add(new SfToolbarItem { View = view, Name = itemName });
                Items.AddExistingItem(new ToolbarItem(view, itemName));
            }
            ScrollableToolbar.Tapped += (sender, e) =>
            {
                if (e.NewToolbarItem?.Name is string itemName)
                    OnItemTapped(itemName);
            };
        }

        /// <summary>
        /// Handles a tap on the item <paramref name="name"/>.
        /// </summary>
        /// <param name="name">The item's name.</param>
        protected virtual void OnItemTapped(string name)
        {
            if (name == "Back")
            {
                HideOverlays();
                pdfViewer.DeselectAnnotation(pdfViewer.SelectedAnnotation);
                pdfViewer.AnnotationMode = AnnotationMode.None;
                pdfViewer.RenderToolbarView(pdfViewer.BottomToolbarViewMobile, true);
            }
            else if (name == "Delete")
            {
                HideOverlays();
                if (pdfViewer.SelectedAnnotation != null)
                    pdfViewer.RemoveAnnotation(pdfViewer.SelectedAnnotation);
            }
            else if (Enum.TryParse(name, out AnnotationMode mode))
            {
                CreateEditToolbar(pdfViewer, mode);
                pdfViewer.AnnotationMode = mode;
            }
            else if (name == "Color")
                ShowColorPalette();
            else if (name == "Thickness")
                ShowSlider(slider => slider.IsThicknessToolbarVisible = true);
            else if (name == "TextSize")
                ShowSlider(slider => slider.IsTextSizeToolbarVisible = true);
            else if (name == "Opacity")
            {
                if (EditedMode is AnnotationMode.Ink or AnnotationMode.Line or AnnotationMode.Arrow or AnnotationMode.Polyline)
                    ShowSlider(slider => slider.IsStrokeOpacityToolbarVisible = true);
                else
                    ShowSlider(slider => slider.IsFillOpacityToolbarVisible = true);
            }
        }

        /// <summary>Gets the kind of annotation the toolbar edits: the selected annotation's, or else the tool's.</summary>
        AnnotationMode EditedMode => pdfViewer.SelectedAnnotation is { } selected ? Enum.Parse<AnnotationMode>(selected.Kind) : pdfViewer.AnnotationMode;

        /// <summary>
        /// Creates, once, the editing toolbar of a tool, which the viewer shows when the tool is chosen or an annotation of
        /// its kind is selected.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        /// <param name="mode">The tool.</param>
        /// <returns>The toolbar; null for a tool that has none.</returns>
        internal static Toolbar? CreateEditToolbar(CalvaRo pdfViewer, AnnotationMode mode)
        {
            string[] shapeItems = ["Back", "Color", "Thickness", "Delete"];
            string[] lineItems = ["Back", "Color", "Thickness", "Opacity", "Delete"];
            string[] markupItems = ["Back", "Opacity", "Delete"];
            Toolbar Create(Toolbar? toolbar, Func<Toolbar> create)
            {
                if (toolbar != null)
                    return toolbar;
                toolbar = create();
                pdfViewer.Toolbars.Add(toolbar);
                return toolbar;
            }
            Toolbar Edit(string[] items) => new AnnotationToolbarView(pdfViewer, mode + "EditToolbar", items);

            return mode switch
            {
                AnnotationMode.Square => pdfViewer.RectangleEditToolbarViewMobile = Create(pdfViewer.RectangleEditToolbarViewMobile, () => Edit(shapeItems)),
                AnnotationMode.Circle => pdfViewer.CircleEditToolbarViewMobile = Create(pdfViewer.CircleEditToolbarViewMobile, () => Edit(shapeItems)),
                AnnotationMode.Polygon => pdfViewer.PolygonEditToolbarViewMobile = Create(pdfViewer.PolygonEditToolbarViewMobile, () => Edit(shapeItems)),
                AnnotationMode.Line => pdfViewer.LineEditToolbarViewMobile = Create(pdfViewer.LineEditToolbarViewMobile, () => Edit(lineItems)),
                AnnotationMode.Arrow => pdfViewer.ArrowEditToolbarViewMobile = Create(pdfViewer.ArrowEditToolbarViewMobile, () => Edit(lineItems)),
                AnnotationMode.Polyline => pdfViewer.PolylineEditToolbarViewMobile = Create(pdfViewer.PolylineEditToolbarViewMobile, () => Edit(lineItems)),
                AnnotationMode.Highlight => pdfViewer.HighlightEditToolbarViewMobile = Create(pdfViewer.HighlightEditToolbarViewMobile, () => Edit(markupItems)),
                AnnotationMode.Underline => pdfViewer.UnderlineEditToolbarViewMobile = Create(pdfViewer.UnderlineEditToolbarViewMobile, () => Edit(markupItems)),
                AnnotationMode.StrikeOut => pdfViewer.StrikeOutEditToolbarViewMobile = Create(pdfViewer.StrikeOutEditToolbarViewMobile, () => Edit(markupItems)),
                AnnotationMode.Squiggly => pdfViewer.SquigglyEditToolbarViewMobile = Create(pdfViewer.SquigglyEditToolbarViewMobile, () => Edit(markupItems)),
                AnnotationMode.FreeText => pdfViewer.FreeTextEditToolbarViewMobile = Create(pdfViewer.FreeTextEditToolbarViewMobile, () => new FreeTextSecondaryAnnotationToolbarView(pdfViewer)),
                AnnotationMode.Ink => pdfViewer.InkEditToolbarViewMobile = Create(pdfViewer.InkEditToolbarViewMobile, () => new InkSecondaryAnnotationToolbarView(pdfViewer)),
                AnnotationMode.StickyNote => pdfViewer.StickyNoteEditToolbarViewMobile = Create(pdfViewer.StickyNoteEditToolbarViewMobile, () => new StickyNoteSecondaryAnnotationToolbarView(pdfViewer)),
                AnnotationMode.Stamp or AnnotationMode.Signature => pdfViewer.StampEditToolbarViewMobile = Create(pdfViewer.StampEditToolbarViewMobile, () => new StampSecondaryAnnotationToolbarView(pdfViewer)),
                _ => null,
            };
        }

        /// <summary>
        /// Shows or hides the palette of the selected annotation or else of the current tool: stroke and fill for rectangles, circles and polygons, text,
        /// border and fill for free text, the plain colour palette for the others.
        /// </summary>
        void ShowColorPalette()
        {
            View palette;
            if (EditedMode is AnnotationMode.Square or AnnotationMode.Circle or AnnotationMode.Polygon)
                palette = pdfViewer.StrokeAndFillColorPalette ??= new StrokeAndFillColorPalette(pdfViewer) { IsVisible = false };
            else if (EditedMode == AnnotationMode.FreeText)
                palette = pdfViewer.FreeTextColorPalette ??= new FreeTextColorPalette(pdfViewer) { IsVisible = false };
            else
                palette = (View)(pdfViewer.ColorPalette ??= new ColorPalette(pdfViewer) { IsVisible = false });
            if (pdfViewer.SliderToolbarViewMobile != null)
                pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
            palette.VerticalOptions = LayoutOptions.End;
            pdfViewer.AddOverlayToToolbarGrid(palette);
            palette.IsVisible = !palette.IsVisible;
        }

        /// <summary>
        /// Shows the slider toolbar for the value that <paramref name="choose"/> turns on, or hides it when it already shows
        /// that value.
        /// </summary>
        /// <param name="choose">Turns on the slider's flag of the value.</param>
        void ShowSlider(Action<SliderToolbarView> choose)
        {
            var slider = pdfViewer.SliderToolbarViewMobile ??= new SliderToolbarView(pdfViewer);
            var toolbar = slider.FixedToolbarView;
            if (!slider.IsAddedInView)
            {
                slider.IsAddedInView = true;
                toolbar.IsVisible = false;
                toolbar.VerticalOptions = LayoutOptions.End;
                pdfViewer.AddOverlayToToolbarGrid(toolbar);
            }
            var shown = (slider.IsThicknessToolbarVisible, slider.IsFillOpacityToolbarVisible, slider.IsStrokeOpacityToolbarVisible, slider.IsTextSizeToolbarVisible);
            slider.IsThicknessToolbarVisible = slider.IsFillOpacityToolbarVisible = slider.IsStrokeOpacityToolbarVisible = slider.IsTextSizeToolbarVisible = false;
            slider.IsFreetextFillColorChanging = slider.IsFreetextStrokeColorChanging = slider.IsFreeTextFontColorPalatteVisible = false;
            choose(slider);
            if (toolbar.IsVisible && shown == (slider.IsThicknessToolbarVisible, slider.IsFillOpacityToolbarVisible, slider.IsStrokeOpacityToolbarVisible, slider.IsTextSizeToolbarVisible))
                toolbar.IsVisible = false;
            else if (toolbar.IsVisible)
                slider.SetSliderValues();
            else
                toolbar.IsVisible = true;
        }

        /// <summary>
        /// Hides the palettes and the slider toolbar.
        /// </summary>
        void HideOverlays()
        {
            foreach (var overlay in new View?[] { pdfViewer.ColorPalette, pdfViewer.StrokeAndFillColorPalette, pdfViewer.FreeTextColorPalette, pdfViewer.SliderToolbarViewMobile?.FixedToolbarView })
            {
                if (overlay != null)
                    overlay.IsVisible = false;
            }
        }
    }

    /// <summary>
    /// The mobile toolbar of the text markup tools.
    /// </summary>
    internal class TextMarkupToolbarView(CalvaRo pdfViewer)
        : AnnotationToolbarView(pdfViewer, "TextMarkupToolbar", "Back", "Highlight", "Underline", "StrikeOut", "Squiggly");

    /// <summary>
    /// The mobile toolbar of the shape tools.
    /// </summary>
    internal class ShapeAnnotationsToolbarView(CalvaRo pdfViewer)
        : AnnotationToolbarView(pdfViewer, "ShapeToolbar", "Back", "Square", "Circle", "Line", "Arrow", "Polygon", "Polyline");

    /// <summary>
    /// The mobile editing toolbar of the free text tool.
    /// </summary>
    internal class FreeTextSecondaryAnnotationToolbarView(CalvaRo pdfViewer)
        : AnnotationToolbarView(pdfViewer, "FreeTextEditToolbar", "Back", "Color", "TextSize", "Thickness", "Delete");

    /// <summary>
    /// The mobile editing toolbar of the ink tool.
    /// </summary>
    internal class InkSecondaryAnnotationToolbarView(CalvaRo pdfViewer)
        : AnnotationToolbarView(pdfViewer, "InkEditToolbar", "Back", "Thickness", "Opacity", "Delete");

    /// <summary>
    /// The mobile editing toolbar of the ink eraser.
    /// </summary>
    internal class EraserSecondaryAnnotationToolbarView(CalvaRo pdfViewer)
        : AnnotationToolbarView(pdfViewer, "EraserEditToolbar", "Back", "Thickness");

    /// <summary>
    /// The mobile editing toolbar of the stamp tool.
    /// </summary>
    internal class StampSecondaryAnnotationToolbarView(CalvaRo pdfViewer)
        : AnnotationToolbarView(pdfViewer, "StampEditToolbar", "Back", "Opacity", "Delete");

    /// <summary>
    /// The mobile editing toolbar of the sticky note tool.
    /// </summary>
    internal class StickyNoteSecondaryAnnotationToolbarView(CalvaRo pdfViewer)
        : AnnotationToolbarView(pdfViewer, "StickyNoteEditToolbar", "Back", "Color", "Opacity", "Delete");

    /// <summary>
    /// The mobile top toolbar: search, the page layout menu and the outline and print menu.
    /// </summary>
    internal class TopToolbarView : Toolbar
    {
        readonly CalvaRo pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="TopToolbarView"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        internal TopToolbarView(CalvaRo pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            Name = "TopToolbar";
            Items = new(this, pdfViewer);
            ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
            foreach (var (name, icon) in new[] { ("Search", ToolbarMaterialFontName.Search), ("PageSettings", ToolbarMaterialFontName.PageSettings), ("MoreOptions", ToolbarMaterialFontName.MoreOption) })
            {
                var view = new ToolbarButtonIcon(icon) { Margin = new Thickness(12) };
                ScrollableToolbar.TrailingItems.Add(new SfToolbarItem { View = view, Name = name });
                Items.AddExistingItem(new ToolbarItem(view, name));
            }
            ScrollableToolbar.Tapped += Toolbar_Tapped;
        }

        void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            var name = e.NewToolbarItem?.Name;
            if (name == "Search")
            {
                if (pdfViewer.SearchToolbarViewMobile == null)
                {
                    var searchToolbar = new SearchToolbar(pdfViewer);
                    pdfViewer.SearchToolbarViewMobile = searchToolbar;
                    pdfViewer.Toolbars.Add(searchToolbar);
                    // The search toolbar takes the top toolbar's place while it shows.
                    searchToolbar.ScrollableToolbar.PropertyChanged += (s, args) =>
                    {
                        if (args.PropertyName == nameof(IsVisible))
                            ScrollableToolbar.IsVisible = !searchToolbar.ScrollableToolbar.IsVisible;
                    };
                }
                pdfViewer.RenderToolbarView(pdfViewer.SearchToolbarViewMobile, true);
                ScrollableToolbar.IsVisible = false;
                pdfViewer.SearchToolbarViewMobile.FocusEntry();
            }
            else if (name == "PageSettings")
            {
                if (pdfViewer.PageSettingsLayoutViewMobile == null)
                {
                    var pageLayoutModeToolbar = new PageLayoutModeToolbar(pdfViewer);
                    pdfViewer.Toolbars.Add(pageLayoutModeToolbar);
                    pdfViewer.PageSettingsLayoutViewMobile = CreateMenu(new PageSettingsLayoutView(), pageLayoutModeToolbar);
                }
                Toggle(pdfViewer.PageSettingsLayoutViewMobile, pdfViewer.MoreOptionToolbarLayoutViewMobile);
            }
            else if (name == "MoreOptions")
            {
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile == null)
                {
                    var moreOptionToolbar = new MoreOptionToolbarView(pdfViewer);
                    pdfViewer.Toolbars.Add(moreOptionToolbar);
                    pdfViewer.MoreOptionToolbarLayoutViewMobile = CreateMenu(new MoreOptionToolbarLayout(), moreOptionToolbar);
                }
                Toggle(pdfViewer.MoreOptionToolbarLayoutViewMobile, pdfViewer.PageSettingsLayoutViewMobile);
            }
        }

        View CreateMenu(Border menu, Toolbar toolbar)
        {
            menu.IsVisible = false;
            menu.HorizontalOptions = LayoutOptions.End;
            menu.VerticalOptions = LayoutOptions.Start;
            menu.Margin = new Thickness(0, ToolbarConstants.MoreOptionToolbarTopMargin, 8, 0);
            menu.Content = toolbar.ScrollableToolbar;
            pdfViewer.AddOverlayToToolbarGrid(menu);
            return menu;
        }

        static void Toggle(View menu, View? otherMenu)
        {
            if (otherMenu != null)
                otherMenu.IsVisible = false;
            menu.IsVisible = !menu.IsVisible;
        }
    }

    /// <summary>
    /// The desktop toolbar of the annotation tools, shown below the primary toolbar.
    /// </summary>
    internal class AnnotationsToolbarViewDesktop : Toolbar
    {
        readonly CalvaRo pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationsToolbarViewDesktop"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        internal AnnotationsToolbarViewDesktop(CalvaRo pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            Name = "AnnotationToolbar";
            Items = new(this, pdfViewer);
            ScrollableToolbar.Background = pdfViewer.ToolbarDesktopBackgroundColor;
            AnnotationMode[] modes = [AnnotationMode.Highlight, AnnotationMode.Underline, AnnotationMode.StrikeOut, AnnotationMode.Squiggly, AnnotationMode.Ink, AnnotationMode.InkEraser,
                AnnotationMode.Square, AnnotationMode.Circle, AnnotationMode.Line, AnnotationMode.Arrow, AnnotationMode.Polygon, AnnotationMode.Polyline, AnnotationMode.FreeText, AnnotationMode.StickyNote, AnnotationMode.Stamp];
            foreach (var mode in modes)
            {
                var view = new ToolbarButtonIcon(ToolbarMaterialFontName.Annotation) { Margin = new Thickness(4, 8) };
                ScrollableToolbar.Items.Add(new SfToolbarItem { View = view, Name = mode.ToString() });
                Items.AddExistingItem(new ToolbarItem(view, mode.ToString()));
            }
            ScrollableToolbar.Tapped += (sender, e) =>
            {
                if (Enum.TryParse(e.NewToolbarItem?.Name, out AnnotationMode mode))
                    this.pdfViewer.AnnotationMode = this.pdfViewer.AnnotationMode == mode ? AnnotationMode.None : mode;
            };
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar has been put into the viewer.
        /// </summary>
        internal bool IsAddedInView { get; set; }
    }

    /// <summary>
    /// A desktop editing toolbar of an annotation tool, whose colour button is lit while the tool's palette is open.
    /// </summary>
    internal class SecondaryAnnotationToolbarViewDesktop : Toolbar
    {
        /// <summary>
        /// Gets or sets the button that opens the palette.
        /// </summary>
        internal View? ColorPickerButton { get; set; }
    }

    /// <summary>
    /// The mobile toolbar that shows the stroke or fill colours.
    /// </summary>
    internal class ColorToolbarView
    {
        /// <summary>
        /// Gets the view of the toolbar.
        /// </summary>
        internal Grid FixedToolbarView { get; } = new();

        /// <summary>
        /// Gets or sets a value indicating whether the fill colours are shown.
        /// </summary>
        internal bool IsFillColorToolbarVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the stroke colours are shown.
        /// </summary>
        internal bool IsStrokeColorToolbarVisible { get; set; }
    }

    /// <summary>
    /// The plain colour palette: a grid of colours that sets the colour of the selected annotation, or else of the current
    /// tool.
    /// </summary>
    internal class ColorPalette : ContentView
    {
        readonly CalvaRo pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorPalette"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        internal ColorPalette(CalvaRo pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            BindingContext = this;
            ColorCommand = new Command<Color>(OnColorCommand);
            Content = new Border { BackgroundColor = Color.FromArgb("#EEE8F4"), Padding = new Thickness(8), Content = new ColorGrid(pdfViewer) };
        }

        /// <summary>
        /// Gets the command that applies a colour.
        /// </summary>
        internal Command ColorCommand { get; }

        void OnColorCommand(Color color)
        {
            if (pdfViewer.SelectedAnnotation is ShapeAnnotation shape)
                shape.Color = color.WithAlpha(shape.Color.Alpha);
            else if (pdfViewer.SelectedAnnotation is StickyNoteAnnotation stickyNote)
                stickyNote.Color = color.WithAlpha(stickyNote.Color.Alpha);
            else if (pdfViewer.SelectedAnnotation == null)
            {
                var settings = pdfViewer.AnnotationSettings;
                switch (pdfViewer.AnnotationMode)
                {
                    case AnnotationMode.Line: settings.Line.Color = color.WithAlpha(settings.Line.Color.Alpha); break;
                    case AnnotationMode.Arrow: settings.Arrow.Color = color.WithAlpha(settings.Arrow.Color.Alpha); break;
                    case AnnotationMode.Polyline: settings.Polyline.Color = color.WithAlpha(settings.Polyline.Color.Alpha); break;
                    case AnnotationMode.StickyNote: settings.StickyNote.Color = color.WithAlpha(settings.StickyNote.Color.Alpha); break;
                }
            }
        }
    }
}
