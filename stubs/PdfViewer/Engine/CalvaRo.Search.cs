// Stand-in for the PDF viewer's missing text search members (Syncfusion.Maui.PdfViewer's viewer): the pages' text, read
// by PdfPig, is searched page by page.
namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        /// <summary>Raised after each page a text search went through, with the same result instance for the whole search.</summary>
        public event EventHandler<TextSearchProgressEventArgs>? TextSearchProgress;

        /// <summary>Gets or sets whether text can be selected.</summary>
        public bool EnableTextSelection { get; set; } = true;

        /// <summary>Gets or sets the desktop search dialog; null until first opened.</summary>
        internal SearchDialog? SearchDialog { get; set; }

        /// <summary>Gets or sets the mobile search toolbar.</summary>
        internal SearchToolbar? SearchToolbarViewMobile { get; set; }

        /// <summary>Gets or sets the mobile search toolbar's "match case" menu; null until first opened.</summary>
        internal MoreOptionToolbarLayout? MatchCaseToolbarLayoutMobile { get; set; }

        /// <summary>
        /// Searches the document for a text. <see cref="TextSearchProgress"/> is raised after each page; the first match
        /// becomes current and its page is shown.
        /// </summary>
        /// <param name="text">The text to find.</param>
        /// <param name="searchOptions">Whether letters must match in case.</param>
        /// <param name="cancellationToken">Stops the search between pages.</param>
        /// <returns>The matches; null when the text is empty or no document is loaded.</returns>
        public async Task<TextSearchResult?> SearchTextAsync(string text, TextSearchOptions searchOptions = TextSearchOptions.None, CancellationToken? cancellationToken = null)
        {
            if (string.IsNullOrEmpty(text) || m_textSearchManager == null || PageCount == 0)
                return null;
            var result = m_textSearchManager.Search(text, searchOptions, cancellationToken ?? CancellationToken.None, GoToPage, InvokeMatchingTextChanged,
                (searchResult, pagesSearched) => TextSearchProgress?.Invoke(this, new(searchResult, pagesSearched)));
            InvokeMatchingTextChanged();
            return result;
        }

        /// <summary>
        /// Has the pages of the current layout highlight the search's matches again.
        /// </summary>
        void InvokeMatchingTextChanged()
        {
            if (m_viewportManager?.IsSinglePageView == true)
                SinglePageViewContainer?.InvokeMatchingTextChanged();
            else
                DocumentView?.InvokeMatchingTextChanged();
        }

        /// <summary>
        /// Makes the desktop search dialog, hidden, over the pages; it searches this viewer and says when nothing was found.
        /// </summary>
        internal void CreateSearchDialog()
        {
            var searchDialog = SearchDialog = new() { SearchHelper = this, IsVisible = false, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Start };
            searchDialog.NoMatchesFound += (sender, e) => searchDialog.NotifyNoMatchesFound();
            Children.Add(searchDialog);
        }
    }
}
