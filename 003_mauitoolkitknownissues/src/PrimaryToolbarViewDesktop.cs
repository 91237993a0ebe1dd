/*
 * Builds the desktop primary toolbar of the pdf viewer and turns taps on it into viewer actions.
 * The constructor passes three name-to-kind dictionaries to AddItems, which fills the leading,
 * middle and trailing regions of ScrollableToolbar, giving undo/redo, page navigation with zoom
 * and annotations, and print, outline, search and layout. AddItems also registers each view in the
 * shared Items collection. Each item's Name is its localized text, and TopToolbar_Tapped compares
 * against that text to pick an action, such as toggling a popup or running a viewer command.
 * TopToolbar_Touch paints hover and pressed colours, Icon_PropertyChanged keeps open popups
 * aligned under their trailing icons, and every icon starts disabled until
 * EnablePrimaryToolbarIcons runs.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Primary toolbar view for Desktop
    /// </summary>
    internal class PrimaryToolbarViewDesktop : Toolbar
    {
        #region Variables

        /// <summary>
        /// The undo view of the pdf viewer toolbar.
        /// </summary>
        private string undoText = CalvaRoResources.GetLocalizedString("Undo") ?? "Undo";

        /// <summary>
        /// The redo view of the pdf viewer toolbar.
        /// </summary>
        private string redoText = CalvaRoResources.GetLocalizedString("Redo") ?? "Redo";

        /// <summary>
        /// The previous page view of the pdf viewer toolbar.
        /// </summary>
        private string previousPageText = CalvaRoResources.GetLocalizedString("PreviousPage") ?? "Previous page";

        /// <summary>
        /// The next page view of the pdf viewer toolbar.
        /// </summary>
        private string nextPageText = CalvaRoResources.GetLocalizedString("NextPage") ?? "Next page";

        /// <summary>
        /// The pdf viewer toolbar page number entry.
        /// </summary>
        private string pageNumberEntryText = CalvaRoResources.GetLocalizedString("PageNumberEntry") ?? "Page number entry";

        /// <summary>
        /// The pdf viewer toolbar page count.
        /// </summary>
        private string pageCountText = CalvaRoResources.GetLocalizedString("PageCount") ?? "Page count";

        /// <summary>
        /// The zoom mode of the pdf viewer toolbar.
        /// </summary>
        private string zoomModeText = CalvaRoResources.GetLocalizedString("ZoomMode") ?? "Zoom mode";

        /// <summary>
        /// The annotation view of the pdf viewer toolbar.
        /// </summary>
        private string annotationsText = CalvaRoResources.GetLocalizedString("Annotations") ?? "Annotations";

        /// <summary>
        /// The print view of the pdf viewer toolbar.
        /// </summary>
        private string printText = CalvaRoResources.GetLocalizedString("Print") ?? "Print";

        /// <summary>
        /// The outline view of the pdf viewer toolbar.
        /// </summary>
        private string outlineText = CalvaRoResources.GetLocalizedString("Outline") ?? "Outline";

        /// <summary>
        /// The search view of the pdf viewer toolbar.
        /// </summary>
        private string searchText = CalvaRoResources.GetLocalizedString("Search") ?? "Search";

        /// <summary>
        /// The page layout mode  view of the pdf viewer toolbar.
        /// </summary>
        private string pageLayoutModeText = CalvaRoResources.GetLocalizedString("PageLayoutMode") ?? "Page layout mode";

        /// <summary>
        /// Gets or sets the undo view.
        /// </summary>
        internal SfToolbarItem UndoView { get; set; }

        /// <summary>
        /// Gets or sets the redo view.
        /// </summary>
        internal SfToolbarItem RedoView { get; set; }

        /// <summary>
        /// Gets or sets the previous page view.
        /// </summary>
        internal View PreviousPage { get; set; }

        /// <summary>
        /// Gets or sets the next page view.
        /// </summary>
        internal View NextPage { get; set; }

        /// <summary>
        /// Gets or sets the search view.
        /// </summary>
        internal View Search { get; set; }

        /// <summary>
        /// Gets or sets the bookmark view.
        /// </summary>
        internal View Bookmark { get; set; }

        /// <summary>
        /// Gets or sets the pageview mode view.
        /// </summary>
        internal View PageViewMode { get; set; }

        /// <summary>
        /// Gets or sets the annotation icon view.
        /// </summary>
        internal View AnnotationIcon { get; set; }

        /// <summary>
        /// Gets or sets the print view.
        /// </summary>
        internal View Print { get; set; }

        /// <summary>
        /// Gets or sets the zoom in view.
        /// </summary>
        internal View ZoomIn { get; set; }

        /// <summary>
        /// Gets or sets the zoom out view.
        /// </summary>
        internal View ZoomOut { get; set; }

        /// <summary>
        /// The current pdf viewer instance.
        /// </summary>
        private CalvaRo pdfViewer;

        /// <summary>
        /// The icon view.
        /// </summary>
        private View? iconView;

        /// <summary>
        /// The page entry view.
        /// </summary>
        private CustomizedEntry pageEntry;

        /// <summary>
        /// Gets or sets the select view.
        /// </summary>
        internal SfToolbarItem SelectView { get; set; }

        /// <summary>
        /// Gets or sets the eraser view.
        /// </summary>
        internal SfToolbarItem EraserView { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrimaryToolbarViewDesktop"/> class.
        /// </summary>
        /// <param name="pdfviewer">The pdf viewer instance that acts as the parent for this toolbar.</param>
        internal PrimaryToolbarViewDesktop(CalvaRo pdfviewer)
        {
            Name = "PrimaryToolbar";
            this.pdfViewer = pdfviewer;
            // Every viewer property change reaches Pdfviewer_PropertyChanged, which refills the
            // page entry only when the user has left it empty.
            pdfviewer.PropertyChanged += Pdfviewer_PropertyChanged;
            // Both region collections must exist before AddItems runs, because AddItems adds to
            // them with ?.Add and would otherwise drop the views without any error.
            ScrollableToolbar.TrailingItems = new System.Collections.ObjectModel.ObservableCollection<SfToolbarItem>();
            ScrollableToolbar.LeadingItems = new System.Collections.ObjectModel.ObservableCollection<SfToolbarItem>();
            // Items has to be assigned before the AddItems calls, since each added view is also
            // registered through Items?.AddExistingItem.
            Items = new ToolbarItemCollection(this, pdfviewer);
            // The keys are localized display texts and become each SfToolbarItem's Name. Keys must
            // be distinct, because a duplicate key makes the collection initializer throw
            // ArgumentException.
            Dictionary<String, string> leftItemsMapping = new Dictionary<string, string>
            {
                { undoText, ToolbarMaterialFontName.Undo },
                { redoText, ToolbarMaterialFontName.Redo },
            };

            // isLeadingItems is true, so both entries go to LeadingItems, and AddItems hides undo
            // and redo as soon as they are added.
            AddItems(leftItemsMapping, true);
            // The values choose the kind of view AddItems creates. Separators and the slash label
            // have no visible text, so they take literal keys: "ZoomIconSeparator" and
            // "AnnotationSeparator" share the value "Separator" but need different keys to fit in
            // one dictionary.
            Dictionary<String, string> toolbarIconsItems = new Dictionary<string, string>
            {
                { previousPageText, ToolbarMaterialFontName.PreviousPage },
                { nextPageText, ToolbarMaterialFontName.NextPage },
                { pageNumberEntryText, "PageEntry" },
                { "PageCountSeparator", "PageCountSeparator" },
                { pageCountText, "PageCount" },
                { "ZoomIconSeparator", "Separator" },
                { zoomModeText, "ZoomPercentage" },
                { "AnnotationSeparator", "Separator" },
                { annotationsText, ToolbarMaterialFontName.Annotation },
            };

            // With both flags left at false, these entries go to the middle
            // ScrollableToolbar.Items region.
            AddItems(toolbarIconsItems);
            Dictionary<String, string> rightItemsMapping = new Dictionary<string, string>
            {
               { printText, ToolbarMaterialFontName.Print },
               { "PrintSeparator", "Separator" },
               { outlineText, ToolbarMaterialFontName.Bookmark },
               { searchText, ToolbarMaterialFontName.Search },
               { "MoreOptionSeparator", "Separator" },
               { pageLayoutModeText, ToolbarMaterialFontName.PageSettings },
            };

            // isTrailing places these entries in TrailingItems. Each one also gets the
            // Icon_PropertyChanged handler, which repositions the popups opened from search and
            // page layout.
            AddItems(rightItemsMapping, false, true);
            ScrollableToolbar.Background = pdfViewer.ToolbarDesktopBackgroundColor;
            // Tapped drives every action, while Touch only changes background colours for hover
            // and press feedback.
            ScrollableToolbar.Tapped += TopToolbar_Tapped;
            ScrollableToolbar.Touch += TopToolbar_Touch;
            ScrollableToolbar.LongPressed += TopToolbar_LongPressed;
            // Only the undo view's visibility is watched. Its changes move the previous-page
            // button, and redo's visibility is not tracked separately.
            if (UndoView != null && UndoView.View != null)
                UndoView.View.PropertyChanged += ScrollableToolbar_PropertyChanged;
            // Runs after all three regions are filled, so every created view starts with IsEnabled
            // false and shows its "Disabled" visual state where one is defined.
            DisablePrimaryToolbarIcons();
        }

        /// <summary>
        /// Event handler for PropertyChanged event.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the PropertyChanged event.</param>
        private void Pdfviewer_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A partly typed number stays untouched. Only an emptied box is refilled: if the user
            // clears it and any viewer property then changes, the text becomes the current
            // PageNumber, for example "3".
            if (pdfViewer != null && pageEntry != null && pageEntry.Text == "")
            {
                pageEntry.Text = pdfViewer.PageNumber.ToString();
            }
        }

        /// <summary>
        /// Event handler for PropertyChanged event.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the PropertyChanged event.</param>
        private void ScrollableToolbar_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Every other property change of the undo view, such as layout updates, is ignored
            // here.
            if (e.PropertyName == "IsVisible")
            {
                if (UndoView != null && UndoView.View != null)
                {
                    // The previous-page button's left margin moves between 50 when undo is shown
                    // and 140 when it is hidden. The value 140 matches the margin AddItems gives
                    // the button at creation, when undo starts hidden.
                    if (UndoView.View.IsVisible)
                    {
                        if (PreviousPage != null)
                        {
                            PreviousPage.Margin = new Thickness(50, 8, 4, 8);
                        }
                    }
                    else
                    {
                        if (PreviousPage != null)
                        {
                            PreviousPage.Margin = new Thickness(140, 8, 4, 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For adding items to the SfToolbar item.
        /// </summary>
        /// <param name="toolbarIconsItems">The items in which the toolbar items should be returned.</param>
        /// <param name="isLeadingItems">specifies whether the toolbar item needs to add in leading or not.</param>
        /// <param name="isTrailing">specifies whether the toolbar item needs to add in trailing or not.</param>
        internal void AddItems(Dictionary<string, string> toolbarIconsItems, bool isLeadingItems = false, bool isTrailing = false)
        {
            // Each dictionary entry produces exactly one view, which is placed in a region and
            // registered in Items.
            foreach (KeyValuePair<string, string> item in toolbarIconsItems)
            {
                // Returning here, rather than skipping the entry, means that when there is no
                // viewer none of the remaining entries are added.
                if (pdfViewer == null)
                {
                    return;
                }

                View? toolbarItemView;

                // The "Separator" value is checked before any key, so a separator entry becomes a
                // SeparatorView whatever its key is.
                if (item.Value.Equals("Separator"))
                {
                    toolbarItemView = new SeparatorView(true);
                    var separatorView = toolbarItemView as SeparatorView;
                    if (separatorView != null)
                        separatorView.Color = pdfViewer.PrimaryToolbarViewDesktopSeparatorColor;
                    // The 16-unit top and bottom margins keep the separator line shorter than the
                    // toolbar height.
                    toolbarItemView.Margin = new Thickness(0, 16, 0, 16);
                }
                else if (item.Key.Equals(zoomModeText))
                {
                    // The zoom item is matched by its localized key, not its value, so its value
                    // "ZoomPercentage" only serves as the argument to the dropdown view.
                    toolbarItemView = new ToolbarIconWithDropdownforZoomPercentage(item.Value);
                    var zoomView = toolbarItemView as ToolbarIconWithDropdownforZoomPercentage;
                    if (zoomView != null)
                    {
                        ZoomFactorPercentageConverter zoomPercentage = new ZoomFactorPercentageConverter();
                        // The label follows the viewer's ZoomFactor through the converter, so zoom
                        // changes made anywhere update the shown percentage without extra code
                        // here.
                        Binding binding = new Binding("ZoomFactor", source: pdfViewer);
                        binding.Converter = zoomPercentage;
                        zoomView.TextLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, binding);
                    }
                }
                else if (item.Value.Equals("PageEntry"))
                {
                    // PageEntryLayout also stores the inner entry in the pageEntry field, which
                    // the page-entry handlers and UnfocusPageEntry read.
                    toolbarItemView = PageEntryLayout();
                }
                else if (item.Value.Equals("PageCountSeparator"))
                {
                    // The "/" label sits between the page entry and the page count. Its font
                    // family is fixed here rather than taken from the viewer.
                    toolbarItemView = new Microsoft.Maui.Controls.Label
                    {
                        Margin = new Thickness(4, 16, 4, 16),
                        TextColor = pdfViewer.ToolbarDesktopTextColor,
                        FontSize = 16,
                        FontFamily = "Maui Material Assets",
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        Text = "/"
                    };
                    // The visual states fade the label to 0.5 opacity while it is disabled,
                    // matching the icons that DisablePrimaryToolbarIcons turns off.
                    var commonStates = new VisualStateGroup
                    {
                        Name = "CommonStates",
                    };

                    var normalState = new VisualState
                    {
                        Name = "Normal",
                    };
                    normalState.Setters.Add(new Setter
                    {
                        Property = Microsoft.Maui.Controls.View.OpacityProperty,
                        Value = 1
                    });

                    var disabledState = new VisualState
                    {
                        Name = "Disabled",
                    };
                    disabledState.Setters.Add(new Setter
                    {
                        Property = Microsoft.Maui.Controls.View.OpacityProperty,
                        Value = 0.5
                    });
                    commonStates.States.Add(normalState);
                    commonStates.States.Add(disabledState);

                    VisualStateManager.SetVisualStateGroups(toolbarItemView, new VisualStateGroupList() { commonStates });
                }
                else if (item.Value.Equals("PageCount"))
                {
                    toolbarItemView = new Microsoft.Maui.Controls.Label
                    {
                        Margin = new Thickness(0, 16, 16, 16),
                        TextColor = pdfViewer.ToolbarDesktopTextColor,
                        FontSize = 16,
                        FontFamily = "Maui Material Assets",
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.Center,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // The text is bound to the viewer's PageCount, so it updates by itself
                    // whenever a document with a different number of pages loads.
                    toolbarItemView.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, new Binding("PageCount", source: pdfViewer));
                    // These are the same Normal and Disabled opacity states as on the slash label.
                    // Each label gets its own group instance.
                    var commonStates = new VisualStateGroup
                    {
                        Name = "CommonStates",
                    };

                    var normalState = new VisualState
                    {
                        Name = "Normal",
                    };
                    normalState.Setters.Add(new Setter
                    {
                        Property = Microsoft.Maui.Controls.View.OpacityProperty,
                        Value = 1
                    });

                    var disabledState = new VisualState
                    {
                        Name = "Disabled",
                    };
                    disabledState.Setters.Add(new Setter
                    {
                        Property = Microsoft.Maui.Controls.View.OpacityProperty,
                        Value = 0.5
                    });
                    commonStates.States.Add(normalState);
                    commonStates.States.Add(disabledState);

                    VisualStateManager.SetVisualStateGroups(toolbarItemView, new VisualStateGroupList() { commonStates });
                }
                else if (item.Key.Equals(previousPageText))
                {
                    toolbarItemView = new ToolbarButtonIcon(item.Value);
                    // PreviousPage is kept so ScrollableToolbar_PropertyChanged can change its
                    // margin later.
                    PreviousPage = toolbarItemView;
                    // The 140 left margin matches the hidden-undo case in
                    // ScrollableToolbar_PropertyChanged, which is the state undo starts in.
                    toolbarItemView.Margin = new Thickness(140, 8, 4, 8);
                }
                else if (item.Key.Equals(nextPageText))
                {
                    toolbarItemView = new ToolbarButtonIcon(item.Value);
                    NextPage = toolbarItemView;
                    toolbarItemView.Margin = new Thickness(4, 8, 4, 8);
                }
                else
                {
                    // Every other kind value is treated as an icon glyph name, for example the
                    // undo, redo, annotation, print, bookmark, search and page settings values.
                    toolbarItemView = new ToolbarButtonIcon(item.Value);
                    toolbarItemView.Margin = new Thickness(4, 8, 4, 8);
                }

                if (ScrollableToolbar != null)
                {
                    if (isLeadingItems)
                    {
                        // The item is appended, so it is the last entry of LeadingItems, which the
                        // undo and redo lookups below rely on.
                        ScrollableToolbar.LeadingItems?.Add(new SfToolbarItem { View = toolbarItemView, Name = item.Key });
                        if (item.Key.Equals(undoText))
                        {
                            // Undo starts hidden. Because the view was already wrapped and added,
                            // this visibility change reaches the shared view in the toolbar.
                            toolbarItemView.IsVisible = false;
                            // Taking the last LeadingItems entry yields the SfToolbarItem just
                            // added for undo. The constructor later hooks its view's
                            // PropertyChanged event.
                            UndoView = (ScrollableToolbar?.LeadingItems != null) ? ScrollableToolbar.LeadingItems[ScrollableToolbar.LeadingItems.Count - 1] : null;
                        }

                        if (item.Key.Equals(redoText))
                        {
                            toolbarItemView.IsVisible = false;
                            RedoView = (ScrollableToolbar?.LeadingItems != null) ? ScrollableToolbar.LeadingItems[ScrollableToolbar.LeadingItems.Count - 1] : null;
                        }

                        if (item.Key.Equals("FileSeparator"))
                        {
                            toolbarItemView.IsVisible = false;
                        }
                    }
                    else if (isTrailing)
                    {
                        // The trailing views are kept in properties so other code can reach the
                        // search, layout, outline and print icons directly.
                        if (item.Key.Equals(searchText))
                        {
                            Search = toolbarItemView;
                        }

                        if (item.Key.Equals(pageLayoutModeText))
                        {
                            PageViewMode = toolbarItemView;
                        }

                        if (item.Key.Equals(outlineText))
                        {
                            Bookmark = toolbarItemView;
                        }

                        if (item.Key.Equals(printText))
                        {
                            Print = toolbarItemView;
                        }
                        // Layout changes to a trailing icon, such as a new X or Width after a
                        // resize, raise PropertyChanged, which lets Icon_PropertyChanged move any
                        // open popup along with it.
                        toolbarItemView.PropertyChanged += Icon_PropertyChanged;
                        ScrollableToolbar.TrailingItems?.Add(new SfToolbarItem { View = toolbarItemView, Name = item.Key });

                    }
                    else
                    {
                        if (item.Key.Equals(annotationsText))
                        {
                            AnnotationIcon = toolbarItemView;
                        }

                        ScrollableToolbar.Items?.Add(new SfToolbarItem { View = toolbarItemView, Name = item.Key });
                    }
                    // The same view object is also wrapped as a ToolbarItem in Items, so enabling,
                    // hiding or positioning it in either collection affects the one view.
                    ToolbarItem toolbarItem = new ToolbarItem(toolbarItemView, item.Key);
                    Items?.AddExistingItem(toolbarItem);
                }
            }
        }

        /// <summary>
        /// Represents the method that will handle the PropertyChanged event.
        /// </summary>
        /// <param name="sender">The target object.</param>
        /// <param name="e">Represents property change event data.</param>
        private void Icon_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // This handler fires for any property of any trailing icon, so it returns early unless
            // the search dialog is open.
            if (pdfViewer != null && pdfViewer.SearchDialog != null && pdfViewer.SearchDialog.IsVisible)
            {
                var searchIcon = ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == searchText)?.View;
                if (searchIcon != null)
                {
                    // X and Width are still 0 before the first layout pass, and placing the dialog
                    // then would leave it at the far left, so positioning is skipped.
                    if (searchIcon.X > 0 && searchIcon.Width > 0)
                    {
                        // Left margin = X + Width - dialog width, which lines the dialog's right
                        // edge up with the search icon's right edge, just below the toolbar
                        // height.
                        pdfViewer.SearchDialog.Margin = new Thickness(searchIcon.X + searchIcon.Width - ToolbarConstants.SearchDialogWidth, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
                    }
                }
            }
            // The same alignment is applied to the page layout options when they are open.
            if (pdfViewer != null && pdfViewer.ViewModeOptionsDesktop != null && pdfViewer.ViewModeOptionsDesktop.IsVisible)
            {
                var pageLayoutModeIcon = ScrollableToolbar?.TrailingItems?.FirstOrDefault(i => i.Name == pageLayoutModeText)?.View;
                if (pageLayoutModeIcon != null)
                {
                    if (pageLayoutModeIcon.X > 0 && pageLayoutModeIcon.Width > 0)
                    {
                        // 205 is the width used for the options panel. For example, an icon at X
                        // 1000 with Width 40 gives a left margin of 835, putting the panel's right
                        // edge at 1040.
                        pdfViewer.ViewModeOptionsDesktop.Margin = new Thickness(pageLayoutModeIcon.X + pageLayoutModeIcon.Width - 205, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Unfocus the page entry on list tap.
        /// </summary>
        internal void UnfocusPageEntry()
        {
            // pageEntry is null until PageEntryLayout has run, which happens only when an entry
            // with the "PageEntry" kind is added.
            if (pageEntry != null)
            {
                pageEntry.Unfocus();
            }
        }

        /// <summary>
        /// Initializes the page entry layout.
        /// </summary>
        private SfTextInputLayout PageEntryLayout()
        {
            // Sets the outlined box around the page number; the width of 58 matches the inner
            // entry, and assistive label space is turned off to keep it within the toolbar height.
            var pageEntryEditorLayout = new SfTextInputLayout()
            {
                WidthRequest = 58,
                MaximumHeightRequest = 40,
                MinimumHeightRequest = 40,
                ContainerBackground = Colors.Transparent,
                OutlineCornerRadius = 4,
                HeightRequest = 34,
                FocusedStrokeThickness = 1,
                ReserveSpaceForAssistiveLabels = false,
                Padding = new Thickness(0, -4, 0, 0),
                InputViewPadding = new Thickness(0, 0, 5, 0),
                ContainerType = ContainerType.Filled,
            };
            // Normal sets the stroke colour and full opacity, Focused switches the stroke colour,
            // and Disabled fades the box to 0.5 opacity.
            var commonStates = new VisualStateGroup
            {
                Name = "CommonStates",
            };

            var normalState = new VisualState
            {
                Name = "Normal",
            };
            // Stroke setters are added only when the viewer exists, so without a viewer the box
            // keeps its default stroke in every state.
            if (pdfViewer != null)
                normalState.Setters.Add(new Setter
                {
                    Property = SfTextInputLayout.StrokeProperty,
                    Value = pdfViewer.PrimaryToolbarViewDesktopEntryViewTextColor
                });
            normalState.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.View.OpacityProperty,
                Value = 1
            });
            var focusedState = new VisualState
            {
                Name = "Focused",
            };
            if (pdfViewer != null)
                focusedState.Setters.Add(new Setter
                {
                    Property = SfTextInputLayout.StrokeProperty,
                    Value = pdfViewer.PrimaryToolbarViewDesktopEntryViewFocusedColor
                });

            var disabledState = new VisualState
            {
                Name = "Disabled",
            };
            disabledState.Setters.Add(new Setter
            {
                Property = Microsoft.Maui.Controls.View.OpacityProperty,
                Value = 0.5
            });
            commonStates.States.Add(normalState);
            commonStates.States.Add(focusedState);
            commonStates.States.Add(disabledState);

            VisualStateManager.SetVisualStateGroups(pageEntryEditorLayout, new VisualStateGroupList() { commonStates });
            // MaxLength 4 limits input to page numbers up to 9999. The numeric keyboard does not
            // stop other characters being pasted or typed, so PageEntry_TextChanged strips them.
            pageEntry = new CustomizedEntry()
            {
                WidthRequest = 58,
                FontSize = 16,
                MaxLength = 4,
                Keyboard = Keyboard.Numeric,
                TextColor = pdfViewer?.PrimaryToolbarViewDesktopEntryViewTextColor,
                BackgroundColor = pdfViewer?.PrimaryToolbarViewDesktopEntryViewBackgroundColor,
                HorizontalTextAlignment = TextAlignment.Center,
            };

            // The text shows the viewer's PageNumber, so navigation by buttons or scrolling keeps
            // the box current.
            pageEntry.SetBinding(Microsoft.Maui.Controls.Entry.TextProperty, new Binding("PageNumber", source: pdfViewer));
            // TextChanged filters the characters while typing, and Completed, raised when the user
            // confirms, performs the navigation.
            pageEntry.TextChanged += PageEntry_TextChanged;
            pageEntry.Completed += PageEntry_Completed;
            pageEntryEditorLayout.Content = pageEntry;

            return pageEntryEditorLayout;
        }

        /// <summary>
        /// Disables the primary toolbar icons.
        /// </summary>
        internal void DisablePrimaryToolbarIcons()
        {
            // If any of the three collections is null, nothing is disabled at all, rather than
            // only the items in the collections that exist.
            if (ScrollableToolbar != null && ScrollableToolbar.TrailingItems != null && ScrollableToolbar.LeadingItems != null && ScrollableToolbar.Items != null)
            {
                // Items inserted later through AddItemInToolbar are included too, because the
                // collections are walked when this method is called.
                for (var i = 0; i < ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.TrailingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = false;
                    }
                }

                for (var i = 0; i < ScrollableToolbar.LeadingItems.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.LeadingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = false;
                    }
                }

                for (var i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.Items[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Enables the primary toolbar icons.
        /// </summary>
        internal void EnablePrimaryToolbarIcons()
        {
            // Mirror of DisablePrimaryToolbarIcons with the same all-three-collections
            // precondition, setting every view back to enabled.
            if (ScrollableToolbar != null && ScrollableToolbar.TrailingItems != null && ScrollableToolbar.LeadingItems != null && ScrollableToolbar.Items != null)
            {
                for (var i = 0; i < ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.TrailingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = true;
                    }
                }

                for (var i = 0; i < ScrollableToolbar.LeadingItems.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.LeadingItems[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = true;
                    }
                }

                for (var i = 0; i < ScrollableToolbar.Items.Count; i++)
                {
                    var toolbarItem = ScrollableToolbar.Items[i];
                    if (toolbarItem != null && toolbarItem.View != null)
                    {
                        toolbarItem.View.IsEnabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Event handler for PageEntry Completed event.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the completed event.</param>
        private void PageEntry_Completed(object? sender, EventArgs e)
        {
            // pageIndex stays 0 when the text does not parse, and 0 then fails the range check
            // below, so unparsable input takes the error path.
            int pageIndex = 0;
            int number;
            if (Int32.TryParse(pageEntry?.Text, out number))
            {
                pageIndex = number;
            }

            if (pdfViewer != null)
            {
                // Page numbers are 1-based. With PageCount 10, "7" goes to page 7, while "12", "0"
                // or an empty box resets the text to the current page and shows the error dialog.
                if (pageIndex > 0 && pageIndex <= pdfViewer.PageCount)
                    pdfViewer?.GoToPage(pageIndex);
                else
                {
                    // The text is restored before the dialog opens, so the box never keeps showing
                    // an out-of-range number.
                    if (pageEntry != null)
                        pageEntry.Text = pdfViewer.PageNumber.ToString();
                    // Both dialog strings come straight from the localized resources without a
                    // fallback text.
                    pdfViewer?.ShowPageNagivationErrorDialog(CalvaRoResources.GetLocalizedString("Error"), CalvaRoResources.GetLocalizedString("InvalidPageNumber"));
                }
            }
        }

        /// <summary>
        /// Event handler for PageEntry TextChanged event.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the text changed event.</param>
        private void PageEntry_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (pageEntry != null)
            {
                int number;
                // Text that parses as an int is kept as it is, which includes a leading minus such
                // as "-3"; PageEntry_Completed then rejects that as not greater than 0.
                if (!int.TryParse(pageEntry.Text, out number))
                {
                    // Removes every non-digit character, for example "1a2" becomes "12". Setting
                    // Text raises TextChanged again, and the digit-only text then parses and stops
                    // the repeat.
                    pageEntry.Text = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
                }
            }
        }

        #endregion

        #region Event handling
        /// <summary>
        /// Event handler for touch long pressed event.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the long pressed event.</param>
        private void TopToolbar_LongPressed(object? sender, ToolbarLongPressEventArgs e)
        {
        }

        /// <summary>
        /// Event handler for Touch event.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the Touch event.</param>
        private void TopToolbar_Touch(object? sender, ToolbarTouchEventArgs e)
        {
            // When Pdf viewer state changed, the background is applied to the view.
            // So you need to reset to the transparent color.
            if (iconView != null)
            {
                // The previously touched icon is cleared first on every event, so only the icon
                // under the pointer keeps a highlight.
                iconView.BackgroundColor = Colors.Transparent;
            }

            // The page count and slash labels are excluded, so they never get a pressed or hover
            // colour. The previous icon has already been cleared before this return.
            if (pdfViewer == null || e?.ToolbarItem != null && (e.ToolbarItem.Name.Equals(pageCountText) || e.ToolbarItem.Name.Equals("PageCountSeparator")))
            {
                return;
            }

            // The touched view is remembered so the next touch event can clear its colour.
            iconView = e?.ToolbarItem?.View;
            if (iconView != null && e != null && e.PointerAction == PointerActions.Pressed && iconView.IsEnabled)
            {
                // Pressed takes priority over hover, and disabled icons get neither colour.
                iconView.BackgroundColor = pdfViewer.DesktopToolbarIconIsPressedColor;
            }
            else if (iconView != null && iconView.IsEnabled && (e != null && (e.PointerAction == PointerActions.Entered || e.PointerAction == PointerActions.Moved)))
            {
                // Both Entered and Moved apply the hover colour, so the hover colour returns after
                // a press as soon as the pointer moves again.
                iconView.BackgroundColor = pdfViewer.DesktopToolbarIconIsHoveredColor;
            }
            else if (iconView != null && e != null && e.PointerAction == PointerActions.Exited)
            {
                // Exited clears the colour even for disabled icons.
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Event handler for toolbar tapped event.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the Tapped event.</param>
        private void TopToolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // The name is the item's localized text, so every comparison below uses the same
            // strings that AddItems used as keys.
            var name = e.NewToolbarItem?.Name;
            if (name == null || pdfViewer == null)
            {
                return;
            }

            if (e?.NewToolbarItem?.View != null)
            {
                // Each tapped view gets its name as its accessibility description, with no heading
                // level.
                e.NewToolbarItem.View.SetAccessibility(name, "", SemanticHeadingLevel.None);
            }

            // The zoom list is created on first use and then toggled. Opening it calls
            // CloseOverlayToolbar first, and closing it only hides the list.
            if (name.Equals(zoomModeText))
            {
                if (pdfViewer.PageSizeListView == null)
                {
                    pdfViewer.CreatePageSizeListView();
                }

                if (pdfViewer.PageSizeListView != null && pdfViewer.PageSizeListView.IsVisible)
                {
                    pdfViewer.PageSizeListView.IsVisible = false;
                }
                else
                {
                    pdfViewer.CloseOverlayToolbar();
                    if (pdfViewer.PageSizeListView != null)
                    {
                        pdfViewer.PageSizeListView.IsVisible = true;
                    }
                }

                if (pdfViewer.PageSizeListView != null && e?.NewToolbarItem?.View != null)
                {
                    // The list's right edge lines up with the tapped item's right edge, 8 units
                    // higher than the other popups. For example, X 500 and Width 80 give a left
                    // margin of 405 for the 175-wide list.
                    pdfViewer.PageSizeListView.Margin = new Thickness(e.NewToolbarItem.View.X + e.NewToolbarItem.View.Width - 175, ToolbarConstants.TopToolbarDesktopHeight - 8, 0, 0);
                }
            }
            // Same toggle pattern as zoom, and annotation mode is switched off first.
            if (name.Equals(pageLayoutModeText))
            {
                pdfViewer.AnnotationMode = AnnotationMode.None;
                if (pdfViewer.ViewModeOptionsDesktop == null)
                    pdfViewer.CreateViewModeListViewDesktop();
                if (pdfViewer.ViewModeOptionsDesktop != null && pdfViewer.ViewModeOptionsDesktop.IsVisible)
                {
                    pdfViewer.ViewModeOptionsDesktop.IsVisible = false;
                }
                else
                {
                    pdfViewer.CloseOverlayToolbar();
                    if (pdfViewer.ViewModeOptionsDesktop != null)
                        pdfViewer.ViewModeOptionsDesktop.IsVisible = true;
                }

                if (pdfViewer.ViewModeOptionsDesktop != null && e?.NewToolbarItem?.View != null)
                    pdfViewer.ViewModeOptionsDesktop.Margin = new Thickness(e.NewToolbarItem.View.X + e.NewToolbarItem.View.Width - 205, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
            }

            // Printing switches annotation mode off and closes the layout options, the search
            // dialog and the outline view.
            if (name.Equals(printText))
            {
                pdfViewer.AnnotationMode = AnnotationMode.None;
                pdfViewer.PrintDocument();
                if (pdfViewer.ViewModeOptionsDesktop != null)
                    pdfViewer.ViewModeOptionsDesktop.IsVisible = false;
                if (pdfViewer.SearchDialog != null)
                    pdfViewer.SearchDialog.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = false;
            }

            // From here on the branches form one else-if chain, while the zoom, layout and print
            // checks above are independent ifs.
            if (name.Equals("FilePicker"))
            {
                pdfViewer.AnnotationMode = AnnotationMode.None;
                if (pdfViewer?.FileOperationListView != null && pdfViewer.FileOperationListView.IsVisible)
                {
                    pdfViewer.FileOperationListView.IsVisible = false;
                }
                else
                {
                    pdfViewer?.CloseOverlayToolbar();
                    if (pdfViewer?.FileOperationListView != null)
                        pdfViewer.FileOperationListView.IsVisible = true;
                }

                // The file operation list is pinned to the left edge just below the toolbar, not
                // aligned to the tapped item.
                if (pdfViewer?.FileOperationListView != null)
                    pdfViewer.FileOperationListView.Margin = new Thickness(0, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
            }
            else if (name.Equals(undoText))
            {
                // Undo and redo go through the viewer's commands, passing true as the parameter.
                pdfViewer?.UndoCommand?.Execute(true);
            }
            else if (name.Equals(redoText))
            {
                pdfViewer?.RedoCommand?.Execute(true);
            }
            else if (pdfViewer != null && name.Equals(searchText))
            {
                // Search is created on first use, opened after closing other overlays, closed on a
                // second tap, and then aligned under its icon.
                pdfViewer.AnnotationMode = AnnotationMode.None;
                if (pdfViewer.SearchDialog == null)
                {
                    pdfViewer.CreateSearchDialog();
                }

                if (pdfViewer.SearchDialog != null && !pdfViewer.SearchDialog.IsVisible)
                {
                    pdfViewer.CloseOverlayToolbar();
                    if (pdfViewer.SearchDialog != null)
                        pdfViewer.SearchDialog.IsVisible = true;
                }
                else
                {
                    if (pdfViewer.SearchDialog != null)
                        pdfViewer.SearchDialog.IsVisible = false;
                }

                if (pdfViewer.SearchDialog != null && e?.NewToolbarItem?.View != null)
                    pdfViewer.SearchDialog.Margin = new Thickness(e.NewToolbarItem.View.X + e.NewToolbarItem.View.Width - ToolbarConstants.SearchDialogWidth, ToolbarConstants.TopToolbarDesktopHeight, 0, 0);
            }

            else if (name.Equals(nextPageText))
            {
                // Page stepping also goes through the viewer's commands. The page entry follows
                // through its PageNumber binding.
                pdfViewer?.GoToNextPageCommand?.Execute(true);
            }
            else if (name.Equals(previousPageText))
            {
                pdfViewer?.GoToPreviousPageCommand?.Execute(true);
            }
            else if (pdfViewer != null && name.Equals(outlineText))
            {
                // Showing the outline first hides the annotation toolbar and collapses its row to
                // 0 height.
                pdfViewer.AnnotationMode = AnnotationMode.None;
                pdfViewer.CloseOverlayToolbar();
                if (pdfViewer.SecondaryToolbarGridViewDesktop != null && pdfViewer.AnnotationsToolbarViewDesktop != null)
                {
                    pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = false;
                    pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
                }
                // The ?. only guards a null ToolbarGridView. The indexer needs at least two row
                // definitions, otherwise it throws.
                if (pdfViewer.ToolbarGridView?.RowDefinitions[1] != null)
                {
                    pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                }
                // The early return below keeps the final IsOutlineViewVisible = false from
                // cancelling this toggle.
                pdfViewer.IsOutlineViewVisible = !(pdfViewer.IsOutlineViewVisible);
                return;
            }
            else if (pdfViewer != null && name.Equals(annotationsText))
            {
                // The secondary annotation row is built once, on the first annotations tap, and
                // only when neither part exists yet.
                if (pdfViewer.SecondaryToolbarGridViewDesktop == null && pdfViewer.AnnotationsToolbarViewDesktop == null)
                {
                    pdfViewer.SecondaryToolbarGridViewDesktop = new Grid();
                    pdfViewer.SecondaryToolbarGridViewDesktop.ZIndex = 1;
                    pdfViewer.AnnotationsToolbarViewDesktop = new AnnotationsToolbarViewDesktop(pdfViewer);
                    pdfViewer.Toolbars.Add(pdfViewer.AnnotationsToolbarViewDesktop);
                    pdfViewer.AnnotationsToolbarViewDesktop.IsAddedInView = true;
                    pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.VerticalOptions = LayoutOptions.End;
                    // A 1-unit line at the bottom of the secondary row separates the annotation
                    // toolbar from the content below.
                    var separatorForAnnotationToolbar = new BoxView { HeightRequest = 1, Color = Microsoft.Maui.Graphics.Color.FromArgb("#CAC4D0"), VerticalOptions = LayoutOptions.End, ZIndex = 1 };
                    pdfViewer.SecondaryToolbarGridViewDesktop.Children.Add(pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar);
                    pdfViewer.SecondaryToolbarGridViewDesktop.Children.Add(separatorForAnnotationToolbar);
                    // Puts the secondary grid in row 1 of its parent, the row whose height is
                    // switched between 0 and 56 below.
                    pdfViewer.SecondaryToolbarGridViewDesktop.SetRow(pdfViewer.SecondaryToolbarGridViewDesktop, 1);
                    pdfViewer.ToolbarGridView?.Children.Add(pdfViewer.SecondaryToolbarGridViewDesktop);
                    // The row starts hidden because the toggle below flips it straight away, so
                    // the first tap shows it.
                    pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = false;
                    pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
                }
                if (pdfViewer.SecondaryToolbarGridViewDesktop != null && pdfViewer.AnnotationsToolbarViewDesktop != null)
                {
                    // Visibility is toggled only when both flags agree on visible. If either one
                    // is hidden, both are made visible.
                    if (pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible && pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible)
                    {
                        pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = false;
                        pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = false;
                    }
                    else
                    {
                        pdfViewer.SecondaryToolbarGridViewDesktop.IsVisible = true;
                        pdfViewer.AnnotationsToolbarViewDesktop.ScrollableToolbar.IsVisible = true;
                        // Annotation mode is reset each time the annotation toolbar is shown, so
                        // no tool is active when it opens.
                        pdfViewer.AnnotationMode = AnnotationMode.None;
                    }
                }
                if (pdfViewer.ToolbarGridView?.RowDefinitions[1] != null)
                {
                    // The row height toggles on its own between 0 and 56, separately from the
                    // visibility flags above. The two stay in step only while the height is 0
                    // exactly when the toolbar is hidden, as after the outline branch collapses
                    // both.
                    if (pdfViewer.ToolbarGridView.RowDefinitions[1].Height.Value == 0)
                    {
                        pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(56);
                    }
                    else
                    {
                        pdfViewer.ToolbarGridView.RowDefinitions[1].Height = new GridLength(0);
                    }
                }
                // Overlays are closed after the toggle, here without first checking whether the
                // toolbar was being opened or closed.
                pdfViewer.CloseOverlayToolbar();
            }
            // Every tap that reaches this point closes the outline view. Only the outline branch
            // returns before it.
            if (pdfViewer != null)
            {
                pdfViewer.IsOutlineViewVisible = false;
            }
        }

        /// <summary>
        /// Event handling to show text not found in dialog.
        /// </summary>
        /// <param name="sender">The sender object that triggers the event.</param>
        /// <param name="e">It represents event data for the No Matches Found event.</param>
        private void SearchDialog_NoMatchesFound(object? sender, EventArgs e)
        {
            // The search dialog shows its no-matches state itself; this handler only forwards the
            // event.
            if (pdfViewer != null)
            {
                pdfViewer.SearchDialog?.NotifyNoMatchesFound();
            }
        }
        #endregion

        /// <summary>
        /// For adding toolbar item visibility.
        /// </summary>
        /// <param name="isVisible">The toolbar visibility status.</param>
        internal override void ChangeVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// For adding the item in the toolbar.
        /// </summary>
        /// <param name="toolbarItem">The toolbar item to be added.</param>
        /// <param name="i">The index value in which the toolbar item needs to add.</param>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            // i is a flat position across LeadingItems, Items and TrailingItems, in that order.
            // With 2 leading and 9 middle items, i = 1 inserts into LeadingItems at 1, i = 5 into
            // Items at 3, and i = 12 into TrailingItems at 1.
            if (i >= 0)
            {
                // The comparison is strict, so i equal to LeadingItems.Count goes to the start of
                // Items rather than the end of LeadingItems.
                if (ScrollableToolbar?.LeadingItems != null && ScrollableToolbar.LeadingItems.Count > i)
                {
                    ScrollableToolbar?.LeadingItems?.Insert(i, new SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (ScrollableToolbar?.Items != null && ScrollableToolbar?.LeadingItems != null && ScrollableToolbar.LeadingItems.Count + ScrollableToolbar.Items.Count > i)
                {
                    // In this branch i is at least LeadingItems.Count, so the subtraction is never
                    // negative and Math.Abs leaves the value unchanged.
                    ScrollableToolbar?.Items?.Insert(Math.Abs(i - ScrollableToolbar.LeadingItems.Count), new SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (ScrollableToolbar?.Items != null && ScrollableToolbar?.LeadingItems != null && ScrollableToolbar?.TrailingItems != null)
                {
                    // The trailing index must not exceed TrailingItems.Count, otherwise Insert
                    // throws ArgumentOutOfRangeException.
                    ScrollableToolbar.TrailingItems.Insert(Math.Abs(i - ScrollableToolbar.LeadingItems.Count - ScrollableToolbar.Items.Count), new SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
                }
            }
            else
            {
                // A negative index appends the item to the end of the middle region.
                ScrollableToolbar?.Items?.Add(new SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
            }
        }
    }
}
