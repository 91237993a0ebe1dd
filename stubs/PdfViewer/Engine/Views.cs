// Stand-in for the views of the PDF viewer's missing renderer (Syncfusion.Maui.PdfViewer's internal scroll view, document
// view, page views, single page container and scroll head). They hold the layout state the viewer sets; pages are not
// drawn: a page view holds its page number and the number of search matches it would highlight.
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The scroll view of the continuous layout.
    /// </summary>
    internal class SfInteractiveScrollViewExt : ContentView
    {
        /// <summary>Identifies the <see cref="ScrollX"/> bindable property.</summary>
        internal static readonly BindableProperty ScrollXProperty = BindableProperty.Create(nameof(ScrollX), typeof(double), typeof(SfInteractiveScrollViewExt), 0d);

        /// <summary>Identifies the <see cref="ScrollY"/> bindable property.</summary>
        internal static readonly BindableProperty ScrollYProperty = BindableProperty.Create(nameof(ScrollY), typeof(double), typeof(SfInteractiveScrollViewExt), 0d);

        /// <summary>Raised when the scroll position changes.</summary>
        internal event EventHandler? ScrollChanged;

        /// <summary>Gets the horizontal scroll offset.</summary>
        internal double ScrollX { get => (double)GetValue(ScrollXProperty); private set => SetValue(ScrollXProperty, value); }

        /// <summary>Gets the vertical scroll offset.</summary>
        internal double ScrollY { get => (double)GetValue(ScrollYProperty); private set => SetValue(ScrollYProperty, value); }

        /// <summary>Gets or sets the smallest zoom factor.</summary>
        internal double MinZoomFactor { get; set; }

        /// <summary>Gets or sets the largest zoom factor.</summary>
        internal double MaxZoomFactor { get; set; }

        /// <summary>Gets or sets whether pinching zooms.</summary>
        internal bool AllowZoom { get; set; } = true;

        /// <summary>Gets the width of the scrolled content.</summary>
        internal double ExtentWidth { get; private set; }

        /// <summary>Gets the height of the scrolled content.</summary>
        internal double ExtentHeight { get; private set; }

        /// <summary>Gets the width of the part in view.</summary>
        internal double ViewportWidth => Width;

        /// <summary>Gets the height of the part in view.</summary>
        internal double ViewportHeight => Height;

        /// <summary>Gets or sets the viewport the scroll position is reported to.</summary>
        internal ViewportManager? ViewportManager { get; set; }

        /// <summary>
        /// Sets the size of the scrolled content.
        /// </summary>
        internal void UpdateContentSize(double width, double height)
        {
            ExtentWidth = width;
            ExtentHeight = height;
        }

        /// <summary>
        /// Scrolls to a position.
        /// </summary>
        internal void ScrollTo(double scrollX, double scrollY)
        {
            ScrollX = scrollX;
            ScrollY = scrollY;
            ScrollChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reports the scroll position to the viewport.
        /// </summary>
        internal void OnScrollChanged(object? sender, EventArgs e) => ViewportManager?.UpdateScrollData(ScrollX, ScrollY, ViewportWidth, ViewportHeight);
    }

    /// <summary>
    /// A page.
    /// </summary>
    internal class PdfPageView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageView"/> class.
        /// </summary>
        internal PdfPageView()
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Tapped?.Invoke(this, e);
            GestureRecognizers.Add(tap);
        }

        /// <summary>Raised when the page is tapped.</summary>
        internal event EventHandler<TappedEventArgs>? Tapped;

        /// <summary>Gets or sets the page number, from 1.</summary>
        internal int PageNumber { get; set; }

        /// <summary>Gets or sets the search the page highlights the matches of.</summary>
        internal TextSearchManager? TextSearchManager { get; set; }

        /// <summary>Gets the number of search matches highlighted on the page.</summary>
        internal int MatchCount { get; private set; }

        /// <summary>
        /// Renders the page's content again: its search matches.
        /// </summary>
        internal void InvokeContentRendered() => MatchCount = TextSearchManager?.SearchResults?.GetMatchCount(PageNumber) ?? 0;

        /// <summary>
        /// Drops the rendered content.
        /// </summary>
        internal void Unload() => MatchCount = 0;
    }

    /// <summary>
    /// The pages one below the other, in the continuous layout.
    /// </summary>
    internal class DocumentView : VerticalStackLayout
    {
        readonly CalvaRo pdfViewer;
        TextInfoManager? textInfoManager;
        TextSearchManager? textSearchManager;
        bool isWired = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentView"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        internal DocumentView(CalvaRo pdfViewer) => this.pdfViewer = pdfViewer;

        /// <summary>
        /// Makes one page view for each page.
        /// </summary>
        /// <param name="pageCount">The number of pages.</param>
        internal void LoadPages(int pageCount)
        {
            Children.Clear();
            for (var page = 1; page <= pageCount; page++)
                Children.Add(new PdfPageView { PageNumber = page, TextSearchManager = textSearchManager });
        }

        /// <summary>
        /// Takes the viewer's text selection.
        /// </summary>
        internal void SetTextInfoManager() => textInfoManager = pdfViewer.m_textInfoManager;

        /// <summary>
        /// Takes the search whose matches the pages highlight.
        /// </summary>
        internal void AssignTextSearchManager(TextSearchManager textSearchManager)
        {
            this.textSearchManager = textSearchManager;
            foreach (var page in Children.OfType<PdfPageView>())
                page.TextSearchManager = textSearchManager;
        }

        /// <summary>
        /// Clears the selected text.
        /// </summary>
        internal void RemoveTextSelection() => textInfoManager?.ClearSelectionInfo();

        /// <summary>
        /// Starts following the selection and the search.
        /// </summary>
        internal void WireSelectionEvents() => isWired = true;

        /// <summary>
        /// Stops following the selection and the search.
        /// </summary>
        internal void UnwireSelectionAndTextSearchEvents() => isWired = false;

        /// <summary>
        /// Has the pages highlight the search's current matches, unless the view stopped following the search.
        /// </summary>
        internal void InvokeMatchingTextChanged()
        {
            if (!isWired)
                return;
            foreach (var page in Children.OfType<PdfPageView>())
                page.InvokeContentRendered();
        }

        /// <summary>
        /// Drops the pages' rendered content.
        /// </summary>
        internal void Unload()
        {
            foreach (var page in Children.OfType<PdfPageView>())
                page.Unload();
        }

        /// <summary>
        /// Sets the size of the view.
        /// </summary>
        internal void SizeTo(double width, double height)
        {
            WidthRequest = width;
            HeightRequest = height;
        }
    }

    /// <summary>
    /// A page in the single page layout, which zooms and pans on its own.
    /// </summary>
    internal class SinglePageScrollView : ContentView
    {
        /// <summary>Gets or sets whether pinching zooms.</summary>
        internal bool AllowZoom { get; set; } = true;

        /// <summary>Gets or sets whether dragging pans.</summary>
        internal bool AllowPan { get; set; } = true;

        /// <summary>Gets or sets the width of the part in view.</summary>
        internal double ViewportWidth { get; set; }

        /// <summary>Gets or sets the height of the part in view.</summary>
        internal double ViewportHeight { get; set; }

        /// <summary>Gets the page shown.</summary>
        internal PdfPageView? PresentedContent => Content as PdfPageView;
    }

    /// <summary>
    /// The single page layout: the page in view and its neighbours, ready to be swiped to.
    /// </summary>
    internal class SinglePageViewContainer : Grid
    {
        ViewportManager? viewportManager;
        DocumentManager? documentManager;
        TextInfoManager? textInfoManager;
        TextSearchManager? textSearchManager;
        bool isWired;

        /// <summary>
        /// Initializes a new instance of the <see cref="SinglePageViewContainer"/> class.
        /// </summary>
        /// <param name="width">The width of the viewport.</param>
        /// <param name="height">The height of the viewport.</param>
        /// <param name="minZoomFactor">The smallest zoom factor.</param>
        /// <param name="maxZoomFactor">The largest zoom factor.</param>
        /// <param name="pdfViewer">The viewer.</param>
        internal SinglePageViewContainer(double width, double height, double minZoomFactor, double maxZoomFactor, CalvaRo pdfViewer)
        {
            MinZoomFactor = minZoomFactor;
            MaxZoomFactor = maxZoomFactor;
            for (var i = 0; i < Pages.Length; i++)
            {
                Pages[i] = new SinglePageScrollView { ViewportWidth = width, ViewportHeight = height, Content = new PdfPageView() };
                Children.Add(Pages[i]);
            }
        }

        /// <summary>Gets the previous, current and next page.</summary>
        internal SinglePageScrollView?[] Pages { get; } = new SinglePageScrollView?[3];

        /// <summary>Gets the smallest zoom factor.</summary>
        internal double MinZoomFactor { get; }

        /// <summary>Gets the largest zoom factor.</summary>
        internal double MaxZoomFactor { get; }

        /// <summary>Takes the viewport.</summary>
        internal void AssignViewportManager(ViewportManager? viewportManager) => this.viewportManager = viewportManager;

        /// <summary>Takes the open document.</summary>
        internal void AssignDocumentManager(DocumentManager? documentManager) => this.documentManager = documentManager;

        /// <summary>Takes the text selection.</summary>
        internal void AssignTextInfoManager(TextInfoManager? textInfoManager) => this.textInfoManager = textInfoManager;

        /// <summary>
        /// Takes the search whose matches the pages highlight.
        /// </summary>
        internal void AssignTextSearchManager(TextSearchManager? textSearchManager)
        {
            this.textSearchManager = textSearchManager;
            foreach (var page in Pages)
                if (page?.PresentedContent is PdfPageView pageView)
                    pageView.TextSearchManager = textSearchManager;
        }

        /// <summary>
        /// Makes the viewport show one page at a time.
        /// </summary>
        internal void Activate()
        {
            if (viewportManager != null)
                viewportManager.IsSinglePageView = true;
        }

        /// <summary>
        /// Shows a page, with its neighbours ready.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        internal void Intialize(int pageNumber)
        {
            var pageCount = documentManager?.PageCount ?? 0;
            for (var i = 0; i < Pages.Length; i++)
            {
                if (Pages[i]?.PresentedContent is not PdfPageView pageView)
                    continue;
                pageView.PageNumber = pageNumber - 1 + i;
                pageView.InvokeContentRendered();
                Pages[i]!.IsVisible = i == 1 && pageView.PageNumber >= 1 && pageView.PageNumber <= pageCount;
            }
        }

        /// <summary>
        /// Starts following the selection and the search.
        /// </summary>
        internal void WireSelectionEvents() => isWired = true;

        /// <summary>
        /// Stops following the selection and the search.
        /// </summary>
        internal void UnwireSelectionAndTextSearchEvents()
        {
            isWired = false;
            textInfoManager?.ClearSelectionInfo();
        }

        /// <summary>
        /// Has the pages highlight the search's current matches, unless the view stopped following the search.
        /// </summary>
        internal void InvokeMatchingTextChanged()
        {
            if (!isWired)
                return;
            foreach (var page in Pages)
                page?.PresentedContent?.InvokeContentRendered();
        }
    }

    /// <summary>
    /// The handle at the edge that shows the page number and the page count, such as "2 / 5", while scrolling.
    /// </summary>
    internal class ScrollHeadView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollHeadView"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer whose page number is shown.</param>
        internal ScrollHeadView(CalvaRo pdfViewer)
        {
            var label = new Label();
            void ShowPageNumber() => label.Text = pdfViewer.PageCount > 0 ? $"{pdfViewer.PageNumber} / {pdfViewer.PageCount}" : string.Empty;
            ShowPageNumber();
            pdfViewer.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName is nameof(CalvaRo.PageNumber) or nameof(CalvaRo.PageCount))
                    ShowPageNumber();
            };
            Content = label;
            VerticalOptions = LayoutOptions.Start;
        }

        /// <summary>
        /// Shows or hides the scroll head.
        /// </summary>
        internal void CanShow(bool show) => IsVisible = show;

        /// <summary>
        /// Moves the scroll head to the right edge, where the single page layout has it.
        /// </summary>
        internal void ChangeScrollHeadX() => HorizontalOptions = LayoutOptions.End;
    }

    /// <summary>
    /// The ink eraser's pointer.
    /// </summary>
    internal class InkEraserView : ContentView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InkEraserView"/> class.
        /// </summary>
        /// <param name="thickness">The eraser's diameter.</param>
        internal InkEraserView(float thickness)
        {
            WidthRequest = thickness;
            HeightRequest = thickness;
        }
    }
}
