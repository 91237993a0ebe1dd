// Stand-in for the PDF viewer's missing document engine (Syncfusion.Maui.PdfViewer's internal document, viewport and text
// info managers). The document is opened with PdfPig (with its password, if it has one): page count, page sizes, the
// words of each page, links and combo box fields; pages are not drawn.
using UglyToad.PdfPig;
using UglyToad.PdfPig.AcroForms.Fields;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Exceptions;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Opens a document and keeps what the viewer needs of it: the size, the text and the words of each page.
    /// </summary>
    internal class DocumentManager
    {
        readonly List<Size> pageSizes = [];
        readonly List<string> pageTexts = [];
        readonly List<(string Text, RectF Bounds)[]> pageWords = [];
        byte[]? protectedDocument;

        /// <summary>Raised when the password of a protected document is accepted.</summary>
        internal event EventHandler? PasswordVerified;

        /// <summary>Gets the number of pages of the open document; 0 when none is open.</summary>
        internal int PageCount => pageSizes.Count;

        /// <summary>Gets the web links of the pages: page number, bounds in points from the page's top left, and address.</summary>
        internal List<(int PageNumber, Rect Bounds, string Uri)> Links { get; } = [];

        /// <summary>Gets the document's combo box fields.</summary>
        internal List<ComboBoxFormField> ComboBoxFields { get; } = [];

        /// <summary>
        /// Opens a document: reads the size, the words and the links of every page, and the combo box fields.
        /// </summary>
        /// <param name="stream">The PDF; it is read from its current position and left open.</param>
        /// <exception cref="PdfDocumentEncryptedException">The document needs a password; <see cref="VerifyPassword"/> opens it.</exception>
        internal void Load(Stream stream)
        {
            Unload();
            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            var pdf = copy.ToArray();
            try
            {
                Open(pdf, new());
            }
            catch (PdfDocumentEncryptedException)
            {
                protectedDocument = pdf;
                throw;
            }
        }

        /// <summary>
        /// Opens the document that waits for its password, and raises <see cref="PasswordVerified"/> when the password is right.
        /// </summary>
        /// <param name="password">The password typed.</param>
        /// <returns>false when the password is wrong.</returns>
        internal bool VerifyPassword(string? password)
        {
            try
            {
                Open(protectedDocument!, new() { Password = password });
            }
            catch (PdfDocumentEncryptedException)
            {
                return false;
            }
            protectedDocument = null;
            PasswordVerified?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Forgets the open document.
        /// </summary>
        internal void Unload()
        {
            pageSizes.Clear();
            pageTexts.Clear();
            pageWords.Clear();
            Links.Clear();
            ComboBoxFields.Clear();
            protectedDocument = null;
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
        /// Gets the words of a page with their bounds, in points from the page's top left.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        internal (string Text, RectF Bounds)[] GetPageWords(int pageNumber) => pageWords[pageNumber - 1];

        /// <summary>
        /// Gets the word of a page's text (<see cref="GetPageText"/>) that holds the character at <paramref name="index"/>.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        /// <param name="index">The character's index in the page's text.</param>
        internal (string Text, RectF Bounds) GetWordAt(int pageNumber, int index)
        {
            var words = pageWords[pageNumber - 1];
            var word = 0;
            for (var start = words[0].Text.Length + 1; start <= index; start += words[word].Text.Length + 1)
                word++;
            return words[word];
        }

        /// <summary>
        /// Gets the offset of a page's top edge in the continuous layout, at zoom factor 1.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        internal double GetPageOffset(int pageNumber) => pageSizes.Take(pageNumber - 1).Sum(size => size.Height);

        /// <summary>
        /// Gets the size of all pages one below the other, at zoom factor 1.
        /// </summary>
        internal Size GetDocumentSize() => new(pageSizes.Count == 0 ? 0 : pageSizes.Max(size => size.Width), pageSizes.Sum(size => size.Height));

        /// <summary>
        /// Reads the size, the words and the links of every page, and the combo box fields.
        /// </summary>
        /// <param name="pdf">The PDF file's bytes.</param>
        /// <param name="options">How PdfPig opens it: with the password, if one is needed.</param>
        void Open(byte[] pdf, ParsingOptions options)
        {
            using var document = PdfDocument.Open(pdf, options);
            foreach (var page in document.GetPages())
            {
                pageSizes.Add(new Size(page.Width, page.Height));
                pageWords.Add([.. page.GetWords().Select(word => (word.Text, (RectF)ToTopLeft(word.BoundingBox, page.Height)))]);
                pageTexts.Add(string.Join(" ", pageWords[^1].Select(word => word.Text)));
                Links.AddRange(page.GetHyperlinks().Where(link => link.Uri != null).Select(link => (page.Number, ToTopLeft(link.Bounds, page.Height), link.Uri)));
            }
            if (document.TryGetForm(out var form))
                ComboBoxFields.AddRange(form.Fields.OfType<AcroComboBoxField>().Where(field => field is { PageNumber: not null, Bounds: not null }).Select(field => new ComboBoxFormField
                {
                    Name = field.Information.PartialName,
                    PageNumber = field.PageNumber!.Value,
                    Bounds = ToTopLeft(field.Bounds!.Value, pageSizes[field.PageNumber.Value - 1].Height),
                    Items = [.. field.Options.Select(option => option.Name)],
                    SelectedItem = field.SelectedOptions.FirstOrDefault(),
                }));
        }

        /// <summary>
        /// Turns a PDF rectangle (from the page's bottom left) into one from the page's top left.
        /// </summary>
        static Rect ToTopLeft(PdfRectangle rectangle, double pageHeight) => new(rectangle.Left, pageHeight - rectangle.Top, rectangle.Width, rectangle.Height);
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

        /// <summary>Gets the page of the selected text; 0 when nothing is selected.</summary>
        internal int SelectedPageNumber { get; private set; }

        /// <summary>Gets the bounds of the selected text on its page, in points from the page's top left.</summary>
        internal RectF SelectedBounds { get; private set; }

        /// <summary>
        /// Selects words of a page.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        /// <param name="words">The words, in their order on the page.</param>
        internal void Select(int pageNumber, IReadOnlyList<(string Text, RectF Bounds)> words)
        {
            SelectedText = string.Join(" ", words.Select(word => word.Text));
            SelectedPageNumber = pageNumber;
            SelectedBounds = words.Skip(1).Aggregate(words[0].Bounds, (bounds, word) => bounds.Union(word.Bounds));
        }

        /// <summary>
        /// Forgets the selection.
        /// </summary>
        internal void ClearSelectionInfo()
        {
            SelectedText = string.Empty;
            SelectedPageNumber = 0;
        }
    }
}
