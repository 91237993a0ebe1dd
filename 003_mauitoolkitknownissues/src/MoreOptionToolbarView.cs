/*
 * Builds the mobile more-options toolbar with an outline button and a print button, and reacts to
 * taps on them. The constructor creates Items before calling AddItems. AddItems turns each
 * dictionary entry into a ToolbarButtonIcon, shows it in the scrollable toolbar's leading items,
 * registers it in Items, and then subscribes the tap, touch and long-press handlers. A tap hides
 * the viewer's more-options layout and either toggles the outline view or starts printing. Touch
 * events shade the most recently touched icon while it is pressed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class MoreOptionToolbarView : Toolbar
    {
        #region Fields

        /// <summary>
        /// Set by the constructor. The tap and touch handlers dereference it with ! and rely on it
        /// being non-null.
        /// </summary>
        private CalvaRo? pdfViewer;

        /// <summary>
        /// The icon view touched last, kept so its pressed shading can be cleared when the next
        /// touch arrives.
        /// </summary>
        private View? iconView;

        private string outlineText = CalvaRoResources.GetLocalizedString("Outline") ?? "Outline";
        private string printText = CalvaRoResources.GetLocalizedString("Print") ?? "Print";

        #endregion

        #region Constructor

        public MoreOptionToolbarView(CalvaRo pdfviewer)
        {
            this.pdfViewer = pdfviewer;
            this.Name = "MoreOptionToolbar";
            this.ScrollableToolbar.Orientation = ToolbarOrientation.Horizontal;
            this.ScrollableToolbar.LeadingItems = new System.Collections.ObjectModel.ObservableCollection<Syncfusion.Maui.Core.Internals.SfToolbarItem>();
            Dictionary<string, (string, string)> toolbarItems = new Dictionary<string, (string, string)>();
            // Created before AddItems runs, because AddItems registers each button through
            // Items?., which would skip registration if Items were still null.
            this.Items = new(this, pdfviewer);
            toolbarItems.Add("Outline", (ToolbarMaterialFontName.Bookmark, outlineText));
            toolbarItems.Add("Print", (ToolbarMaterialFontName.Print, printText));
            this.AddItems(toolbarItems);
            this.ScrollableToolbar.Background = Colors.Transparent;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add icon items to the bottom Toolbar.
        /// </summary>
        /// <param name="toolbarIconsItems"></param>
        internal void AddItems(Dictionary<string, (string, string)> toolbarIconsItems)
        {
            foreach (KeyValuePair<string, (string, string)> item in toolbarIconsItems)
            {
                var toolbarItem = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2, true);
                // In right-to-left layout the icon label gets a 16 left margin; otherwise the
                // button's own margin is cleared.
                if (this.pdfViewer != null && this.pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    if (toolbarItem.IconLabel != null)
                        toolbarItem.IconLabel.Margin = new Thickness(16, 0, 0, 0);
                }
                else
                {
                    toolbarItem.Margin = new Thickness(0);
                }
                // The same ToolbarButtonIcon view is both displayed here and wrapped in the
                // ToolbarItem below, named by the dictionary key that the tap handler matches on.
                this.ScrollableToolbar.LeadingItems?.Add(new Core.Internals.SfToolbarItem() { View = toolbarItem, Name = item.Key });
                ToolbarItem moreOptionToolbarItem = new ToolbarItem(toolbarItem, item.Key);
                this.Items?.AddExistingItem(moreOptionToolbarItem);
            }
            this.ScrollableToolbar.Tapped += Toolbar_Tapped;
            this.ScrollableToolbar.Touch += MoreOption_Touch;
            this.ScrollableToolbar.LongPressed += MoreOption_LongPressed;
        }

        private void Toolbar_Tapped(object? sender, ToolbarTappedEventArgs e)
        {
            // Taps on items without a name are ignored; the name also selects the action below.
            string? name = e.NewToolbarItem?.Name;
            if (name == null)
                return;
            if (e?.NewToolbarItem?.View != null)
            {
                e.NewToolbarItem.View.SetAccessibility(name, "");
            }
            if (name.Equals("Outline"))
            {
                // Annotation mode is reset and the more-options menu hidden before the outline
                // visibility is flipped, so a tap opens a closed outline or closes an open one.
                pdfViewer!.AnnotationMode = AnnotationMode.None;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = !pdfViewer.IsOutlineViewVisible;
            }

            if (name.Equals("Print"))
            {
                pdfViewer!.AnnotationMode = AnnotationMode.None;
                if (pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                // Printing follows the same reset and hide steps before PrintDocument is called.
                pdfViewer.PrintDocument();
            }
        }

        private void MoreOption_LongPressed(object? sender, Core.Internals.ToolbarLongPressEventArgs e)
        {
        }

        private void MoreOption_Touch(object? sender, Core.Internals.ToolbarTouchEventArgs e)
        {
            // Clearing the previous view first means at most one icon tracked here stays shaded.
            // For example, pressing Print shades it, and the next non-pressed event for it returns
            // it to transparent.
            if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
            this.iconView = e?.ToolbarItem?.View;
            if (iconView != null && e?.PointerAction == PointerActions.Pressed)
            {
                iconView.BackgroundColor = pdfViewer!.MobileToolbarIconIsPressedColor;
            }
            else if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Only the hide path detaches the scrollable toolbar from the viewer's toolbar grid. Both
        /// paths set the mobile more-options layout's visibility to match.
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {
            this.ScrollableToolbar.IsVisible = isVisible;
            if (pdfViewer?.ToolbarGridView != null)
            {
                if (!isVisible)
                {
                    pdfViewer.ToolbarGridView.Children.Remove(this.ScrollableToolbar);
                }
            }
            if (pdfViewer?.MoreOptionToolbarLayoutViewMobile != null)
                pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = isVisible;
        }

        /// <summary>
        /// i is a position across the leading items, then the middle Items, then the trailing
        /// items. With 2 leading and 3 middle items: i = 1 inserts into leading at 1, i = 3 into
        /// Items at 3 - 2 = 1, and i = 6 into trailing at 6 - 2 - 3 = 1. A negative i appends to
        /// the leading items. An index beyond the trailing count makes Insert throw.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (i >= 0)
            {
                if (this.ScrollableToolbar?.LeadingItems != null && this.ScrollableToolbar.LeadingItems.Count > i)
                {
                    this.ScrollableToolbar?.LeadingItems?.Insert(i, new Core.Internals.SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (this.ScrollableToolbar?.Items != null && this.ScrollableToolbar?.LeadingItems != null && this.ScrollableToolbar.LeadingItems.Count + this.ScrollableToolbar.Items.Count > i)
                {
                    this.ScrollableToolbar?.Items?.Insert(int.Abs(i - this.ScrollableToolbar.LeadingItems.Count), new Core.Internals.SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (this.ScrollableToolbar?.Items != null && this.ScrollableToolbar?.LeadingItems != null && this.ScrollableToolbar?.TrailingItems != null)
                {
                    this.ScrollableToolbar.TrailingItems.Insert(int.Abs(i - this.ScrollableToolbar.LeadingItems.Count - this.ScrollableToolbar.Items.Count), new Core.Internals.SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name });
                }
            }
            else { this.ScrollableToolbar?.LeadingItems?.Add(new Core.Internals.SfToolbarItem() { View = toolbarItem.View, Name = toolbarItem.Name }); }
        }
        #endregion
    }
}
