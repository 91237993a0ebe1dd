// Stand-in for the PDF viewer's missing engine (members of Syncfusion.Maui.PdfViewer's viewer that no file of
// 003_mauitoolkitknownissues holds): document loading, page navigation, zoom and page layout. The document is opened
// with PdfPig (page count, page sizes, page text); pages are not drawn.
using System.Windows.Input;
using UglyToad.PdfPig.Exceptions;

namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        /// <summary>Identifies the <see cref="DocumentSource"/> bindable property.</summary>
        public static readonly BindableProperty DocumentSourceProperty = BindableProperty.Create(nameof(DocumentSource), typeof(object), typeof(CalvaRo), null,
            propertyChanged: (bindable, oldValue, newValue) => ((CalvaRo)bindable).LoadDocument(newValue));

        static readonly BindablePropertyKey PageCountPropertyKey = BindableProperty.CreateReadOnly(nameof(PageCount), typeof(int), typeof(CalvaRo), 0);

        /// <summary>Identifies the <see cref="PageCount"/> bindable property.</summary>
        public static readonly BindableProperty PageCountProperty = PageCountPropertyKey.BindableProperty;

        static readonly BindablePropertyKey PageNumberPropertyKey = BindableProperty.CreateReadOnly(nameof(PageNumber), typeof(int), typeof(CalvaRo), 0);

        /// <summary>Identifies the <see cref="PageNumber"/> bindable property.</summary>
        public static readonly BindableProperty PageNumberProperty = PageNumberPropertyKey.BindableProperty;

        /// <summary>Identifies the <see cref="ZoomFactor"/> bindable property.</summary>
        public static readonly BindableProperty ZoomFactorProperty = BindableProperty.Create(nameof(ZoomFactor), typeof(double), typeof(CalvaRo), 1d,
            coerceValue: (bindable, value) => Math.Max(((CalvaRo)bindable).MinZoomFactor, Math.Min(((CalvaRo)bindable).MaxZoomFactor, (double)value)),
            propertyChanged: (bindable, oldValue, newValue) => ((CalvaRo)bindable).OnZoomFactorChanged((double)newValue));

        /// <summary>Identifies the <see cref="MinZoomFactor"/> bindable property.</summary>
        public static readonly BindableProperty MinZoomFactorProperty = BindableProperty.Create(nameof(MinZoomFactor), typeof(double), typeof(CalvaRo), 0.25d,
            propertyChanged: (bindable, oldValue, newValue) => ((CalvaRo)bindable).OnZoomLimitsChanged());

        /// <summary>Identifies the <see cref="MaxZoomFactor"/> bindable property.</summary>
        public static readonly BindableProperty MaxZoomFactorProperty = BindableProperty.Create(nameof(MaxZoomFactor), typeof(double), typeof(CalvaRo), 4d,
            propertyChanged: (bindable, oldValue, newValue) => ((CalvaRo)bindable).OnZoomLimitsChanged());

        /// <summary>Identifies the <see cref="ZoomMode"/> bindable property.</summary>
        public static readonly BindableProperty ZoomModeProperty = BindableProperty.Create(nameof(ZoomMode), typeof(ZoomMode), typeof(CalvaRo), ZoomMode.Default,
            propertyChanged: (bindable, oldValue, newValue) => ((CalvaRo)bindable).OnZoomModeChanged((ZoomMode)newValue));

        /// <summary>Identifies the <see cref="PageLayoutMode"/> bindable property.</summary>
        public static readonly BindableProperty PageLayoutModeProperty = BindableProperty.Create(nameof(PageLayoutMode), typeof(PageLayoutMode), typeof(CalvaRo), PageLayoutMode.Continuous,
            propertyChanged: (bindable, oldValue, newValue) => ((CalvaRo)bindable).OnPageLayoutModeChanged((PageLayoutMode)newValue));

        /// <summary>Identifies the <see cref="ShowScrollHead"/> bindable property.</summary>
        public static readonly BindableProperty ShowScrollHeadProperty = BindableProperty.Create(nameof(ShowScrollHead), typeof(bool), typeof(CalvaRo), true);

        /// <summary>Identifies the <see cref="IsOutlineViewVisible"/> bindable property.</summary>
        public static readonly BindableProperty IsOutlineViewVisibleProperty = BindableProperty.Create(nameof(IsOutlineViewVisible), typeof(bool), typeof(CalvaRo), false);

        /// <summary>Identifies the VerticalOffset bindable property: the vertical scroll offset of the continuous layout.</summary>
        public static readonly BindableProperty VerticalOffsetProperty = BindableProperty.Create("VerticalOffset", typeof(double), typeof(CalvaRo), 0d);

        /// <summary>Identifies the HorizontalOffset bindable property: the horizontal scroll offset of the continuous layout.</summary>
        public static readonly BindableProperty HorizontalOffsetProperty = BindableProperty.Create("HorizontalOffset", typeof(double), typeof(CalvaRo), 0d);

        internal DocumentManager? m_documentManager;
        internal ViewportManager? m_viewportManager;
        internal TextInfoManager? m_textInfoManager;
        internal TextSearchManager? m_textSearchManager;
        bool m_isControlLoaded;
        PageLayoutMode? m_pageLayoutModeRequest;
        Command? goToFirstPageCommand, goToPreviousPageCommand, goToNextPageCommand, goToLastPageCommand, undoCommand, redoCommand;

        /// <summary>Gets or sets the document shown: a <see cref="Stream"/> of a PDF file.</summary>
        public object? DocumentSource { get => GetValue(DocumentSourceProperty); set => SetValue(DocumentSourceProperty, value); }

        /// <summary>Gets the number of pages of the document; 0 when none is loaded.</summary>
        public int PageCount => (int)GetValue(PageCountProperty);

        /// <summary>Gets the number of the page in view, from 1; 0 when no document is loaded.</summary>
        public int PageNumber => (int)GetValue(PageNumberProperty);

        /// <summary>Gets or sets the zoom factor, kept between <see cref="MinZoomFactor"/> and <see cref="MaxZoomFactor"/>.</summary>
        public double ZoomFactor { get => (double)GetValue(ZoomFactorProperty); set => SetValue(ZoomFactorProperty, value); }

        /// <summary>Gets or sets the smallest zoom factor.</summary>
        public double MinZoomFactor { get => (double)GetValue(MinZoomFactorProperty); set => SetValue(MinZoomFactorProperty, value); }

        /// <summary>Gets or sets the largest zoom factor.</summary>
        public double MaxZoomFactor { get => (double)GetValue(MaxZoomFactorProperty); set => SetValue(MaxZoomFactorProperty, value); }

        /// <summary>Gets or sets how the zoom factor follows the page and the viewport.</summary>
        public ZoomMode ZoomMode { get => (ZoomMode)GetValue(ZoomModeProperty); set => SetValue(ZoomModeProperty, value); }

        /// <summary>Gets or sets how the pages are laid out.</summary>
        public PageLayoutMode PageLayoutMode { get => (PageLayoutMode)GetValue(PageLayoutModeProperty); set => SetValue(PageLayoutModeProperty, value); }

        /// <summary>Gets or sets whether the scroll head shows the page number while scrolling.</summary>
        public bool ShowScrollHead { get => (bool)GetValue(ShowScrollHeadProperty); set => SetValue(ShowScrollHeadProperty, value); }

        /// <summary>Gets or sets whether the document's outline (bookmarks) is shown.</summary>
        public bool IsOutlineViewVisible { get => (bool)GetValue(IsOutlineViewVisibleProperty); set => SetValue(IsOutlineViewVisibleProperty, value); }

        /// <summary>Gets the command that shows the first page.</summary>
        public ICommand GoToFirstPageCommand => goToFirstPageCommand ??= new(() => GoToPage(1), () => PageNumber > 1);

        /// <summary>Gets the command that shows the previous page.</summary>
        public ICommand GoToPreviousPageCommand => goToPreviousPageCommand ??= new(() => GoToPage(PageNumber - 1), () => PageNumber > 1);

        /// <summary>Gets the command that shows the next page.</summary>
        public ICommand GoToNextPageCommand => goToNextPageCommand ??= new(() => GoToPage(PageNumber + 1), () => PageNumber < PageCount);

        /// <summary>Gets the command that shows the last page.</summary>
        public ICommand GoToLastPageCommand => goToLastPageCommand ??= new(() => GoToPage(PageCount), () => PageNumber < PageCount);

        /// <summary>Gets the command that undoes the last annotation change.</summary>
        public ICommand UndoCommand => undoCommand ??= new(Undo, () => undoStack.Count > 0 || HasSelectedChanges());

        /// <summary>Gets the command that redoes the last undone annotation change.</summary>
        public ICommand RedoCommand => redoCommand ??= new(Redo, () => redoStack.Count > 0);

        /// <summary>Gets or sets whether the zoom factor is being set by <see cref="AdjustZoomForZoomMode"/>.</summary>
        internal bool IsZoomModeChanging { get; set; }

        /// <summary>Gets the continuous layout's pages.</summary>
        internal DocumentView? DocumentView { get; private set; }

        /// <summary>Gets or sets the single page layout; null until it is first used.</summary>
        internal SinglePageViewContainer? SinglePageViewContainer { get; set; }

        /// <summary>Gets the continuous layout's scroll view.</summary>
        internal SfInteractiveScrollViewExt? ScrollView { get; private set; }

        /// <summary>Gets the grid that holds the layout in use and its scroll head.</summary>
        internal Grid? ScrollViewGridMobile { get; private set; }

        /// <summary>Gets the continuous layout's scroll head.</summary>
        internal ScrollHeadView? ScrollHeadView { get; private set; }

        /// <summary>Gets or sets the single page layout's scroll head.</summary>
        internal ScrollHeadView? SinglePageScrollHeadView { get; set; }

        /// <summary>
        /// Shows a page.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1; a number outside the document is ignored.</param>
        public void GoToPage(int pageNumber)
        {
            if (m_documentManager == null || m_viewportManager == null || pageNumber < 1 || pageNumber > PageCount)
                return;
            m_viewportManager.CurrentPageNumber = pageNumber;
            if (m_viewportManager.IsSinglePageView)
                SinglePageViewContainer?.Intialize(pageNumber);
            else
                ScrollView?.ScrollTo(ScrollView.ScrollX, m_documentManager.GetPageOffset(pageNumber) * ZoomFactor);
            SetValue(PageNumberPropertyKey, pageNumber);
            RefreshPageCommandCanExecutes();
        }

        /// <summary>
        /// Closes the document; calling it again, or with no document, does nothing more.
        /// </summary>
        public void UnloadDocument()
        {
            DeselectAnnotation(SelectedAnnotation);
            SignatureHelper.CurrentSignatureItem = null;
            loader?.Annotations.Clear();
            undoStack.Clear();
            redoStack.Clear();
            m_textSearchManager?.Clear();
            m_textInfoManager?.ClearSelectionInfo();
            m_documentManager?.Unload();
            DocumentView?.LoadPages(0);
            SinglePageViewContainer?.Intialize(0);
            SetValue(PageCountPropertyKey, 0);
            SetValue(PageNumberPropertyKey, 0);
            if (m_viewportManager != null)
                m_viewportManager.CurrentPageNumber = 0;
            RefreshPageCommandCanExecutes();
        }

        /// <summary>
        /// Prints the document: this machine has no printer dialog, so it says what would be printed on standard output.
        /// </summary>
        internal void PrintDocument()
        {
            if (PageCount > 0)
                Console.WriteLine($"print: {(DocumentSource as FileStream)?.Name ?? "document"}, {PageCount} page(s)");
        }

        /// <summary>
        /// Opens the document given as <see cref="DocumentSource"/> and shows its first page; a protected one asks for its password first.
        /// </summary>
        void LoadDocument(object? source)
        {
            UnloadDocument();
            if (source is not Stream stream)
                return;
            InitializeEngine();
            try
            {
                m_documentManager!.Load(stream);
            }
            catch (PdfDocumentEncryptedException)
            {
                if (passwordDialog == null)
                    CreatePasswordDialog();
                ShowDialog(passwordDialog);
                return;
            }
            catch (Exception exception) when (exception is not OutOfMemoryException)
            {
                m_documentManager.Unload();
                ShowMessageDialog(CalvaRoResources.GetLocalizedString("Error") ?? "Error", exception.Message);
                return;
            }
            ShowDocument();
        }

        /// <summary>
        /// Shows the first page of the document just opened.
        /// </summary>
        void ShowDocument()
        {
            DocumentView!.LoadPages(m_documentManager!.PageCount);
            DocumentView.AssignTextSearchManager(m_textSearchManager!);
            SetTextInfoManager();
            SetValue(PageCountPropertyKey, m_documentManager.PageCount);
            UnLoadAndReloadScrollView();
            m_isControlLoaded = true;
            if (m_pageLayoutModeRequest is PageLayoutMode request)
            {
                m_pageLayoutModeRequest = null;
                OnPageLayoutModeChanged(request);
            }
            else if (PageLayoutMode == PageLayoutMode.Single)
                OnPageLayoutModeChanged(PageLayoutMode.Single);
            GoToPage(1);
        }

        /// <summary>
        /// Makes the managers and the continuous layout, once.
        /// </summary>
        void InitializeEngine()
        {
            if (m_documentManager != null)
                return;
            m_documentManager = new();
            m_viewportManager = new(m_documentManager);
            m_textInfoManager = new();
            m_textSearchManager = new(m_documentManager);
            DocumentView = new(this);
            ScrollView = CreateScrollView();
            ScrollView.Content = DocumentView;
            ScrollView.ViewportManager = m_viewportManager;
            ScrollView.ScrollChanged += ScrollView.OnScrollChanged;
            ScrollHeadView = CreateScrollHeadView();
            ScrollHeadView.CanShow(ShowScrollHead);
            ScrollViewGridMobile = new();
            ScrollViewGridMobile.Children.Add(ScrollView);
            ScrollViewGridMobile.Children.Add(ScrollHeadView);
            Children.Insert(0, ScrollViewGridMobile);
        }

        /// <summary>
        /// Makes a scroll head that shows this viewer's page number.
        /// </summary>
        ScrollHeadView CreateScrollHeadView() => new(this);

        /// <summary>
        /// Sets the scroll view's extent to the document's size at the current zoom factor.
        /// </summary>
        void UpdateExtentDimensions()
        {
            var size = m_documentManager?.GetDocumentSize() ?? Size.Zero;
            ScrollView?.UpdateContentSize(size.Width * ZoomFactor, size.Height * ZoomFactor);
        }

        /// <summary>
        /// Gets the size of a page at zoom factor 1.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        Size GetCurrentPageBounds(int pageNumber) => m_documentManager?.GetPageSize(pageNumber) ?? Size.Zero;

        /// <summary>
        /// Gets the single page layout's view of a page, if it holds one.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        SinglePageScrollView? GetCurrentSinglePageView(int pageNumber) =>
            SinglePageViewContainer?.Pages.FirstOrDefault(page => page?.PresentedContent?.PageNumber == pageNumber);

        /// <summary>
        /// Lets or stops dragging pan the single page layout's pages (the ink eraser drags instead).
        /// </summary>
        void DisableOrEnableSinglePagePanMode(bool enable)
        {
            foreach (var page in SinglePageViewContainer?.Pages ?? [])
                if (page != null)
                    page.AllowPan = enable;
        }

        /// <summary>
        /// A tap on a page of the single page layout deselects the selected annotation.
        /// </summary>
        void OnScrollViewTapped(object? sender, TappedEventArgs e)
        {
            if (SelectedAnnotation != null)
                DeselectAnnotation(SelectedAnnotation);
        }

        void OnZoomFactorChanged(double zoomFactor)
        {
            m_viewportManager?.UpdateZoomData(zoomFactor);
            UpdateExtentDimensions();
            PositionStickyNoteOnZoom();
        }

        void OnZoomLimitsChanged()
        {
            if (ScrollView != null)
            {
                ScrollView.MinZoomFactor = MinZoomFactor;
                ScrollView.MaxZoomFactor = MaxZoomFactor;
            }
            ZoomFactor = ZoomFactor;
        }
    }
}
