// Stand-in for the text search of the PDF viewer's missing engine (Syncfusion.Maui.PdfViewer's TextSearchResult,
// TextSearchProgressEventArgs and its internal text search manager): searches the pages' text read by PdfPig.
namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// The matches of a text search, and the current one.
    /// </summary>
    public class TextSearchResult
    {
        readonly List<(int PageNumber, int Index)> matches = [];
        readonly Action<int> goToPage;
        readonly Action cleared;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSearchResult"/> class.
        /// </summary>
        /// <param name="goToPage">Shows a page; called with the current match's page number.</param>
        /// <param name="cleared">Renders the pages again; called once the matches are forgotten.</param>
        internal TextSearchResult(Action<int> goToPage, Action cleared) => (this.goToPage, this.cleared) = (goToPage, cleared);

        /// <summary>Gets the number of matches found.</summary>
        public int TotalMatchesCount => matches.Count;

        /// <summary>Gets the index of the current match, from 0; -1 when there is none.</summary>
        public int CurrentMatchIndex { get; private set; } = -1;

        /// <summary>Gets the current match: its page and the index of its first character in the page's text; null when there is none.</summary>
        internal (int PageNumber, int Index)? CurrentMatch => CurrentMatchIndex < 0 ? null : matches[CurrentMatchIndex];

        /// <summary>
        /// Makes the next match current (after the last comes the first) and shows its page.
        /// </summary>
        public void GoToNextMatch() => MoveTo(CurrentMatchIndex + 1);

        /// <summary>
        /// Makes the previous match current (before the first comes the last) and shows its page.
        /// </summary>
        public void GoToPreviousMatch() => MoveTo(CurrentMatchIndex - 1);

        /// <summary>
        /// Forgets the matches and takes their highlights off the pages.
        /// </summary>
        public void Clear()
        {
            matches.Clear();
            CurrentMatchIndex = -1;
            cleared();
        }

        /// <summary>
        /// Counts the matches on a page.
        /// </summary>
        /// <param name="pageNumber">The page number, from 1.</param>
        internal int GetMatchCount(int pageNumber) => matches.Count(match => match.PageNumber == pageNumber);

        /// <summary>
        /// Adds a match; the first one found becomes current.
        /// </summary>
        internal void Add(int pageNumber, int index)
        {
            matches.Add((pageNumber, index));
            if (matches.Count == 1)
                MoveTo(0);
        }

        void MoveTo(int index)
        {
            if (matches.Count == 0)
                return;
            CurrentMatchIndex = (index + matches.Count) % matches.Count;
            goToPage(matches[CurrentMatchIndex].PageNumber);
        }
    }

    /// <summary>
    /// Data of the event raised after each page a text search went through.
    /// </summary>
    public class TextSearchProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextSearchProgressEventArgs"/> class.
        /// </summary>
        internal TextSearchProgressEventArgs(TextSearchResult searchResult, int totalPagesSearched)
        {
            SearchResult = searchResult;
            TotalPagesSearched = totalPagesSearched;
        }

        /// <summary>Gets the result so far; the same instance on every page of one search.</summary>
        public TextSearchResult SearchResult { get; }

        /// <summary>Gets the number of pages searched so far.</summary>
        public int TotalPagesSearched { get; }
    }

    /// <summary>
    /// Searches the open document's text and keeps the latest result.
    /// </summary>
    internal class TextSearchManager
    {
        readonly DocumentManager documentManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextSearchManager"/> class.
        /// </summary>
        /// <param name="documentManager">The open document.</param>
        internal TextSearchManager(DocumentManager documentManager) => this.documentManager = documentManager;

        /// <summary>Gets the result of the latest search; null before any.</summary>
        internal TextSearchResult? SearchResults { get; private set; }

        /// <summary>
        /// Searches every page for a text, page by page.
        /// </summary>
        /// <param name="text">The text to find.</param>
        /// <param name="options">Whether letters must match in case.</param>
        /// <param name="cancellationToken">Stops the search between pages.</param>
        /// <param name="goToPage">Shows a page; called with the current match's page number.</param>
        /// <param name="cleared">Renders the pages again; called when the result is cleared.</param>
        /// <param name="pageSearched">Called after each page with the result so far and the number of pages searched.</param>
        /// <returns>The result.</returns>
        internal TextSearchResult Search(string text, TextSearchOptions options, CancellationToken cancellationToken, Action<int> goToPage, Action cleared, Action<TextSearchResult, int> pageSearched)
        {
            SearchResults?.Clear();
            var result = SearchResults = new TextSearchResult(goToPage, cleared);
            var comparison = options.HasFlag(TextSearchOptions.CaseSensitive) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (var page = 1; page <= documentManager.PageCount; page++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var pageText = documentManager.GetPageText(page);
                for (var index = pageText.IndexOf(text, comparison); index >= 0; index = pageText.IndexOf(text, index + text.Length, comparison))
                    result.Add(page, index);
                pageSearched(result, page);
            }
            return result;
        }

        /// <summary>
        /// Forgets the latest search.
        /// </summary>
        internal void Clear()
        {
            SearchResults?.Clear();
            SearchResults = null;
        }
    }
}
