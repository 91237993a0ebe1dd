// Stands in for the viewer's missing toolbar infrastructure: CalvaRo's toolbar host (ToolbarGridView, Toolbars,
// RenderToolbarView), the toolbars and pop-ups it holds on phones (top, bottom, annotation editing, slider) and on
// desktops (primary toolbar, annotations toolbar, zoom and page layout lists).
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        /// <summary>
        /// Identifies the <see cref="ShowToolbars"/> bindable property.
        /// </summary>
        public static readonly BindableProperty ShowToolbarsProperty = BindableProperty.Create(nameof(ShowToolbars), typeof(bool), typeof(CalvaRo), true,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                if (((CalvaRo)bindable).ToolbarGridView is Grid toolbarGrid)
                    toolbarGrid.IsVisible = (bool)newValue;
            });

        ToolbarCollection? toolbars;

        PrimaryToolbarViewDesktop? primaryToolbarDesktop;

        /// <summary>
        /// Gets or sets a value indicating whether the built-in toolbars are shown.
        /// </summary>
        public bool ShowToolbars
        {
            get => (bool)GetValue(ShowToolbarsProperty);
            set => SetValue(ShowToolbarsProperty, value);
        }

        /// <summary>
        /// Gets the toolbars of the viewer.
        /// </summary>
        public ToolbarCollection Toolbars => toolbars ??= new();

        /// <summary>
        /// Gets or sets the grid that holds the toolbars: row 0 the top toolbar, row 1 the desktop annotations toolbar,
        /// row 2 the mobile bottom toolbar.
        /// </summary>
        internal Grid? ToolbarGridView { get; set; }

        internal TopToolbarView? TopToolbarMobile { get; set; }

        internal BottomToolbarView? BottomToolbarViewMobile { get; set; }

        internal SliderToolbarView? SliderToolbarViewMobile { get; set; }

        internal ColorToolbarView? ColorToolbarViewMobile { get; set; }

        internal Toolbar? StickyNoteIconsViewMobile { get; set; }

        internal Toolbar? RectangleEditToolbarViewMobile { get; set; }

        internal Toolbar? CircleEditToolbarViewMobile { get; set; }

        internal Toolbar? LineEditToolbarViewMobile { get; set; }

        internal Toolbar? ArrowEditToolbarViewMobile { get; set; }

        internal Toolbar? InkEditToolbarViewMobile { get; set; }

        internal Toolbar? EraserEditToolbarViewMobile { get; set; }

        internal Toolbar? HighlightEditToolbarViewMobile { get; set; }

        internal Toolbar? UnderlineEditToolbarViewMobile { get; set; }

        internal Toolbar? StrikeOutEditToolbarViewMobile { get; set; }

        internal Toolbar? SquigglyEditToolbarViewMobile { get; set; }

        internal Toolbar? PolylineEditToolbarViewMobile { get; set; }

        internal Toolbar? PolygonEditToolbarViewMobile { get; set; }

        internal Toolbar? FreeTextEditToolbarViewMobile { get; set; }

        internal Toolbar? StickyNoteEditToolbarViewMobile { get; set; }

        internal Toolbar? TextMarkupToolbarViewMobile { get; set; }

        internal Toolbar? ShapeAnnotationsToolbarViewMobile { get; set; }

        internal Toolbar? StampEditToolbarViewMobile { get; set; }

        internal View? MoreOptionToolbarLayoutViewMobile { get; set; }

        internal View? PageSettingsLayoutViewMobile { get; set; }

        internal View? ZoomModeViewMobile { get; set; }

        internal View? ScrollableIndicatorStart { get; set; }

        internal View? ScrollableIndicatorEnd { get; set; }

        internal AnnotationsToolbarViewDesktop? AnnotationsToolbarViewDesktop { get; set; }

        internal Grid? SecondaryToolbarGridViewDesktop { get; set; }

        internal View? PageSizeListView { get; set; }

        internal View? ViewModeOptionsDesktop { get; set; }

        internal View? FileOperationListView { get; set; }

        internal SecondaryAnnotationToolbarViewDesktop? RectangleSecondaryAnnotationToolbarViewDesktop { get; set; }

        internal SecondaryAnnotationToolbarViewDesktop? CircleSecondaryAnnotationToolbarViewDesktop { get; set; }

        internal SecondaryAnnotationToolbarViewDesktop? PolygonSecondaryAnnotationToolbarViewDesktop { get; set; }

        internal SecondaryAnnotationToolbarViewDesktop? FreeTextSecondaryAnnotationToolbarViewDesktop { get; set; }

        /// <summary>
        /// Builds the toolbars once the viewer is placed in a page, those of a desktop or those of a phone or tablet as the
        /// device is.
        /// </summary>
        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null && ToolbarGridView == null)
                InitializeToolbars(DeviceInfo.Current.Idiom != DeviceIdiom.Phone && DeviceInfo.Current.Idiom != DeviceIdiom.Tablet);
        }

        /// <summary>
        /// Builds the toolbar grid and its toolbars: the primary toolbar on a desktop, the top and bottom toolbars on a
        /// phone or tablet. Their items are enabled while a document is open.
        /// </summary>
        /// <param name="isDesktop">Whether the desktop toolbars are built.</param>
        internal void InitializeToolbars(bool isDesktop)
        {
            ToolbarGridView = new Grid
            {
                IsVisible = ShowToolbars,
                RowDefinitions =
                {
                    new RowDefinition(new GridLength(ToolbarConstants.TopToolbarDesktopHeight)),
                    new RowDefinition(new GridLength(0)),
                    new RowDefinition(new GridLength(isDesktop ? 0 : 64)),
                },
            };
            if (isDesktop)
            {
                primaryToolbarDesktop = new PrimaryToolbarViewDesktop(this);
                Toolbars.Add(primaryToolbarDesktop);
                ToolbarGridView.Add(primaryToolbarDesktop.ScrollableToolbar, 0, 0);
            }
            else
            {
                TopToolbarMobile = new TopToolbarView(this);
                BottomToolbarViewMobile = new BottomToolbarView(this);
                Toolbars.Add(TopToolbarMobile);
                Toolbars.Add(BottomToolbarViewMobile);
                ToolbarGridView.Add(TopToolbarMobile.ScrollableToolbar, 0, 0);
                ToolbarGridView.Add(BottomToolbarViewMobile.ScrollableToolbar, 0, 2);
            }
            Children.Add(ToolbarGridView);
            EnableToolbarsForDocument();
            PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(PageCount))
                    EnableToolbarsForDocument();
            };
        }

        /// <summary>
        /// Enables the toolbar items while a document is open and disables them while none is.
        /// </summary>
        void EnableToolbarsForDocument()
        {
            if (PageCount > 0)
            {
                BottomToolbarViewMobile?.EnableBottomToolbarIcons();
                primaryToolbarDesktop?.EnablePrimaryToolbarIcons();
            }
            else
            {
                BottomToolbarViewMobile?.DisableBottomToolbarIcons();
                primaryToolbarDesktop?.DisablePrimaryToolbarIcons();
            }
        }

        /// <summary>
        /// Shows or hides a toolbar. A shown toolbar takes its row of the toolbar grid: the search toolbar lies over the
        /// top toolbar, any other one takes the place of the bottom toolbar and of the annotation toolbars there.
        /// </summary>
        /// <param name="toolbar">The toolbar.</param>
        /// <param name="isVisible">Whether it is shown.</param>
        internal void RenderToolbarView(Toolbar? toolbar, bool isVisible)
        {
            if (toolbar == null || ToolbarGridView == null)
                return;
            if (isVisible)
            {
                var row = toolbar is SearchToolbar ? 0 : 2;
                if (row == 2)
                {
                    foreach (var other in ToolbarGridView.Children.OfType<SfToolbar>().Where(t => t != toolbar.ScrollableToolbar && Grid.GetRow(t) == row))
                        other.IsVisible = false;
                }
                if (!ToolbarGridView.Children.Contains(toolbar.ScrollableToolbar))
                {
                    toolbar.ScrollableToolbar.ZIndex = row == 0 ? 1 : 0;
                    ToolbarGridView.Add(toolbar.ScrollableToolbar, 0, row);
                }
            }
            toolbar.ChangeVisibility(isVisible);
        }

        /// <summary>
        /// Shows <paramref name="overlay"/> in the toolbar grid, over the toolbars.
        /// </summary>
        /// <param name="overlay">The pop-up view.</param>
        internal void AddOverlayToToolbarGrid(View overlay)
        {
            if (ToolbarGridView == null || ToolbarGridView.Children.Contains(overlay))
                return;
            overlay.ZIndex = 2;
            Grid.SetRowSpan(overlay, 3);
            ToolbarGridView.Children.Add(overlay);
        }

        /// <summary>
        /// Closes the desktop pop-ups: the zoom list, the page layout list, the file list and the search dialog.
        /// </summary>
        internal void CloseOverlayToolbar()
        {
            foreach (var overlay in new View?[] { PageSizeListView, ViewModeOptionsDesktop, FileOperationListView, SearchDialog })
            {
                if (overlay != null)
                    overlay.IsVisible = false;
            }
        }

        /// <summary>
        /// Creates the desktop zoom list: one button a zoom percentage, which sets the zoom factor.
        /// </summary>
        internal void CreatePageSizeListView()
        {
            var list = new VerticalStackLayout { IsVisible = false, WidthRequest = 175, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start, BackgroundColor = ToolbarDesktopBackgroundColor };
            foreach (var percentage in new[] { 50, 75, 100, 125, 150, 200, 400 })
            {
                var button = new Button { Text = percentage + "%", BackgroundColor = Colors.Transparent, TextColor = ToolbarDesktopTextColor };
                button.Clicked += (sender, e) =>
                {
                    ZoomFactor = percentage / 100d;
                    list.IsVisible = false;
                };
                list.Children.Add(button);
            }
            PageSizeListView = list;
            AddOverlayToToolbarGrid(list);
        }

        /// <summary>
        /// Creates the desktop page layout list: the continuous and page-by-page layouts; choosing one closes the list.
        /// </summary>
        internal void CreateViewModeListViewDesktop()
        {
            var pageLayoutModeToolbar = new PageLayoutModeToolbar(this);
            Toolbars.Add(pageLayoutModeToolbar);
            var list = new PageSettingsLayoutView
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Content = pageLayoutModeToolbar.ScrollableToolbar,
            };
            pageLayoutModeToolbar.ScrollableToolbar.Tapped += (sender, e) => list.IsVisible = false;
            ViewModeOptionsDesktop = list;
            AddOverlayToToolbarGrid(list);
        }
    }
}
