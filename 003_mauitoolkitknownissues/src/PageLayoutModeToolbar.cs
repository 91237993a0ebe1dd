/*
 * Builds the mobile toolbar that switches the viewer between continuous and single-page layout.
 * AddItems creates one ToolbarButtonIcon per entry, shows it in the leading items, and registers
 * it in Items when that collection exists. It also shades the continuous-page button as the
 * initial choice. A tap hides the viewer's more-options, page-settings, zoom-mode and outline
 * views, then sets PageLayoutMode and shades the tapped button. The touch handler shares iconView
 * with that initial selection, so the first touch clears the shading AddItems gave the
 * continuous-page button.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Syncfusion.Maui.Core.Internals;

namespace Syncfusion.Maui.PdfViewer
{
    internal class PageLayoutModeToolbar : Toolbar
    {
        #region Fields

        /// <summary>
        /// Set once in the constructor; the handlers and AddItems skip their viewer-dependent work
        /// when it is null.
        /// </summary>
        private CalvaRo? pdfViewer;

        /// <summary>
        /// Holds the icon view currently shaded, whether by the initial selection in AddItems or by
        /// the last touch, so it can be cleared before another is shaded.
        /// </summary>
        private View? iconView;

        private ToolbarItem? selectedToolbarItem;

        /// <summary>
        /// Reused for each entry inside AddItems; after the loop it refers to the last item
        /// created.
        /// </summary>
        ToolbarItem? pdfViewerToolbarItem;

        private string continuousPageText = CalvaRoResources.GetLocalizedString("ContinuousPage") ?? "Continuous page";
        private string pageByPageText = CalvaRoResources.GetLocalizedString("PageByPage") ?? "Page by page";

        #endregion

        #region Constructor

        internal PageLayoutModeToolbar(CalvaRo pdfviewer)
        {
            pdfViewer = pdfviewer;
            this.Name = "PageSettingsToolbar";
            this.ScrollableToolbar.Orientation = ToolbarOrientation.Horizontal;
            this.ScrollableToolbar.LeadingItems = new System.Collections.ObjectModel.ObservableCollection<Syncfusion.Maui.Core.Internals.SfToolbarItem>();
            Dictionary<string, (string, string)> toolbarItems = new Dictionary<string, (string, string)>();
            toolbarItems.Add("ContinuousPage", (ToolbarMaterialFontName.ContinuousPage, continuousPageText));
            toolbarItems.Add("PageByPage", (ToolbarMaterialFontName.SinglePage, pageByPageText));
            this.AddItems(toolbarItems);
            this.ScrollableToolbar.Background = Colors.Transparent;
            this.ScrollableToolbar.Tapped += ScrollableToolbar_Tapped;
            this.ScrollableToolbar.Touch += ScrollableToolbar_Touch;
        }

        #endregion

        #region Methods

        private void ScrollableToolbar_Touch(object? sender, Core.Internals.ToolbarTouchEventArgs e)
        {
            if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
            this.iconView = e?.ToolbarItem?.View;
            // Pressed events shade the touched icon with the viewer's layout-mode selection color.
            // Any other pointer action, or a missing viewer, leaves it transparent.
            if (iconView != null && e != null && e.PointerAction == PointerActions.Pressed && pdfViewer != null)
            {
                iconView.BackgroundColor = pdfViewer.PageLayoutModeSelectionColor;
            }
            else if (iconView != null)
            {
                iconView.BackgroundColor = Colors.Transparent;
            }
        }

        #region AddItems

        /// <summary>
        /// Add icon items to the bottom Toolbar.
        /// </summary>
        /// <param name="toolbarIconsItems"></param>
        internal void AddItems(Dictionary<string, (string, string)> toolbarIconsItems)
        {
            foreach (KeyValuePair<string, (string, string)> item in toolbarIconsItems)
            {
                var toolbarItem = new ToolbarButtonIcon(item.Value.Item1, item.Value.Item2, true);
                // Right-to-left layout gives the icon label a 16 left margin; otherwise the
                // button's own margin is zeroed.
                if (pdfViewer != null && pdfViewer.FlowDirection == FlowDirection.RightToLeft)
                {
                    if (toolbarItem.IconLabel != null)
                        toolbarItem.IconLabel.Margin = new Thickness(16, 0, 0, 0);
                }
                else
                {
                    toolbarItem.Margin = new Thickness(0);
                }
                this.ScrollableToolbar.LeadingItems?.Add(new Core.Internals.SfToolbarItem() { View = toolbarItem, Name = item.Key });
                pdfViewerToolbarItem = new ToolbarItem(toolbarItem, item.Key);
                // Continuous page is treated as the starting selection. Its view is cast to Border
                // and, if that succeeds, shaded with the pressed color and stored in iconView.
                if (item.Key == "ContinuousPage")
                {
                    selectedToolbarItem = pdfViewerToolbarItem;
                    iconView = pdfViewerToolbarItem.View as Border;
                    if (iconView != null && pdfViewer != null)
                    {
                        iconView.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                    }
                }
                // Items?. skips registration when Items has not been assigned.
                this.Items?.AddExistingItem(pdfViewerToolbarItem);
            }
        }

        #endregion



        private void ScrollableToolbar_Tapped(object? sender, Core.Internals.ToolbarTappedEventArgs e)
        {
            string? name = e.NewToolbarItem?.Name;
            // Unnamed items and a missing viewer end the handler before any view changes.
            if (name == null || pdfViewer == null)
                return;
            if(e?.NewToolbarItem?.View != null)
            {
                e.NewToolbarItem.View.SetAccessibility(name, "");
            }
            // Both branches first hide the other mobile pop-ups and the outline, then set the
            // layout mode and shade the tapped view with the pressed color.
            if (name.Equals("ContinuousPage"))
            {
                if(pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if(pdfViewer.PageSettingsLayoutViewMobile != null)
                    pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if(pdfViewer.ZoomModeViewMobile != null)
                    pdfViewer.ZoomModeViewMobile.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = false;                              
                // Continuous maps to PageLayoutMode.Continuous, while the page-by-page branch
                // below sets PageLayoutMode.Single.
                pdfViewer.PageLayoutMode = PageLayoutMode.Continuous;
                if(e?.NewToolbarItem?.View != null)
                {
                    e.NewToolbarItem.View.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                }
            }
            if (name.Equals("PageByPage"))
            {
                if(pdfViewer.MoreOptionToolbarLayoutViewMobile != null)
                    pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if(pdfViewer.PageSettingsLayoutViewMobile != null)
                    pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if(pdfViewer.ZoomModeViewMobile != null)
                    pdfViewer.ZoomModeViewMobile.IsVisible = false;
                pdfViewer.IsOutlineViewVisible = false;   
                pdfViewer.PageLayoutMode = PageLayoutMode.Single;
                if (e?.NewToolbarItem?.View != null)
                {
                    e.NewToolbarItem.View.BackgroundColor = pdfViewer.MobileToolbarIconIsPressedColor;
                }                               
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Left empty, so visibility changes requested through the base Toolbar do nothing to this
        /// toolbar.
        /// </summary>
        internal override void ChangeVisibility(bool isVisible)
        {           
        }

        /// <summary>
        /// Maps one flat index across leading, middle and trailing items. With 1 leading and 2
        /// middle items: i = 0 goes to leading at 0, i = 2 to Items at 2 - 1 = 1, and i = 3 to
        /// trailing at 3 - 1 - 2 = 0. A negative i is appended to the leading items.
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
