// Stand-in for the PDF viewer's missing document engine (Syncfusion.Maui.PdfViewer's internal document, viewport and text
// info managers). The document is opened with PdfPig: page count, page sizes and page text; pages are not drawn.
using UglyToad.PdfPig;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Opens a document and keeps what the viewer needs of it: the size and the text of each page.
    /// </summary>
    internal class DocumentManager
    {
        readonly List<Size> pageSizes = [];
        readonly List<string> pageTexts = [];

        /// <summary>Raised when the password of a protected document is accepted.</summary>
        internal event EventHandler? PasswordVerified;

        /// <summary>Gets the number of pages of the open document; 0 when none is open.</summary>
        internal int PageCount => pageSizes.Count;

        /// <summary>
        /// Opens a document: reads the size and the words of every page.
        /// </summary>
        /// <param name="stream">The PDF; it is read from its current position and left open.</param>
        internal void Load(Stream stream)
        {
            Unload();
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            using var document = PdfDocument.Open(copy.ToArray());
            foreach (var page in document.GetPages())
            {
                pageSizes.Add(new Size(page.Width, page.Height));
                pageTexts.Add(string.Join(" ", page.GetWords().Select(word => word.Text)));
            }
        }

        /// <summary>
        /// Forgets the open document.
        /// </summary>
        internal void Unload()
        {
            pageSizes.Clear();
            pageTexts.Clear();
        }

        /// <summary>
        /// Gets the size of a page.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        /// <returns>The page's width and height in points; an empty size when there is no such page.</returns>
        internal Size GetPageSize(int pageNumber) => pageNumber >= 1 && pageNumber <= PageCount ? pageSizes[pageNumber - 1] : Size.Zero;

        /// <summary>
        /// Gets the text of a page, its words separated by single spaces.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        internal string GetPageText(int pageNumber) => pageTexts[pageNumber - 1];

        /// <summary>
        /// Gets the offset of a page's top edge in the continuous layout, at zoom factor 1.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        internal double GetPageOffset(int pageNumber) => pageSizes.Take(pageNumber - 1).Sum(size => size.Height);

        /// <summary>
        /// Gets the size of all pages one below the other, at zoom factor 1.
        /// </summary>
        internal Size GetDocumentSize() => new(pageSizes.Count == 0 ? 0 : pageSizes.Max(size => size.Width), pageSizes.Sum(size => size.Height));
    }

    /// <summary>
    /// The part of the document that is in view: zoom factor, scroll position and current page.
    /// </summary>
    internal class ViewportManager
    {
        readonly DocumentManager documentManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewportManager"/> class.
        /// </summary>
        /// <param name="documentManager">The open document.</param>
        internal ViewportManager(DocumentManager documentManager) => this.documentManager = documentManager;

        /// <summary>Gets or sets whether one page is shown at a time.</summary>
        internal bool IsSinglePageView { get; set; }

        /// <summary>Gets the zoom factor.</summary>
        internal double ZoomFactor { get; private set; } = 1;

        /// <summary>Gets or sets the page in view, from 1.</summary>
        internal int CurrentPageNumber { get; set; }

        /// <summary>Gets the horizontal scroll offset.</summary>
        internal double ScrollX { get; private set; }

        /// <summary>Gets the vertical scroll offset.</summary>
        internal double ScrollY { get; private set; }

        /// <summary>Gets the width of the viewport.</summary>
        internal double ViewportWidth { get; private set; }

        /// <summary>Gets the height of the viewport.</summary>
        internal double ViewportHeight { get; private set; }

        /// <summary>
        /// Sets the zoom factor.
        /// </summary>
        /// <param name="zoomFactor">The new zoom factor.</param>
        internal void UpdateZoomData(double zoomFactor) => ZoomFactor = zoomFactor;

        /// <summary>
        /// Sets the scroll position and viewport of the continuous layout; the page at the top of the viewport becomes current.
        /// </summary>
        internal void UpdateScrollData(double scrollX, double scrollY, double viewportWidth, double viewportHeight)
        {
            ScrollX = scrollX;
            ScrollY = scrollY;
            ViewportWidth = viewportWidth;
            ViewportHeight = viewportHeight;
            if (!IsSinglePageView && documentManager.PageCount > 0)
            {
                var page = 1;
                while (page < documentManager.PageCount && documentManager.GetPageOffset(page + 1) * ZoomFactor <= scrollY)
                    page++;
                CurrentPageNumber = page;
            }
        }

        /// <summary>
        /// Sets the scroll position inside the single page in view.
        /// </summary>
        internal void SetScrollDataForSinglePageView(double scrollX, double scrollY)
        {
            ScrollX = scrollX;
            ScrollY = scrollY;
        }
    }

    /// <summary>
    /// The text selected on the pages.
    /// </summary>
    internal class TextInfoManager
    {
        /// <summary>Gets the selected text; empty when nothing is selected.</summary>
        internal string SelectedText { get; private set; } = string.Empty;

        /// <summary>
        /// Forgets the selection.
        /// </summary>
        internal void ClearSelectionInfo() => SelectedText = string.Empty;
    }
}
