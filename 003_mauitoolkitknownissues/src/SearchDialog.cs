/*
 * Builds the floating text-search panel used by the PDF viewer, entirely in code. The panel has a
 * title row with a close button, an outlined entry with clear, search and busy controls at its
 * trailing edge, previous/next buttons, a status line and a match-case checkbox. Submitting text
 * goes through SearchText: new text starts an asynchronous search through SearchHelper, and
 * repeated text steps to the next match. Progress events from SearchHelper fill searchResult,
 * refresh the "current / total" label and re-evaluate the navigation commands. Colors are bindable
 * properties that OnControlThemeChanged links to theme resource keys, and Close resets the search
 * state and hides the panel.
 */
using Microsoft.Maui.Accessibility;
using Syncfusion.Maui.Core.Internals;
using Microsoft.Maui.Controls.Shapes;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.Core;
using System.ComponentModel;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Implements the theme element interface so the theme system can call OnControlThemeChanged
    /// and OnCommonThemeChanged on this view.
    /// </summary>
    internal class SearchDialog : ContentView, Syncfusion.Maui.Themes.IThemeElement
    {
        private Grid searchGrid;
        private Border searchDialogBorder;
        private MaterialIconButton? closeButton;
        private MaterialIconButton clearButton;
        private Rectangle separator;
        private Grid searchLayoutGrid;
        private MaterialIconButton searchButton;
        private MaterialIconButton nextSearchButton;
        private SfCheckBox searchCheckBox;
        /// <summary>
        /// Backing field for IsMatchCase; it starts false, so searches are case-insensitive until
        /// the checkbox is ticked.
        /// </summary>
        private bool isMatchCase = false;
        private Label? errorTextLabel;
        private Grid bodyGrid;

        private ActivityIndicator searchBusyIndicator;
        private Label searchStatusLabel;

        /// <summary>
        /// Uses the localized message when the lookup returns a value, and the English text after
        /// ?? when it returns null.
        /// </summary>
        private string noMatchesFoundText = CalvaRoResources.GetLocalizedString("NoMatchesWereFoundToastMessage") ?? "No matches were found.";
        private string noMoreMatchesFoundText = CalvaRoResources.GetLocalizedString("NoMoreMatchesWereFoundToastMessage") ?? "No more matches were found.";

        /// <summary>
        /// Stays null until the first progress report of a search arrives, and is then kept for
        /// navigation. Both navigation commands check it before enabling their buttons.
        /// </summary>
        private TextSearchResult? searchResult;           
        private MaterialIconButton previousSearchButton;

        /// <summary>
        /// Raised from the progress handler once the report for the last page shows zero matches in
        /// total.
        /// </summary>
        internal event EventHandler? NoMatchesFound;

        /// <summary>
        /// Entry placed inside TextBox. Its TextChanged and Completed events are hooked in
        /// OnInitialized.
        /// </summary>
        internal CustomizedEntry TextEntry
        {
            get; set;
        }
        internal SfTextInputLayout TextBox
        {
            get;
            private set;
        }

        /// <summary>
        /// Text of the last search started. SearchText compares new input against it to choose
        /// between a fresh search and moving to the next match.
        /// </summary>
        internal string? CurrentSearchText { get; private set; }

        /// <summary>
        /// Assigned from outside this class. While it is null, Search still shows the busy
        /// indicator and status line, but no search runs and no results arrive.
        /// </summary>
        internal CalvaRo SearchHelper { get; set; }

        internal HorizontalStackLayout SearchView { get; set; }       
        
        /// <summary>
        /// Points to the same Label as searchStatusLabel; InitializeComponent assigns it.
        /// </summary>
        internal Label SearchCount { get; set; }    
             
        /// <summary>
        /// Can execute only while searchResult holds more than one match. RefreshNavigation
        /// re-queries this so the bound button's enabled state follows the results.
        /// </summary>
        internal Command GoToNextMatchCommand
        {
            get;set; 
        }

        /// <summary>
        /// Same enable rule as GoToNextMatchCommand: a result must exist with at least two matches.
        /// </summary>
        internal Command GoToPreviousMatchCommand { get; set; }

        internal Command SearchCommand { get; private set; }
        internal Command ClearTextCommand { get; private set; }

        /// <summary>
        /// The match-case checkbox is bound to this property. Toggling it re-runs the current entry
        /// text with the new case option.
        /// </summary>
        public bool IsMatchCase
        {
            get
            {
                return isMatchCase;
            }
            set
            {
                if (isMatchCase != value)
                {
                    isMatchCase = value;
                    // Emptying CurrentSearchText makes SearchText treat the same text as new, so
                    // it runs a fresh search. For example, "PDF" searched again after ticking
                    // Match Case becomes a new case-sensitive search instead of a step to the next
                    // match.
                    CurrentSearchText = "";

                    if (TextEntry != null)
                        SearchText(TextEntry.Text);
                }

                // Raised whenever the setter runs, even when the value did not change.
                OnPropertyChanged(nameof(IsMatchCase));

            }

        }

        /// <summary>
        /// ApplyDynamicStyles runs before InitializeComponent because the controls read the color
        /// properties while they are being created.
        /// </summary>
        internal SearchDialog()
        {
            ApplyDynamicStyles();
            InitializeComponent();
            // Added after InitializeComponent because InitializeComponent replaces Resources with
            // a new dictionary. Anything added before this call would be discarded.
            Resources.Add(CreateButtonIconStyle());

            WidthRequest = ToolbarConstants.SearchDialogWidth;
            // searchDialogBorder is the outer rounded container built by InitializeComponent, and
            // it holds the whole layout.
            Content = searchDialogBorder;

            if (closeButton != null)
                closeButton.Clicked += CloseButton_Clicked; 

            // SearchCommand uses the parameterless SearchText overload, which reads the entry's
            // current text.
            SearchCommand = new Command(SearchText);

            ClearTextCommand = new Command(ClearText);
            // Stepping through results only makes sense with two or more matches. With a single
            // match or none, the button is disabled.
            GoToPreviousMatchCommand = new Command(GoToPreviousMatch, () =>
            {
                return searchResult != null && searchResult.TotalMatchesCount > 1;
            });
            GoToNextMatchCommand = new Command(GoToNextMatch, () =>
            {
                return searchResult != null && searchResult.TotalMatchesCount > 1;
            });
             
            if (searchButton != null)
                searchButton.Command = SearchCommand;
            if (clearButton != null)
                clearButton.Command = ClearTextCommand;

            if (previousSearchButton != null)
                previousSearchButton.Command = GoToPreviousMatchCommand;

            if (nextSearchButton != null)
                nextSearchButton.Command = GoToNextMatchCommand;

            // Hooks the entry's text events. This needs TextEntry, which InitializeComponent
            // creates.
            OnInitialized();

            // Lets the panel put focus back on the entry each time it becomes visible.
            PropertyChanged += SearchDialog_PropertyChanged;
        }

        /// <summary>
        /// Reacts only when IsVisible turns true. It then focuses the entry from a dispatched task
        /// after a 100 ms delay; turning invisible does nothing.
        /// </summary>
        private void SearchDialog_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                if (this.IsVisible)
                {
                    this.Dispatcher.Dispatch(async () =>
                    {
                        await Task.Delay(100);
                        TextEntry?.Focus();
                    });
                }
            }
        }

        #region Initialize The Dialog
       
        /// <summary>
        /// Builds the control tree. searchGrid has three auto rows: the title and close button in
        /// row 0, bodyGrid in row 1 and the match-case row in row 2. In bodyGrid, row 0 holds the
        /// text box in column 0 and the previous/next buttons in column 1. Row 1 is 24 high, and
        /// the error label and status label share its first cell. The search button and busy
        /// indicator share column 2 of the trailing grid. A CommonStates visual-state style
        /// switches the text box stroke between the normal and focused colors, and Resources is
        /// replaced with a dictionary holding that style.
        /// </summary>
        private void InitializeComponent()
        {
            searchGrid = new Grid
            {
                Padding = new Thickness(24, 24, 24, 27),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            searchGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            searchGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
            searchGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

            searchGrid.Add(new Grid()
            {
                HeightRequest = 32,
                Children =
                {
                    new Label(){
                        Text = CalvaRoResources.GetLocalizedString("SearchPlaceholder"),
                        TextColor = SearchDialogTitleTextColor,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 24},

                    (closeButton = new MaterialIconButton
                    {
                        Text = "\ue70b",
                        HorizontalOptions = LayoutOptions.End,
                        NormalTextColor = SearchDialogCloseButtonTextColor,
                        FontSize = 24,
                        WidthRequest = 40,
                        HeightRequest = 40,
                        Padding = 2,                      
                    }),
                   
                }
            }, 0, 0);

            bodyGrid = new Grid()
            {
                Margin = new Thickness(0, 16, 0, 0),
                RowDefinitions =
                {
                    new RowDefinition{Height= GridLength.Auto},
                    new RowDefinition { Height = 24 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition {Width = GridLength.Auto}
                }
            };
            TextEntry = new CustomizedEntry
            {
                FontSize = 16,
                TextColor = SearchDialogTextEntryTextColor
            };
            TextBox = new SfTextInputLayout
            {
                Content = TextEntry,
                WidthRequest = 297,
                HeightRequest = 40,
                ShowHint = false,
                ContainerBackground = Colors.Transparent,
                ContainerType = ContainerType.Outlined,
                ReserveSpaceForAssistiveLabels = false,
                InputViewPadding = new Thickness(15, 0, 0, 0),
                FocusedStrokeThickness = 2,
                UnfocusedStrokeThickness=1,
            };

            var visualStateGroupList = new VisualStateGroupList();

            var commonStateGroup = new VisualStateGroup { Name = "CommonStates" };

            // Normal Visual State
            var normalState = new VisualState { Name = "Normal" };
            var normalSetter = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = SearchDialogTextEntryNormalColor
            };
            normalState.Setters.Add(normalSetter);

            // Focused Visual State
            var focusedState = new VisualState { Name = "Focused" };
            var focusedSetter = new Setter
            {
                Property = SfTextInputLayout.StrokeProperty,
                Value = SearchDialogTextEntryFocusedColor
            };
            focusedState.Setters.Add(focusedSetter);

            commonStateGroup.States.Add(normalState);
            commonStateGroup.States.Add(focusedState);
            visualStateGroupList.Add(commonStateGroup);

            // Style for SfTextInputLayout
            var textInputStyle = new Style(typeof(SfTextInputLayout));
            textInputStyle.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = visualStateGroupList
            });

            Resources = new ResourceDictionary { textInputStyle };
            TextBox.Style = textInputStyle;

            clearButton = new MaterialIconButton
            {
                Margin = new Thickness(0, 0, 4, 0),
                Text = "\ue70b",
                NormalTextColor = SearchDialogClearButtonTextColor,
                VerticalOptions = LayoutOptions.Center,           
                WidthRequest = 32,
                HeightRequest = 32,
                Padding = 2,
                FontSize=18,

            };

            separator = new Rectangle
            {                
                Fill = SearchDialogSeparatorRectangleColor,
                HeightRequest = 24,
                WidthRequest = 2
            };

            searchLayoutGrid = new Grid
            {
                WidthRequest = 74,
                ColumnDefinitions =
                {
                    new ColumnDefinition{Width = GridLength.Auto},
                    new ColumnDefinition{Width = GridLength.Auto},
                    new ColumnDefinition{ Width = GridLength.Star}
                },
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(4, 0, 0, 0)
            };

            searchButton = new MaterialIconButton
            {
                Text = "\ue715",
                NormalTextColor = SearchDialogSearchButtonTextColor,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontSize = 18,
                WidthRequest = 32,
                HeightRequest = 32,
                Padding = 2
            };

            searchBusyIndicator = new ActivityIndicator()
            {
                BackgroundColor = SearchDialogSearchBusyIndicatorBackgroundColor,
                Color = SearchDialogSearchBusyIndicatorColor,
                IsVisible = false,
                HeightRequest = 16,
                WidthRequest = 16
            };
            
            searchLayoutGrid.Add(clearButton, 0, 0);
            searchLayoutGrid.Add(separator, 1, 0);
            searchLayoutGrid.Add(searchButton, 2, 0);
            searchLayoutGrid.Add(searchBusyIndicator, 2, 0);

            TextBox.TrailingView = searchLayoutGrid;

            SearchView = new HorizontalStackLayout
            {
                Margin = new Thickness(4, 0, 0, 0),
                HeightRequest = 40,
                Spacing = 4,
                VerticalOptions = LayoutOptions.Start,
            };

            previousSearchButton = new MaterialIconButton
            {
                Text = "\ue707",
                NormalTextColor = SearchDialogPreviousSearchButtonTextColor,
                HeightRequest = 40,
                WidthRequest = 40,
                FontSize = 24
            };

            nextSearchButton = new MaterialIconButton
            {
                Text = "\ue706",
                NormalTextColor = SearchDialogNextSearchButtonTextColor,
                HeightRequest = 40,
                WidthRequest = 40,
                FontSize = 24
            };

            SearchView.Add(previousSearchButton);
            SearchView.Add(nextSearchButton);

            searchStatusLabel = new Label
            {
                Text = " ",
                FontSize = 12,
                TextColor = SearchDialogStatusLabelTextColor,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0, 0, 0, 4)
            };

            errorTextLabel = new Label
            {                
                Padding = new Thickness(15, 0, 0, 0),
                Text = "",
                TextColor = SearchDialogErrorTextColor,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };

            bodyGrid.Add(errorTextLabel, 0, 1);

            bodyGrid.Add(TextBox, 0, 0);
            bodyGrid.Add(SearchView, 1, 0);
            bodyGrid.Add(searchStatusLabel, 0, 1);

            searchGrid.Add(bodyGrid, 0, 1);

            SearchCount = searchStatusLabel;

            searchGrid.Add(new HorizontalStackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Children =
                {
                    (searchCheckBox = new SfCheckBox
                    {
                        Margin = new Thickness(-9, -5, -2, -5),
                        UncheckedColor =SearchDialogCheckboxUncheckedColor,
                        HorizontalOptions = LayoutOptions.Start,
                    }),
                    new Label
                    {
                        Text = CalvaRoResources.GetLocalizedString("MatchCase"),
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = 16,
                        TextColor = SearchDialogMatchCaseLabelTextColor
                    }
                }
            }, 0, 2);

            searchCheckBox.SetBinding(SfCheckBox.IsCheckedProperty, new Binding("IsMatchCase", source: this));

            searchDialogBorder = new Border
            {
                Background = SearchDialogBackgroundColor,
                Stroke = Colors.Transparent,
                StrokeThickness = 1,
                StrokeShape = new RoundRectangle
                {
                    CornerRadius = new CornerRadius(16),
                },
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Shadow=new Shadow
                {
                    Brush = Color.FromArgb("#000000"),
                    Offset = new Point(0,0),
                    Radius = 16,
                    Opacity = 0.3f
                },
                HeightRequest = 188,
                WidthRequest = ToolbarConstants.SearchDialogWidth,
                Content = searchGrid
            };
        }

        /// <summary>
        /// Empties the entry, which fires TextChanged and hides the clear, separator and search
        /// controls. It then refocuses the entry after 100 ms and blanks the status text.
        /// CurrentSearchText and searchResult are left as they were, so submitting the same text
        /// again steps to the next match.
        /// </summary>
        private void ClearText()
        {
            if (TextEntry != null)
                TextEntry.Text = "";

            this.Dispatcher.Dispatch(async () =>
            {
                await Task.Delay(100);
                TextEntry?.Focus();
            });

            if (searchStatusLabel != null)
            {
                searchStatusLabel.Text = "";
            }
           
        }

        /// <summary>
        /// Handler for SearchCommand: it hides any earlier error, then passes the entry text to
        /// SearchText(string). Null text is skipped here.
        /// </summary>
        private void SearchText()
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
            
            if (TextEntry?.Text != null)
            {
                SearchText(TextEntry.Text);
            }
        }

        /// <summary>
        /// Runs at a boundary or when nothing is found. With a screen reader on, it announces "no
        /// more matches" when the index is at the first or last match, otherwise "no matches", then
        /// waits one second. The visual update is dispatched to the UI thread.
        /// </summary>
        internal async void NotifyNoMatchesFound()
        {
            if (SystemServicesHelper.IsScreenReaderOn())
            {
			    // CurrentMatchIndex is zero-based, so with 5 matches the last one has index 4
			    // (TotalMatchesCount - 1).
			    if (searchResult != null && (searchResult.CurrentMatchIndex == 0 || searchResult.CurrentMatchIndex == searchResult.TotalMatchesCount - 1))
                    SemanticScreenReader.Default?.Announce(noMoreMatchesFoundText);
                else
                    SemanticScreenReader.Default?.Announce(noMatchesFoundText);
                await Task.Delay(1000);
            }

            // Marks the text box as in error and shows a message chosen by whether any matches
            // exist at all.
            DispatcherUtils.Dispatch(this, () =>
            {
                if (TextBox != null)
                {
                    TextBox.HasError = true;

                    if (errorTextLabel != null)
                    {
                        // A non-zero total means the user has run past an end of an existing
                        // result set, so "no more matches" is shown. A total of zero shows "no
                        // matches".
                        if (searchResult != null && searchResult.TotalMatchesCount != 0)
                            errorTextLabel.Text = noMoreMatchesFoundText;
                        else
                        {
                            errorTextLabel.Text = noMatchesFoundText;
                        }
                        errorTextLabel.IsVisible = true;
                    }

                    // Avoid hiding search status when we are on the first or last instance
                    if (searchResult == null || (searchResult.CurrentMatchIndex != 0 && searchResult.CurrentMatchIndex != searchResult.TotalMatchesCount - 1))
                        HideStatus();
                }

                // Returns focus to the entry so the user can keep typing or press Enter again.
                TextEntry?.Focus();
            });
        }

        /// <summary>
        /// Wired to the title-row close button in the constructor.
        /// </summary>
        private void CloseButton_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Called once from the constructor after the command setup. Each call adds another pair of
        /// handlers, so it should not be repeated.
        /// </summary>
        internal void OnInitialized()
        {
            if (TextEntry != null)
            {
                TextEntry.TextChanged += TextEntry_TextChanged;
                TextEntry.Completed += TextEntry_Completed;
            }
        }

        /// <summary>
        /// Completed fires when the user submits the entry, for example with the Enter key. It
        /// behaves like the search button but takes the text from the sender.
        /// </summary>
        private void TextEntry_Completed(object? sender, EventArgs e)
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }

            CustomizedEntry? textEntry = sender as CustomizedEntry;

            if (textEntry != null)
                SearchText(textEntry.Text);
        }

        /// <summary>
        /// Null or empty text is ignored. For example, submitting "pdf" starts a search, and
        /// submitting "pdf" again calls GoToNextMatch. Search is async void and returns at its
        /// first await, so CurrentSearchText is updated right after the search starts, not after it
        /// ends.
        /// </summary>
        private void SearchText(string text)
        {
            if (!String.IsNullOrEmpty(text))
            {
                if (CurrentSearchText != text)
                {
                    Search(text);
                    CurrentSearchText = text;
                }
                else
                    GoToNextMatch();
            }
        }

        /// <summary>
        /// Hides any error, moves forward in the result and refreshes the status. Landing on the
        /// last index triggers NotifyNoMatchesFound; with 3 matches, reaching index 2 shows "no
        /// more matches" while the status stays visible.
        /// </summary>
        private void GoToNextMatch()
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
            searchResult?.GoToNextMatch();
            UpdateStatus();

            if (searchResult != null && searchResult.CurrentMatchIndex == searchResult.TotalMatchesCount - 1)
                NotifyNoMatchesFound();
        }

        /// <summary>
        /// Mirrors GoToNextMatch in the other direction, with index 0 as the boundary that triggers
        /// NotifyNoMatchesFound.
        /// </summary>
        private void GoToPreviousMatch()
        {
            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
            searchResult?.GoToPreviousMatch();
            UpdateStatus();

            if (searchResult != null && searchResult.CurrentMatchIndex == 0)
                NotifyNoMatchesFound();
        }

        /// <summary>
        /// Formats the status as a 1-based position over the total; index 2 of 5 matches shows "3 /
        /// 5". With no matches, currentMatch stays 0 and the label reads "0 / 0". Both numbers are
        /// captured before the UI update is dispatched.
        /// </summary>
        private void UpdateStatus()
        {
            if (searchResult != null)
            {
                int currentMatch = 0;

                if (searchResult.TotalMatchesCount > 0)
                    currentMatch = searchResult.CurrentMatchIndex + 1;

                int totalMatches = searchResult.TotalMatchesCount;

                this.Dispatcher.Dispatch(() =>
                {
                    if (searchStatusLabel != null)
                    {
                        searchStatusLabel.Text = currentMatch.ToString() + " / " + totalMatches.ToString();
                    }
                });
            }
        }

        /// <summary>
        /// Resets the status label to a single space and hides it. Clear calls it when a search is
        /// discarded.
        /// </summary>
        private void ClearStatus()
        {
            if (searchStatusLabel != null)
            {
                searchStatusLabel.Text = " ";
                searchStatusLabel.IsVisible = false;
            }
        }


        #endregion

        #region Search - Methods

        /// <summary>
        /// Before searching, it re-queries the navigation commands against the current
        /// searchResult. It then unfocuses the text box, shows the busy indicator and status line,
        /// and picks the case option from IsMatchCase.
        /// </summary>
        private async void Search(string text)
        {
            RefreshNavigation();

            this.Dispatcher.Dispatch(() =>
            {
                TextBox?.Unfocus();
                ShowBusyIndicator();
                ShowStatus();
            });

            TextSearchOptions searchOptions = TextSearchOptions.None;      

            if (IsMatchCase)
                searchOptions = TextSearchOptions.CaseSensitive;
                        
            if (SearchHelper != null)
            {
                // Subscribes for this search's progress reports. The progress handler removes the
                // subscription after the report for the last page, and so does Clear.
                SearchHelper.TextSearchProgress += SearchHelperTextSearchProgress;
                await SearchHelper.SearchTextAsync(text, searchOptions, null);
            }

            // Runs after SearchTextAsync completes, or right away when SearchHelper is null, so
            // the spinner does not stay visible.
            this.Dispatcher.Dispatch(() =>
            {
                HideBusyIndicator();
            });

        }

        /// <summary>
        /// Handles one progress report for the running search. A null argument is ignored.
        /// </summary>
        private void SearchHelperTextSearchProgress(object? sender, TextSearchProgressEventArgs e)
        {
            if (e == null) return;

            int totalMatches = e.SearchResult.TotalMatchesCount;

            // The result object is taken only from the first page's report. Later reports are read
            // for their totals but do not replace searchResult.
            if (e.TotalPagesSearched == 1)
            {
                searchResult = e.SearchResult;               
            }

            // When every page has been reported, the handler unsubscribes. If the final total is
            // zero, it raises NoMatchesFound.
            if (SearchHelper != null && e.TotalPagesSearched == SearchHelper.PageCount)
            {
                SearchHelper.TextSearchProgress -= SearchHelperTextSearchProgress;

                if (totalMatches == 0)
                    NoMatchesFound?.Invoke(this, EventArgs.Empty);
            }

            UpdateStatus();

            // With fewer than two matches the navigation commands stay disabled, so CanExecute is
            // only re-queried once a second match appears.
            if (totalMatches > 1)
            {
                RefreshNavigation();
            }
        }

        /// <summary>
        /// Asks both navigation commands to re-evaluate CanExecute on the UI thread, which updates
        /// the enabled state of the bound buttons.
        /// </summary>
        private void RefreshNavigation()
        {
            this.Dispatcher.Dispatch(() =>
            {
                GoToNextMatchCommand.ChangeCanExecute();
                GoToPreviousMatchCommand.ChangeCanExecute();
            });
        }

        private void ShowStatus()
        {
            if (searchStatusLabel != null)
            {
                searchStatusLabel.IsVisible = true;
            }
        }

        /// <summary>
        /// Public so code outside this class can hide the "current / total" line.
        /// NotifyNoMatchesFound also calls it.
        /// </summary>
        public void HideStatus()
        {
            if (searchStatusLabel != null)
                searchStatusLabel.IsVisible = false;
        }

        /// <summary>
        /// Stops and hides the spinner in the search button's cell; Search calls it after the
        /// search completes, and Reset calls it as well.
        /// </summary>
        private void HideBusyIndicator()
        {
            if (searchBusyIndicator != null)
            {
                searchBusyIndicator.IsRunning = false;
                searchBusyIndicator.IsVisible = false;
            }
        }

        /// <summary>
        /// Makes the spinner visible and starts it while a search is running.
        /// </summary>
        private void ShowBusyIndicator()
        {
            if (searchBusyIndicator != null)
            {
                searchBusyIndicator.IsVisible = true;
                searchBusyIndicator.IsRunning = true;
            }
        }

        /// <summary>
        /// A change from some text to empty hides the error label. The clear button, separator and
        /// search button are shown only while the entry has text. The navigation buttons are
        /// included in the null check, but their visibility is not changed.
        /// </summary>
        private void TextEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!String.IsNullOrEmpty(e.OldTextValue) && String.IsNullOrEmpty(e.NewTextValue))
            {
                if (errorTextLabel != null)
                {
                    errorTextLabel.IsVisible = false;
                }
            }

            if (!String.IsNullOrEmpty(e.NewTextValue))
            {
                if (clearButton != null && separator != null && searchLayoutGrid != null && searchButton != null)
                {
                    clearButton.IsVisible = true;
                    separator.IsVisible = true;
                    searchButton.IsVisible = true;
                    searchLayoutGrid.HorizontalOptions = LayoutOptions.End;
                }
            }
            else
            {
                if (clearButton != null && separator != null && searchLayoutGrid != null && searchButton != null && previousSearchButton != null && nextSearchButton != null)
                {
                    clearButton.IsVisible = false;
                    separator.IsVisible = false;
                    searchButton.IsVisible = false;
                    searchLayoutGrid.HorizontalOptions = LayoutOptions.End;
                }
            }
        }

        /// <summary>
        /// Unsubscribes from progress so late reports cannot update the panel, clears the result
        /// and re-queries the commands. It also hides the status and empties CurrentSearchText, so
        /// the next text entered starts a fresh search.
        /// </summary>
        private void Clear()
        {
            if (SearchHelper != null)
                SearchHelper.TextSearchProgress -= SearchHelperTextSearchProgress;

            searchResult?.Clear();

            RefreshNavigation();

            ClearStatus();

            CurrentSearchText = "";

            if (errorTextLabel != null)
            {
                errorTextLabel.IsVisible = false;
            }
        }

        /// <summary>
        /// Clear runs before Reset, so the search state is dropped before the entry is emptied.
        /// Emptying the entry fires TextChanged, which hides the trailing buttons. Setting
        /// IsVisible to false does not move focus, because the visibility handler only reacts to
        /// true.
        /// </summary>
        internal virtual void Close()
        {
            TextBox?.Focus();
            Clear();
            Reset();
            IsVisible = false;

            if (clearButton != null)
                clearButton.IsVisible = false;
            if (separator != null)
                separator.IsVisible = false;
        }

        /// <summary>
        /// Stops the busy indicator and empties the entry; unlike ClearText, it does not refocus
        /// the entry.
        /// </summary>
        private void Reset()
        {
            HideBusyIndicator();
            if (TextEntry != null)
            {
                TextEntry.Text = "";
            }
        }

        #endregion

        #region Styles

        /// <summary>
        /// Builds the implicit style for MaterialIconButton that the constructor adds to Resources.
        /// It gives the buttons a transparent background, no border and the "Maui Material Assets"
        /// font, and disabled buttons use the disabled text color. That color is read once, when
        /// the style is created.
        /// </summary>
        internal Style CreateButtonIconStyle()
        {            
            return new Style(typeof(MaterialIconButton))
            {
                Setters =
                {
                    new Setter { Property = Button.BorderWidthProperty, Value = 0 },
                    new Setter { Property = Button.FontSizeProperty, Value = 18 },
                    new Setter { Property = Button.PaddingProperty, Value = 4 },
                    new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Button.FontFamilyProperty, Value = "Maui Material Assets" },
                    new Setter { Property = Button.BackgroundColorProperty, Value = Colors.Transparent }
                },
                Triggers =
                {
                    new Trigger(typeof(MaterialIconButton))
                    {
                        // An enabled button returns to a transparent background at full opacity.
                        Property = Button.IsEnabledProperty, Value = true,
                        Setters =
                        {
                            new Setter { Property = Button.BackgroundColorProperty, Value = Colors.Transparent },
                            new Setter { Property = Button.OpacityProperty, Value = 1 }
                        }
                    },
                    new Trigger(typeof(MaterialIconButton))
                    {
                        Property = Button.IsEnabledProperty, Value = false,
                        Setters =
                        {
                            new Setter { Property = Button.TextColorProperty, Value = SearchDialogSearchButtonDisabledTextColor }
                        }
                    }
                }
            };
        }

        #endregion


        #region Properties
        /// <summary>
        /// Each color property below wraps a private BindableProperty. The default comes from
        /// BindableProperty.Create, and OnControlThemeChanged links it to a theme resource key.
        /// </summary>
        internal Microsoft.Maui.Graphics.Color SearchDialogSeparatorRectangleColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogSeparatorRectangleColorProperty);
            set => SetValue(SearchDialogSeparatorRectangleColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogSearchBusyIndicatorColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogSearchBusyIndicatorColorProperty);
            set => SetValue(SearchDialogSearchBusyIndicatorColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogSearchBusyIndicatorBackgroundColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogSearchBusyIndicatorBackgroundColorProperty);
            set => SetValue(SearchDialogSearchBusyIndicatorBackgroundColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogBackgroundColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogBackgroundColorProperty);
            set => SetValue(SearchDialogBackgroundColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogTitleTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogTitleTextColorProperty);
            set => SetValue(SearchDialogTitleTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogTextEntryTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogTextEntryTextColorProperty);
            set => SetValue(SearchDialogTextEntryTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogTextEntryNormalColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogTextEntryNormalColorProperty);
            set => SetValue(SearchDialogTextEntryNormalColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogTextEntryFocusedColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogTextEntryFocusedColorProperty);
            set => SetValue(SearchDialogTextEntryFocusedColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogCheckboxUncheckedColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogCheckboxUncheckedColorProperty);
            set => SetValue(SearchDialogCheckboxUncheckedColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogErrorTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogErrorTextColorProperty);
            set => SetValue(SearchDialogErrorTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogCloseButtonTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogCloseButtonTextColorProperty);
            set => SetValue(SearchDialogCloseButtonTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogClearButtonTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogClearButtonTextColorProperty);
            set => SetValue(SearchDialogClearButtonTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogSearchButtonTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogSearchButtonTextColorProperty);
            set => SetValue(SearchDialogSearchButtonTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogPreviousSearchButtonTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogPreviousSearchButtonTextColorProperty);
            set => SetValue(SearchDialogPreviousSearchButtonTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogNextSearchButtonTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogNextSearchButtonTextColorProperty);
            set => SetValue(SearchDialogNextSearchButtonTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogSearchButtonDisabledTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogSearchButtonDisabledTextColorProperty);
            set => SetValue(SearchDialogSearchButtonDisabledTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogMatchCaseLabelTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogMatchCaseLabelTextColorProperty);
            set => SetValue(SearchDialogMatchCaseLabelTextColorProperty, value);
        }
		
        internal Microsoft.Maui.Graphics.Color SearchDialogStatusLabelTextColor
        {
            get => (Microsoft.Maui.Graphics.Color)GetValue(SearchDialogStatusLabelTextColorProperty);
            set => SetValue(SearchDialogStatusLabelTextColorProperty, value);
        }


        /// <summary>
        /// Each color property is registered with a fixed default color and OneWay binding; these
        /// defaults apply until a theme resource is linked.
        /// </summary>
        private static readonly BindableProperty SearchDialogBackgroundColorProperty =
            BindableProperty.Create(nameof(SearchDialogBackgroundColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#EEE8F4"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTitleTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogTitleTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTextEntryNormalColorProperty =
            BindableProperty.Create(nameof(SearchDialogTextEntryNormalColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#79747E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTextEntryFocusedColorProperty =
            BindableProperty.Create(nameof(SearchDialogTextEntryFocusedColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#6750A4"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCheckboxUncheckedColorProperty =
            BindableProperty.Create(nameof(SearchDialogCheckboxUncheckedColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogTextEntryTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogTextEntryTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogErrorTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogErrorTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#B3261E"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogCloseButtonTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogCloseButtonTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogClearButtonTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogClearButtonTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogSearchButtonTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogPreviousSearchButtonTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogPreviousSearchButtonTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogNextSearchButtonTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogNextSearchButtonTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchButtonDisabledTextColorProperty =
            BindableProperty.Create("SearchDialogPreviousSearchButtonDisabledTextColor", typeof(Color), typeof(SearchDialog), Color.FromArgb("#1C1B1F61"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogMatchCaseLabelTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogMatchCaseLabelTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogStatusLabelTextColorProperty =
            BindableProperty.Create(nameof(SearchDialogStatusLabelTextColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#49454F"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSeparatorRectangleColorProperty =
            BindableProperty.Create(nameof(SearchDialogSeparatorRectangleColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#CAC4D0"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchBusyIndicatorColorProperty =
            BindableProperty.Create(nameof(SearchDialogSearchBusyIndicatorColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#6750A4"), BindingMode.OneWay);
        private static readonly BindableProperty SearchDialogSearchBusyIndicatorBackgroundColorProperty =
            BindableProperty.Create(nameof(SearchDialogSearchBusyIndicatorBackgroundColor), typeof(Color), typeof(SearchDialog), Color.FromArgb("#F3EDF7"), BindingMode.OneWay);

        /// <summary>
        /// Applies dynamic styles to the SearchDialog based on the current theme.
        /// </summary>
        private void ApplyDynamicStyles()
        {
            // Registers this view with the theme system under the "CalvaRoTheme" key. The
            // constructor calls this first, before any controls are built.
            Syncfusion.Maui.Themes.ThemeElement.InitializeThemeResources(this, "CalvaRoTheme");
        }

        /// <summary>
        /// Links each color property to a theme resource key with SetDynamicResource, so each
        /// property follows later changes to its key.
        /// </summary>
        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            this.SetDynamicResource(SearchDialogBackgroundColorProperty, "CalvaRoSearchDialogBackgroundColor");
            this.SetDynamicResource(SearchDialogTextEntryNormalColorProperty, "CalvaRoSearchDialogTextEntryNormalColor");
            this.SetDynamicResource(SearchDialogTextEntryFocusedColorProperty, "CalvaRoSearchDialogTextEntryFocusedColor");
            this.SetDynamicResource(SearchDialogCheckboxUncheckedColorProperty, "CalvaRoSearchDialogCheckboxUncheckedColor");
            this.SetDynamicResource(SearchDialogTitleTextColorProperty, "CalvaRoSearchDialogTitleTextColor");
            this.SetDynamicResource(SearchDialogTextEntryTextColorProperty, "CalvaRoSearchDialogTextEntryTextColor");
            this.SetDynamicResource(SearchDialogErrorTextColorProperty, "CalvaRoSearchDialogErrorTextColor");
            this.SetDynamicResource(SearchDialogCloseButtonTextColorProperty, "CalvaRoSearchDialogCloseButtonTextColor");
            this.SetDynamicResource(SearchDialogClearButtonTextColorProperty, "CalvaRoSearchDialogClearButtonTextColor");
            this.SetDynamicResource(SearchDialogSearchButtonTextColorProperty, "CalvaRoSearchDialogSearchButtonTextColor");
            this.SetDynamicResource(SearchDialogPreviousSearchButtonTextColorProperty, "CalvaRoSearchDialogPreviousSearchButtonTextColor");
            this.SetDynamicResource(SearchDialogNextSearchButtonTextColorProperty, "CalvaRoSearchDialogNextSearchButtonTextColor");
            this.SetDynamicResource(SearchDialogSearchButtonDisabledTextColorProperty, "CalvaRoSearchDialogSearchButtonDisabledTextColor");
            this.SetDynamicResource(SearchDialogMatchCaseLabelTextColorProperty, "CalvaRoSearchDialogMatchCaseLabelTextColor");
            this.SetDynamicResource(SearchDialogStatusLabelTextColorProperty, "CalvaRoSearchDialogStatusLabelTextColor");
            this.SetDynamicResource(SearchDialogSeparatorRectangleColorProperty, "CalvaRoSearchDialogSeparatorRectangleColor");
            this.SetDynamicResource(SearchDialogSearchBusyIndicatorColorProperty, "CalvaRoSearchDialogSearchBusyIndicatorColor");
            this.SetDynamicResource(SearchDialogSearchBusyIndicatorBackgroundColorProperty, "CalvaRoSearchDialogSearchBusyIndicatorBackgroundColor");
        }

        /// <summary>
        /// Required by the theme interface; nothing in this view reacts to a common theme change.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }



        #endregion
    }

}
