// Stand-in for the views of the PDF viewer's missing renderer (Syncfusion.Maui.PdfViewer's internal scroll view, document
// view, page views, annotation views, single page container and scroll head). They hold the layout state the viewer sets;
// pages are not drawn: a page view holds its page number, the number of search matches it would highlight and a view for
// each annotation, and hands the finger's touches to the viewer.
using Syncfusion.Maui.Core.Internals;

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
    /// A page: it takes the finger's touches (points at zoom factor 1 are the page's points from its top left) and holds a
    /// view for each of its annotations.
    /// </summary>
    internal class PdfPageView : ContentView, ITouchListener
    {
        const long LongPressMilliseconds = 500;
        readonly CalvaRo pdfViewer;
        readonly Grid annotationLayer = new();
        readonly List<Point> touchPoints = [];
        long pressedAt;
        int pageNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfPageView"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        internal PdfPageView(CalvaRo pdfViewer)
        {
            this.pdfViewer = pdfViewer;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => Tapped?.Invoke(this, e);
            GestureRecognizers.Add(tap);
            Content = annotationLayer;
        }

        /// <summary>Raised when the page is tapped.</summary>
        internal event EventHandler<TappedEventArgs>? Tapped;

        /// <summary>Gets or sets the page number, from 1; the view is named after it ("Page1").</summary>
        internal int PageNumber
        {
            get => pageNumber;
            set
            {
                pageNumber = value;
                AutomationId = "Page" + value;
            }
        }

        /// <summary>Gets or sets the search the page highlights the matches of.</summary>
        internal TextSearchManager? TextSearchManager { get; set; }

        /// <summary>Gets the number of search matches highlighted on the page.</summary>
        internal int MatchCount { get; private set; }

        /// <summary>Gets what the page shows besides its annotations: the search's current match and the selected text, with
        /// where they lie.</summary>
        public string Text
        {
            get
            {
                var text = $"page {PageNumber}, {MatchCount} match(es)";
                if (TextSearchManager?.SearchResults?.CurrentMatch is { } match && match.PageNumber == PageNumber && pdfViewer.m_documentManager is { } document)
                    text += $"; current match in {Describe(document.GetWordAt(PageNumber, match.Index))}";
                if (pdfViewer.m_textInfoManager is { SelectedPageNumber: var page } selection && page == PageNumber)
                    text += $"; selected {Describe((selection.SelectedText, selection.SelectedBounds))}";
                return text;
            }
        }

        /// <summary>
        /// Renders the page's content again: its search matches and its annotations.
        /// </summary>
        internal void InvokeContentRendered()
        {
            MatchCount = TextSearchManager?.SearchResults?.GetMatchCount(PageNumber) ?? 0;
            annotationLayer.Children.Clear();
            foreach (var annotation in pdfViewer.PageAnnotations(PageNumber))
            {
                var number = annotationLayer.Children.OfType<AnnotationView>().Count(view => view.Annotation.Kind == annotation.Kind) + 1;
                annotationLayer.Children.Add(new AnnotationView(pdfViewer, annotation, annotation.Kind + number));
            }
        }

        /// <summary>
        /// Drops the rendered content.
        /// </summary>
        internal void Unload() => MatchCount = 0;

        /// <summary>
        /// Takes a touch: a press and a release at about the same point is a tap, or a long press when held for half a
        /// second or more; a press, moves and a release elsewhere is a stroke.
        /// </summary>
        /// <param name="e">The touch, at a point of this view.</param>
        public void OnTouch(PointerEventArgs e)
        {
            if (e.Action == PointerActions.Pressed)
            {
                touchPoints.Clear();
                pressedAt = Environment.TickCount64;
            }
            touchPoints.Add(new(e.TouchPoint.X / pdfViewer.ZoomFactor, e.TouchPoint.Y / pdfViewer.ZoomFactor));
            if (e.Action != PointerActions.Released)
                return;
            if (touchPoints.Any(point => point.Distance(touchPoints[0]) > CalvaRo.TouchSlop))
                pdfViewer.OnPageStroke(PageNumber, [.. touchPoints]);
            else if (Environment.TickCount64 - pressedAt >= LongPressMilliseconds)
                pdfViewer.OnPageLongPress(PageNumber, touchPoints[0]);
            else
                pdfViewer.OnPageTap(PageNumber, touchPoints[0]);
            touchPoints.Clear();
        }

        /// <summary>
        /// Tells where <paramref name="bounds"/> lie on the page: "X,Y (WIDTH x HEIGHT)", in points from the top left.
        /// </summary>
        internal static string Where(RectF bounds) => $"{bounds.X:0},{bounds.Y:0} ({bounds.Width:0} x {bounds.Height:0})";

        static string Describe((string Text, RectF Bounds) word) => $"\"{word.Text}\" at {Where(word.Bounds)}";
    }

    /// <summary>
    /// An annotation on its page: named after its kind and number on the page ("Square1"), and telling its kind, colour and
    /// text. A tap on it is a tap at its centre.
    /// </summary>
    internal class AnnotationView : ContentView
    {
        readonly CalvaRo pdfViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="AnnotationView"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        /// <param name="annotation">The annotation.</param>
        /// <param name="name">The view's name.</param>
        internal AnnotationView(CalvaRo pdfViewer, Annotation annotation, string name)
        {
            this.pdfViewer = pdfViewer;
            Annotation = annotation;
            AutomationId = name;
            HorizontalOptions = LayoutOptions.Start;
            VerticalOptions = LayoutOptions.Start;
            TranslationX = annotation.Bounds.X;
            TranslationY = annotation.Bounds.Y;
            WidthRequest = annotation.Bounds.Width;
            HeightRequest = annotation.Bounds.Height;
            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => pdfViewer.OnPageTap(annotation.PageNumber, new(annotation.Bounds.Center.X, annotation.Bounds.Center.Y));
            GestureRecognizers.Add(tap);
        }

        /// <summary>Gets the annotation.</summary>
        internal Annotation Annotation { get; }

        /// <summary>Gets what the annotation shows: its kind, colour and text, where it lies, and whether it is selected.</summary>
        public string Text =>
            Annotation.Kind + (Annotation.ShownColor is { } color ? " " + color.ToArgbHex(color.Alpha < 1) : string.Empty)
            + (Annotation.ShownText.Length > 0 ? $" \"{Annotation.ShownText}\"" : string.Empty)
            + " at " + PdfPageView.Where(Annotation.Bounds)
            + (pdfViewer.SelectedAnnotation == Annotation ? ", selected" : string.Empty);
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
                Children.Add(new PdfPageView(pdfViewer) { PageNumber = page, TextSearchManager = textSearchManager });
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
                Pages[i] = new SinglePageScrollView { ViewportWidth = width, ViewportHeight = height, Content = new PdfPageView(pdfViewer) };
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
