/*
 * Provides the search bar shown above a CalvaRo instance: a back icon and a text entry on the
 * leading side, and a busy indicator, clear button, separator, previous/next arrows and a
 * more-options button on the trailing side. Submitting the entry calls SearchText, which either
 * starts a new SearchTextAsync run or, for the same text, steps to the next match. Progress events
 * from that run store the TextSearchResult, hide the busy indicator and reveal the arrows. The
 * previous/next taps and the toast counter then work on that stored result. Property setters
 * re-sync which trailing buttons are visible through OnPropertyChanged.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    
    internal class SearchToolbar : Toolbar, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Owning CalvaRo instance that supplies colours, runs the search, shows toasts and hosts
        /// the match-case menu.
        /// </summary>
        CalvaRo? pdfViewer;

        /// <summary>
        /// View that was last touched, remembered so its pressed highlight can be cleared when the
        /// next touch event arrives.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// Created inside AddItems when the "SearchEntry" leading item is built, so it stays null
        /// until the constructor has run that step.
        /// </summary>
        private CustomizedEntry? searchEntry;

        /// <summary>
        /// Text of the last search actually started; SearchText compares against it to choose
        /// between a new search and stepping to the next match.
        /// </summary>
        private string currentSearchText = "";

        private bool isMatchCase = false;

        private bool _isMoreOptionsVisible = false;

        /// <summary>
        /// Created hidden in AddItems; shown while a search runs and hidden once matches arrive or
        /// the search ends.
        /// </summary>
        private ActivityIndicator? searchBusyIndicator;

        /// <summary>
        /// Result object captured from the first progress event of a search; navigation and toast
        /// counters read from it.
        /// </summary>
        private TextSearchResult? searchResult;

        private bool isTextEntered = false;

        #endregion

        #region Properties

        /// <summary>
        /// Setting this raises PropertyChanged even when the value does not change, which also
        /// re-runs the button visibility sync in OnPropertyChanged.
        /// </summary>
        public bool IsMoreOptionsVisible
        {
            get
            {
                return _isMoreOptionsVisible; 
            }
            set
            { 
                _isMoreOptionsVisible = value; 
                OnPropertyChanged("IsMoreOptionsVisible");
            }
        }

        /// <summary>
        /// Tracks whether the entry holds any text; each set re-syncs the clear button, the
        /// separator and the arrows through OnPropertyChanged.
        /// </summary>
        public bool IsTextEntered 
        {
            get
            {
                return isTextEntered; 
            }
            set 
            { 
                isTextEntered = value;
                OnPropertyChanged("IsTextEntered");
            }
        }

        /// <summary>
        /// A real change clears currentSearchText so the same entry text counts as new, and
        /// SearchText then restarts the search with the new case option.
        /// </summary>
        public bool IsMatchCase
        {
            get
            {
                return isMatchCase;
            }
            set
            {
                if(isMatchCase != value)
                {
                    isMatchCase = value;
                    currentSearchText = "";
                    if (searchEntry != null)
                        SearchText(searchEntry.Text);
                }
                OnPropertyChanged("IsMatchCase");
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Raises this class's own PropertyChanged, then applies the visibility rules for the
        /// trailing buttons. With text entered, only the clear button and separator are shown,
        /// because the arrows wait for search results. Without text, the arrows are hidden as well.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            if (IsTextEntered)
            {
                if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "ClearSearch")?.View is View clearSearchView)
                    clearSearchView.IsVisible = true;
                if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "ClearSeparator")?.View is View clearSeparatorView)
                    clearSeparatorView.IsVisible = true;
            }
            else if (!IsTextEntered)
            {
                if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "ClearSearch")?.View is View clearSearchView)
                    clearSearchView.IsVisible = false;
                if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "ClearSeparator")?.View is View clearSeparatorView)
                    clearSeparatorView.IsVisible = false;
                if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "PreviousSearch")?.View is View previousSearchView)
                    previousSearchView.IsVisible = false;
                if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "NextSearch")?.View is View nextSearchView)
                    nextSearchView.IsVisible = false;
            }
            // A match-case change closes the more-options state; the nested set calls back into
            // this method with a different name, so it does not loop.
            if (name.Equals("IsMatchCase") && IsMoreOptionsVisible)
                IsMoreOptionsVisible = false;
        }

        /// <summary>
        /// Declared with new, so this event hides any PropertyChanged event on the base Toolbar;
        /// handlers on the base event do not get these notifications.
        /// </summary>
        public new event PropertyChangedEventHandler? PropertyChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds both item lists, then wires the toolbar events. Items is assigned after the
        /// leading items are added and before the trailing ones, so the trailing AddItems call
        /// registers into this new collection.
        /// </summary>
        public SearchToolbar(CalvaRo pdfviewer)
        {
            pdfViewer = pdfviewer;
            Name = "SearchToolbar";
            // Fresh collections are needed before AddItems, which adds through null-conditional
            // calls and would add nothing to null lists.
            ScrollableToolbar.TrailingItems = new ObservableCollection<SfToolbarItem>();
            ScrollableToolbar.LeadingItems = new ObservableCollection<SfToolbarItem>();
            Dictionary<string, (string, Color?)> toolbarIconLeadingItems = new Dictionary<string, (string, Color?)>
            {
                    { "SearchBackIcon" , (ToolbarMaterialFontName.BackIcon, null) },
                    { "SearchEntry" , ("SearchEntry", null) },
            };

            AddItems(toolbarIconLeadingItems, true);

            Dictionary<string, (string, Color?)> toolbarIconsTrailingitems = new Dictionary<string, (string, Color?)>
            {
                { "SearchBusyIndicator", ("SearchBusyIndicator", null) },
                { "ClearSearch" , (ToolbarMaterialFontName.Close, null) },
                    { "ClearSeparator" , ("Separator", null) },
                    { "PreviousSearch", (ToolbarMaterialFontName.LeftArrow, null) },
                    { "NextSearch", (ToolbarMaterialFontName.RightArrow, null) },
                    { "MoreOption", (ToolbarMaterialFontName.MoreOption, null) }
            };

            Items = new ToolbarItemCollection(this, pdfviewer);

            AddItems(toolbarIconsTrailingitems, false);
         
            this.ScrollableToolbar.Background = pdfViewer.MobileToolbarBackgroundColor;
            ScrollableToolbar.Tapped += Toolbar_Tapped;
            ScrollableToolbar.Touch += Toolbar_Touch;
            ScrollableToolbar.LongPressed += Toolbar_LongPressed;
            ScrollableToolbar.PropertyChanged += Toolbar_PropertyChanged;
        }

        /// <summary>
        /// When the toolbar becomes visible again, clear, separator and arrow buttons start hidden
        /// whatever the previous search left showing.
        /// </summary>
        private void Toolbar_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsVisible":
                    if(ScrollableToolbar.IsVisible && searchEntry != null)
                    {
                        if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "ClearSearch")?.View is View clearSearchView)
                            clearSearchView.IsVisible = false;
                        if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "ClearSeparator")?.View is View clearSeparatorView)
                            clearSeparatorView.IsVisible = false;
                        if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "PreviousSearch")?.View is View previousSearchView)
                            previousSearchView.IsVisible = false;
                        if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "NextSearch")?.View is View nextSearchView)
                            nextSearchView.IsVisible = false;
                    }
                    break;
            }
        }

        internal void FocusEntry()
        {
            searchEntry?.Focus();
        }

        internal void UnfocusEntry()
        {
            searchEntry?.Unfocus();
        }
        #endregion

        #region Event Handling

        private void Toolbar_LongPressed(object? sender, ToolbarLongPressEventArgs e)
        {
           
        }

        /// <summary>
        /// Each touch first clears the previously touched view. The new view is highlighted only on
        /// a Pressed action; any other action, such as a release, leaves it transparent.
        /// </summary>
        private void Toolbar_Touch(object? sender, ToolbarTouchEventArgs? e)
        {
            if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
            iconView = e?.ToolbarItem?.View;
            if (iconView != null && e != null && e.PointerAction == PointerActions.Pressed)
            {
                // pdfViewer is assigned in the constructor, so it is non-null whenever these
                // handlers run.
                iconView.BackgroundColor = pdfViewer!.MobileToolbarIconIsPressedColor;
            }
            else if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Dispatches on the tapped item's Name. The checks are separate ifs rather than else-ifs,
        /// but each name matches only one branch.
        /// </summary>
        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            var toolbarItemName = e.NewToolbarItem?.Name;
            if (toolbarItemName == null || pdfViewer == null || e.NewToolbarItem == null)
            {
                // Handle the case where necessary objects are null
                return;
            }
            if(e.NewToolbarItem.View != null)
            {
                e.NewToolbarItem.View.SetAccessibility(toolbarItemName, "");
            }
            // The back icon leaves search mode: it drops the annotation selection, clears results
            // and the entry, hides the keyboard, closes open menus and hides this toolbar.
            if (toolbarItemName.Equals("SearchBackIcon") && searchEntry != null)
            {
                pdfViewer.DeselectAnnotation(pdfViewer.SelectedAnnotation);
                pdfViewer.AnnotationMode = AnnotationMode.None;
                searchResult?.Clear();
                searchEntry.Text = string.Empty;
                // Clearing currentSearchText means the same text typed again later starts a fresh
                // search instead of stepping through old matches.
                currentSearchText = "";
                searchEntry.HideKeyboard();
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if (pdfViewer.MatchCaseToolbarLayoutMobile != null)
                    
                    pdfViewer.MatchCaseToolbarLayoutMobile.IsVisible = false;
                if (pdfViewer.SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    pdfViewer.SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                }
                if(ScrollableToolbar.IsVisible)
                {
                    ScrollableToolbar.IsVisible = false;
                }
                
            }
            // Clearing the entry resets IsTextEntered, which hides the clear button, the separator
            // and the arrows, then refocuses the entry for new input.
            if(toolbarItemName.Equals("ClearSearch") && searchEntry?.Text != null)
            {
                currentSearchText = string.Empty;
                searchEntry.Text = string.Empty;
                IsTextEntered = false;
                searchEntry.Focus();
            }

            if (toolbarItemName.Equals("PreviousSearch"))
            {
                GoToPreviousMatch();
            }

            if (toolbarItemName.Equals("NextSearch"))
            {
                GoToNextMatch();
            }
            // The first tap builds the match-case menu and adds it to the toolbar grid. Later taps
            // only toggle the visibility of the same menu instance.
            if (toolbarItemName.Equals("MoreOption"))
            {
                if (pdfViewer.MatchCaseToolbarLayoutMobile == null)
                {
                    pdfViewer.MatchCaseToolbarLayoutMobile = new MoreOptionToolbarLayout();
                    pdfViewer.MatchCaseToolbarLayoutMobile.Content = new MatchCaseToolbar(pdfViewer);
                    pdfViewer.MatchCaseToolbarLayoutMobile.HeightRequest = ToolbarConstants.MatchCaseMenuHeight;
                    pdfViewer.MatchCaseToolbarLayoutMobile.WidthRequest = ToolbarConstants.MatchCaseMenuWidth;
                    pdfViewer.MatchCaseToolbarLayoutMobile.VerticalOptions = LayoutOptions.Start;
                    // Left margin is the item's centre minus the menu width, so the menu's right
                    // edge sits under the button's centre; for example, X 300, Width 40 and a menu
                    // width of 200 give a left margin of 120.
                    if (e != null && e.NewToolbarItem != null && e.NewToolbarItem.View != null) pdfViewer.MatchCaseToolbarLayoutMobile.Margin =
                          new Thickness(e.NewToolbarItem.View.X + e.NewToolbarItem.View.Width / 2 -
                           ToolbarConstants.MatchCaseMenuWidth, ToolbarConstants.MoreOptionToolbarTopMargin, 0, 0);
                    (pdfViewer.ToolbarGridView as Grid)?.Children.Add(pdfViewer.MatchCaseToolbarLayoutMobile);
                }
                else
                {
                    pdfViewer.MatchCaseToolbarLayoutMobile.IsVisible = !pdfViewer.MatchCaseToolbarLayoutMobile.IsVisible;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds one view per dictionary entry by its descriptor string: "Separator",
        /// "SearchEntry" and "SearchBusyIndicator" get special views, and any other string is
        /// treated as an icon glyph for ToolbarButtonIcon. Each view is added to the leading or
        /// trailing list and also registered in Items.
        /// </summary>
        internal void AddItems(Dictionary<string, (string, Color?)> toolbarIconsItems, bool isLeadingItems)
        {
            foreach (var item in toolbarIconsItems)
            {
                
                View toolbarItemView;
                if (item.Value.Item1.Equals("Separator"))
                {
                    toolbarItemView = new SeparatorView(true);
                    toolbarItemView.Background = this.pdfViewer.MobileSeparatorColor;
                    toolbarItemView.Margin = new Thickness(0, 20.5, 0, 20.5);
                }
                else if (item.Value.Item1.Equals("SearchEntry"))
                {
                    // Stores the entry in the field so the handlers, FocusEntry/UnfocusEntry and
                    // IsMatchCase can reach it later.
                    searchEntry = new CustomizedEntry();
                    searchEntry.HandlerChanged += SearchEntry_HandlerChanged;
                    searchEntry.Margin = new Thickness(0, 13, 8, 12);
                    searchEntry.TextColor = this.pdfViewer.MobileToolbarTextColor;
                    searchEntry.IsTextPredictionEnabled = false;
                    searchEntry.FontSize = 16;
                    searchEntry.BackgroundColor = Colors.Transparent;
                    searchEntry.TextChanged += SearchEntry_TextChanged;
                    searchEntry.Completed += SearchEntry_Completed;
                    searchEntry.Placeholder = CalvaRoResources.GetLocalizedString("SearchPlaceholder");
                    searchEntry.FontAutoScalingEnabled = false;
                    searchEntry.PlaceholderColor = this.pdfViewer.MobileToolbarTextColor;
                    searchEntry.SetAccessibility("", "Enter search text here", SemanticHeadingLevel.None);
                    toolbarItemView = searchEntry;
                }
                else if(item.Value.Item1.Equals("SearchBusyIndicator"))
                {
                    searchBusyIndicator = new ActivityIndicator() { IsRunning = true, Color = pdfViewer.MobileSearchBusyIndicatorColor };
                    searchBusyIndicator.WidthRequest = 20;
                    searchBusyIndicator.HeightRequest = 20;
                    toolbarItemView = searchBusyIndicator;
                }
                else
                {
                    toolbarItemView = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2, null);
                    toolbarItemView.Margin = new Thickness(4, 12, 4, 12);
                }
                if (isLeadingItems)
                {
                    this.ScrollableToolbar.LeadingItems?.Add((new SfToolbarItem() { View = toolbarItemView, Name = item.Key }));
                    if (item.Key.Equals("SearchBackIcon"))
                    {
                        // In right-to-left layouts the back arrow is rotated 180 degrees so it
                        // points the other way.
                        if (this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                        {
                            toolbarItemView.Rotation = 180;
                        }
                    }
                }
                else
                {
                    this.ScrollableToolbar.TrailingItems?.Add((new SfToolbarItem() { View = toolbarItemView, Name = item.Key }));
                   // Busy indicator, clear, separator and arrows start hidden; they appear only
                   // after text is typed or results come in.
                   if ((item.Key.Equals("SearchBusyIndicator") || item.Key.Equals("ClearSearch") || item.Key.Equals("ClearSeparator") || item.Key.Equals("PreviousSearch") || item.Key.Equals("NextSearch")))
                    {
                        toolbarItemView.IsVisible = false;
                    }
                }
                var searchToolbarItem = new ToolbarItem(toolbarItemView, item.Key);
                this.Items?.AddExistingItem(searchToolbarItem);
            }
        }

        private void SearchEntry_HandlerChanged(object? sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Pressing the keyboard's completion key submits the current text, using the sender rather
        /// than the field.
        /// </summary>
        private void SearchEntry_Completed(object? sender, EventArgs e)
        {
            var searchEntry = sender as CustomizedEntry;
            if (searchEntry != null)
                SearchText(searchEntry.Text);
        }

        /// <summary>
        /// Each branch ends up setting IsTextEntered to whether the new text is non-empty; the
        /// setter then updates the clear button.
        /// </summary>
        private void SearchEntry_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.OldTextValue) && !string.IsNullOrEmpty(e.NewTextValue))
            {
                IsTextEntered = true;
            }
            else if (!string.IsNullOrEmpty(e.OldTextValue) && string.IsNullOrEmpty(e.NewTextValue))
            {
                IsTextEntered = false;
            }
            else
            {
                IsTextEntered = !string.IsNullOrEmpty(e.NewTextValue);
            }
        }

        /// <summary>
        /// Empty or null text does nothing. New text starts a search and records it. Resubmitting
        /// the same text shows the arrows and advances one match, so repeated Enter presses walk
        /// through the results.
        /// </summary>
        private void SearchText(string? text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                if (this.currentSearchText != text)
                {
                    Search(text);
                    currentSearchText = text;
                }
                else
                {
                    if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "PreviousSearch")?.View is View previousSearchView)
                        previousSearchView.IsVisible = true;
                    if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "NextSearch")?.View is View nextSearchView)
                        nextSearchView.IsVisible = true;
                    GoToNextMatch();
                }
            }
        }

        /// <summary>
        /// Moves forward, shows the "n / total" toast, then adds a "no more matches" toast on the
        /// last match; for example, index 6 of 7 gives 6 + 1 == 7.
        /// </summary>
        private void GoToNextMatch()
        {
            searchResult?.GoToNextMatch();
            ToastMessage();
            if (searchResult != null && (searchResult.CurrentMatchIndex + 1) == searchResult.TotalMatchesCount)
            {
                this.pdfViewer?.ShowToast(CalvaRoResources.GetLocalizedString("NoMoreMatchesWereFoundToastMessage"), Microsoft.Maui.Controls.LayoutOptions.End);
            }
        }

        /// <summary>
        /// The mirror of GoToNextMatch: the "no more matches" toast appears when the current index
        /// reaches 0.
        /// </summary>
        private void GoToPreviousMatch()
        {
            searchResult?.GoToPreviousMatch();
            ToastMessage();
            if (searchResult != null && searchResult.CurrentMatchIndex == 0)
            {
                this.pdfViewer?.ShowToast(CalvaRoResources.GetLocalizedString("NoMoreMatchesWereFoundToastMessage"), Microsoft.Maui.Controls.LayoutOptions.End);
            }
        }

        /// <summary>
        /// async void, so callers do not wait and exceptions from SearchTextAsync are not returned
        /// to them. UI work is dispatched to the toolbar's dispatcher before the await.
        /// </summary>
        private async void Search(string text)
        {
            DispatcherUtils.Dispatch(this.ScrollableToolbar, () =>
            {
                searchEntry?.HideKeyboard();
                searchEntry?.Unfocus();
                ShowBusyIndicator();
            });
            TextSearchOptions searchOptions = TextSearchOptions.None;
            if (IsMatchCase)
                searchOptions = TextSearchOptions.CaseSensitive;
            if (pdfViewer != null)
            {
                // Subscribed on every new search; the handler removes itself once the progress
                // reports that all pages have been searched.
                pdfViewer.TextSearchProgress += SearchHelperTextSearchProgress;
                await this.pdfViewer.SearchTextAsync(text, searchOptions);
            }
        }

        /// <summary>
        /// Handles progress for the running search. The result object is taken on the first page,
        /// the busy indicator is hidden as soon as any match exists, and the handler unsubscribes
        /// when the searched page count reaches PageCount. For example, with 5 pages and 0 matches
        /// at page 5, it shows a "no matches" toast.
        /// </summary>
        private void SearchHelperTextSearchProgress(object? sender, TextSearchProgressEventArgs e)
        {
            if (e == null)
                return;
            var matchesCount = e.SearchResult.TotalMatchesCount;
            if (e.TotalPagesSearched == 1)
            {
                searchResult = e.SearchResult;
            }
            // A null searchResult makes this lifted comparison false, so the indicator keeps
            // running.
            if (searchResult?.TotalMatchesCount >= 1)
            {
                DispatcherUtils.Dispatch(this.ScrollableToolbar, () =>
                {
                    HideBusyIndicator();
                });
            }
            if (pdfViewer != null && e.TotalPagesSearched == pdfViewer.PageCount)
            {
                pdfViewer.TextSearchProgress -= this.SearchHelperTextSearchProgress;
                if (matchesCount == 0)
                {
                    DispatcherUtils.Dispatch(this.ScrollableToolbar, () =>
                    {
                        HideBusyIndicator();
                        this.pdfViewer.ShowToast(CalvaRoResources.GetLocalizedString("NoMatchesWereFoundToastMessage"), Microsoft.Maui.Controls.LayoutOptions.End);
                    });
                }
            }if (matchesCount > 1)
            {
                DispatcherUtils.Dispatch(ScrollableToolbar, () =>
                {
                    if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "PreviousSearch")?.View is View previousSearchView)
                        previousSearchView.IsVisible = true;
                    if (ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == "NextSearch")?.View is View nextSearchView)
                        nextSearchView.IsVisible = true;
                    ToastMessage();
                });
            }
        }


        /// <summary>
        /// Shows a one-based counter; for example, CurrentMatchIndex 2 of 7 matches shows "3 / 7".
        /// Nothing is shown when no matches exist.
        /// </summary>
        private void ToastMessage()
        {
            if (this.searchResult?.TotalMatchesCount > 0)
                this.pdfViewer?.ShowToast((this.searchResult.CurrentMatchIndex + 1) + " / " + this.searchResult?.TotalMatchesCount, Microsoft.Maui.Controls.LayoutOptions.End);
        }

        private void ShowBusyIndicator()
        {
            if (searchBusyIndicator != null)
            {
                searchBusyIndicator.IsVisible = true;
                searchBusyIndicator.IsRunning = true;
            }
        }

        private void HideBusyIndicator()
        {
            if (searchBusyIndicator != null)
            {
                searchBusyIndicator.IsRunning = false;
                searchBusyIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Hiding also removes the toolbar from the grid; showing only sets IsVisible and does not
        /// add it back.
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {
            ScrollableToolbar.IsVisible = isVisible;
            if (pdfViewer?.ToolbarGridView != null)
            {
                if (!isVisible)
                {
                    (pdfViewer.ToolbarGridView as Grid)!.Children.Remove(ScrollableToolbar);
                }
            }
        }

        /// <summary>
        /// Treats i as a position across the leading items, then Items, then the trailing items
        /// laid end to end. For example, with 2 leading items, 0 Items and trailing items, i = 1
        /// inserts into leading at 1, and i = 3 inserts into trailing at |3 - 2 - 0| = 1. A
        /// negative i appends to the trailing list.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (i >= 0)
            {
                if (ScrollableToolbar?.LeadingItems != null && ScrollableToolbar.LeadingItems.Count > i)
                {
                    this.ScrollableToolbar?.LeadingItems?.Insert(i, new SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (ScrollableToolbar?.Items != null && ScrollableToolbar?.LeadingItems != null && ScrollableToolbar.LeadingItems.Count + ScrollableToolbar.Items.Count > i)
                {
                    this.ScrollableToolbar?.Items?.Insert((int.Abs(i - ScrollableToolbar.LeadingItems.Count)), new SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (ScrollableToolbar?.Items != null && ScrollableToolbar?.LeadingItems != null && ScrollableToolbar?.TrailingItems != null)
                {
                    this.ScrollableToolbar?.TrailingItems.Insert(int.Abs(i - ScrollableToolbar.LeadingItems.Count - ScrollableToolbar.Items.Count), new SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name });
                }
            }
            else
            {
                this.ScrollableToolbar?.TrailingItems?.Add(new SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name });
            }
        }

        #endregion
    }
}
