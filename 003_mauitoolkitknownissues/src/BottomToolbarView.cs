/*
 * Builds and runs the mobile PDF viewer's bottom toolbar, which holds eight annotation buttons and
 * switches the viewer into the matching annotation tool when a button is tapped. The constructor
 * creates one button per dictionary entry and adds it both to the scrollable toolbar's trailing
 * items and to the Items collection. It then disables every button, so a caller must run
 * EnableBottomToolbarIcons before they respond. Touch events highlight the pressed button, and the
 * last touched view is kept so its highlight can be cleared later. Tap events create the viewer's
 * secondary toolbars and stamp dialogs on first use, store them on the viewer, set its annotation
 * mode and hide the other mobile panels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Maui.Controls.Shapes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents the implementation for the BottomToolbar.
    /// </summary>
    internal class BottomToolbarView : Toolbar
    {
        #region Fields

        /// <summary>
        /// Viewer that owns this toolbar. It is set only in the constructor, and the handlers
        /// dereference it with the null-forgiving operator. Every secondary toolbar, dialog and
        /// annotation mode the handlers change lives on this object.
        /// </summary>
        private CalvaRo? pdfViewer;

        /// <summary>
        /// Item view touched most recently. It is kept so the next touch event can reset that
        /// view's background to transparent before it highlights another item.
        /// </summary>
        private View? iconView;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BottomToolbarView"/> class.
        /// </summary>
        /// <param name="pdfviewer">CalvaRo instance</param>
        internal BottomToolbarView(CalvaRo pdfviewer)
        {
            this.Name = "BottomToolbar";
            this.pdfViewer = pdfviewer;

            //Initialize toolbar items collection
            this.ScrollableToolbar.LeadingItems = new ObservableCollection<Core.Internals.SfToolbarItem>();
            // Both collections must exist before AddItems runs, because AddItems adds through a
            // null-conditional call that would silently skip every button if TrailingItems were
            // null.
            this.ScrollableToolbar.TrailingItems = new ObservableCollection<Core.Internals.SfToolbarItem>();

            // AddItems registers each button here as well, so the buttons can also be reached
            // through this collection by name.
            this.Items = new ToolbarItemCollection(this, pdfviewer);

            // Each key is the item name that BottomToolbar_Tapped compares against to choose a
            // branch. Each value is the icon glyph passed to ToolbarButtonIcon.
            Dictionary<string, string> toolbarIconsItems = new()
                {
                    { "TextMarkup", ToolbarMaterialFontName.TextMarkup },
                    { "FreeText", ToolbarMaterialFontName.FreeText },
                    { "Ink", ToolbarMaterialFontName.Ink },
                    { "Eraser", ToolbarMaterialFontName.Eraser },
                    { "Shape", ToolbarMaterialFontName.Shape },
                    { "Stamp", ToolbarMaterialFontName.Stamp },
                    { "Signature", ToolbarMaterialFontName.Signature },
                    { "StickyNote", ToolbarMaterialFontName.Notes }
                };

            this.AddItems(toolbarIconsItems);
            this.ScrollableToolbar.Background = this.pdfViewer.MobileToolbarBackgroundColor;

            // Tapped drives the mode switching and Touch drives the pressed highlight. Both are
            // raised by the scrollable toolbar rather than by individual buttons.
            this.ScrollableToolbar.Tapped += this.BottomToolbar_Tapped;
            this.ScrollableToolbar.Touch += this.BottomToolbar_Touch;

            // Every button starts disabled, so taps do nothing until EnableBottomToolbarIcons is
            // called.
            this.DisableBottomToolbarIcons();
        }

        /// <summary>
        /// Method to add bottom toolbar items.
        /// </summary>
        /// <param name="toolbarIconsItems">toolbarIconsItems</param>
        internal void AddItems(Dictionary<string, string> toolbarIconsItems)
        {
            // Each entry becomes a single ToolbarButtonIcon that is shared by two wrappers. The
            // SfToolbarItem carries the key as its Name so the tap handler can dispatch on it, and
            // the ToolbarItem registers the same view in Items. On a tablet the margin is 40
            // horizontally and 12 vertically; on other devices it is 12 on every side.
            foreach (KeyValuePair<string, string> item in toolbarIconsItems)
            {
                ToolbarButtonIcon toolbarButtonIcon = new ToolbarButtonIcon(item.Value, null, null);
                toolbarButtonIcon.Margin = Microsoft.Maui.Devices.DeviceInfo.Current.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Tablet ?
                    new Thickness(40, 12, 40, 12) :
                    new Thickness(12);
                this.ScrollableToolbar.TrailingItems?.Add(new Core.Internals.SfToolbarItem
                {
                    View = toolbarButtonIcon,
                    Name = item.Key
                });
                var toolbarItem = new ToolbarItem(toolbarButtonIcon, item.Key);
                this.Items?.AddExistingItem(toolbarItem);
            }
        }

        /// <summary>
        /// To disable bottom tool bar items.
        /// </summary>
        public void DisableBottomToolbarIcons()
        {
            // Only trailing items are disabled, which covers every button AddItems creates.
            // Leading and middle items keep their state, and entries without a view are skipped.
            if (this.ScrollableToolbar.TrailingItems != null)
            {
                for (int i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var toolbarItem = this.ScrollableToolbar.TrailingItems[i];
                    if (toolbarItem is not null && toolbarItem.View is not null)
                    {
                        toolbarItem.View.IsEnabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// To enable bottom tool bar items.
        /// </summary>
        public void EnableBottomToolbarIcons()
        {
            // Mirrors DisableBottomToolbarIcons and affects only the trailing items.
            if (this.ScrollableToolbar.TrailingItems != null)
            {
                for (int i = 0; i < this.ScrollableToolbar.TrailingItems.Count; i++)
                {
                    var toolbarItem = this.ScrollableToolbar.TrailingItems[i];
                    if (toolbarItem is not null && toolbarItem.View is not null)
                    {
                        toolbarItem.View.IsEnabled = true;
                    }
                }
            }
        }

        #endregion

        #region Implementation

        private void BottomToolbar_LongPressed(object sender, Core.Internals.ToolbarLongPressEventArgs e)
        {
        }

        /// <summary>
        /// Toggles item background color on touch pressed and touch released.
        /// </summary>
        private void BottomToolbar_Touch(object? sender, Core.Internals.ToolbarTouchEventArgs? e)
        {
            // The previous highlight is cleared first so that at most one item is highlighted.
            // This matters when consecutive touch events come from different items.
            if (this.iconView != null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }

            this.iconView = e?.ToolbarItem?.View;
            // Only a Pressed action paints the highlight; every other action, such as a release,
            // leaves the item transparent. For example, pressing Ink highlights it, and the
            // release that follows resets it.
            if (this.iconView != null && e?.PointerAction == Core.Internals.PointerActions.Pressed)
            {
                this.iconView.BackgroundColor = this.pdfViewer!.MobileToolbarIconIsPressedColor;
            }
            else if (this.iconView != null)
            {
                this.iconView.BackgroundColor = Colors.Transparent;
            }
        }

        /// <summary>
        /// Handles clicked event on bottom toolbar items.
        /// </summary>
        private void BottomToolbar_Tapped(object? sender, Core.Internals.ToolbarTappedEventArgs? e)
        {
            var name = e?.NewToolbarItem?.Name;
            // Taps on items without a name, or events without an item, are ignored.
            if (name is null)
            {
                return;
            }

            if (e?.NewToolbarItem?.View != null)
            {
                // Sets the tapped view's accessibility text to the item name.
                e.NewToolbarItem.View.SetAccessibility(name, "");
            }

            // The branches for TextMarkup, FreeText, Ink, Eraser, Shape and StickyNote follow one
            // pattern. Each creates its secondary toolbar once, stores it on the viewer and adds
            // it to Toolbars. It then sets the annotation mode, hides the more-options layout and
            // renders its toolbar. Finally it hides the page-settings, zoom and search panels.
            if (name.Equals("TextMarkup"))
            {
                if (this.pdfViewer!.TextMarkupToolbarViewMobile == null)
                {
                    this.pdfViewer.TextMarkupToolbarViewMobile = new TextMarkupToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.TextMarkupToolbarViewMobile);
                }

                // TextMarkup sets the mode to None instead of a tool-specific mode.
                this.pdfViewer!.AnnotationMode = AnnotationMode.None;

                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.TextMarkupToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("FreeText"))
            {
                if (this.pdfViewer!.FreeTextEditToolbarViewMobile == null)
                {
                    this.pdfViewer.FreeTextEditToolbarViewMobile = new FreeTextSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.FreeTextEditToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.FreeText;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.FreeTextEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Ink"))
            {
                if (this.pdfViewer!.InkEditToolbarViewMobile == null)
                {
                    this.pdfViewer.InkEditToolbarViewMobile = new InkSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.InkEditToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.Ink;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.InkEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Eraser"))
            {
                if (this.pdfViewer!.EraserEditToolbarViewMobile == null)
                {
                    this.pdfViewer.EraserEditToolbarViewMobile = new EraserSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.EraserEditToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.InkEraser;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.EraserEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Shape"))
            {
                if (this.pdfViewer!.ShapeAnnotationsToolbarViewMobile == null)
                {
                    this.pdfViewer.ShapeAnnotationsToolbarViewMobile = new ShapeAnnotationsToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.ShapeAnnotationsToolbarViewMobile);
                }

                // Like TextMarkup, Shape sets the mode to None instead of a shape-specific mode.
                this.pdfViewer.AnnotationMode = AnnotationMode.None;

                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.ShapeAnnotationsToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
            else if (name.Equals("Stamp"))
            {
                // Stamp differs from the other branches: it renders no secondary toolbar and hides
                // no panels. Instead it toggles the stamp dialog's visibility.
                if (this.pdfViewer!.StampEditToolbarViewMobile == null)
                {
                    this.pdfViewer.StampEditToolbarViewMobile = new StampSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.StampEditToolbarViewMobile);
                }

                // The dialog is created once, spans three rows of the toolbar grid and is added
                // hidden. IsAddedInView is set to true at creation.
                if (this.pdfViewer.StampViewDialogMobile == null)
                {
                    this.pdfViewer.StampViewDialogMobile = new StampViewDialog(this.pdfViewer);
                    this.pdfViewer.StampViewDialogMobile.IsAddedInView = true;
                    Grid.SetRowSpan(this.pdfViewer.StampViewDialogMobile, 3);
                    this.pdfViewer.ToolbarGridView?.Children.Add(this.pdfViewer.StampViewDialogMobile);
                    this.pdfViewer.StampViewDialogMobile.IsVisible = false;
                }

                // Tablets use CustomStampDialog and other devices use CustomStampDialogMobile. The
                // handler is attached only when its dialog is created, so OnCustomStampCreated is
                // never subscribed twice to the same dialog.
                if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                {
                    if (this.pdfViewer.CustomStampViewDialog == null)
                    {
                        this.pdfViewer.CustomStampViewDialog = new CustomStampDialog(this.pdfViewer);
                        this.pdfViewer.CustomStampViewDialog.CustomStampCreated += this.OnCustomStampCreated;
                    }
                }
                else
                {
                    if (this.pdfViewer.CustomStampViewDialogMobile == null)
                    {
                        this.pdfViewer.CustomStampViewDialogMobile = new CustomStampDialogMobile(this.pdfViewer);
                        this.pdfViewer.CustomStampViewDialogMobile.CustomStampCreated += this.OnCustomStampCreated;
                    }
                }

                // Creation already sets IsAddedInView to true, so this first branch runs only if
                // the flag was reset elsewhere; it then enters Stamp mode without changing
                // visibility. Otherwise each tap toggles the dialog: the first tap shows it and
                // enters Stamp mode, and the second hides it and returns to None.
                if (!this.pdfViewer.StampViewDialogMobile.IsAddedInView)
                {
                    this.pdfViewer.AnnotationMode = AnnotationMode.Stamp;
                    this.pdfViewer.StampViewDialogMobile.IsAddedInView = true;
                }
                else
                {
                    this.pdfViewer!.StampViewDialogMobile.IsVisible = !this.pdfViewer.StampViewDialogMobile.IsVisible;
                    this.pdfViewer.AnnotationMode = this.pdfViewer.StampViewDialogMobile.IsVisible ? AnnotationMode.Stamp : AnnotationMode.None;
                }
            }
            else if (name.Equals("StickyNote"))
            {
                if (this.pdfViewer!.StickyNoteEditToolbarViewMobile == null)
                {
                    this.pdfViewer.StickyNoteEditToolbarViewMobile = new StickyNoteSecondaryAnnotationToolbarView(this.pdfViewer);
                    this.pdfViewer.Toolbars?.Add(this.pdfViewer.StickyNoteEditToolbarViewMobile);
                }

                this.pdfViewer.AnnotationMode = AnnotationMode.StickyNote;
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                this.pdfViewer.RenderToolbarView(this.pdfViewer.StickyNoteEditToolbarViewMobile, true);
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }

            // Signature leaves the annotation mode unchanged and renders no secondary toolbar. The
            // viewer's toggle decides what is shown, and only the other panels are hidden here.
            if (name.Equals("Signature"))
            {
                this.pdfViewer!.ToggleSignatureViewVisibility();
                if (this.pdfViewer.MoreOptionToolbarLayoutViewMobile != null) this.pdfViewer.MoreOptionToolbarLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.PageSettingsLayoutViewMobile != null) this.pdfViewer.PageSettingsLayoutViewMobile.IsVisible = false;
                if (this.pdfViewer.ZoomModeViewMobile != null) this.pdfViewer.ZoomModeViewMobile.IsVisible = false;
                if (this.pdfViewer.SearchToolbarViewMobile != null) this.pdfViewer.SearchToolbarViewMobile.ScrollableToolbar.IsVisible = false;
            }
        }

        /// <summary>
        /// Turns the view built in a custom stamp dialog into a StandardStamps entry on the viewer.
        /// The view is captured as a screenshot, and that screenshot supplies both the image stream
        /// and the stamp's display source.
        /// </summary>
        private async void OnCustomStampCreated(object? sender, CustomStampEventArgs e)
        {
            // A missing label falls back to an empty Label, so the Text and TextColor reads below
            // work even without one.
            var customStampLabel = e?.CustomStampLabel ?? new Label();
            var stream = new MemoryStream();
            var stampImage = new StampImage();
            RoundRectangle roundRectangle = new RoundRectangle();
            roundRectangle.CornerRadius = 0;

            if (e?.StampView != null)
            {
                // Corner radius 0 is applied before the capture so the captured image has square
                // corners.
                e.StampView.StrokeShape = roundRectangle;
            }
            var screenshot = await e?.StampView?.CaptureAsync()!;
            await screenshot!.CopyToAsync(stream);
            // The stream is rewound after the copy so anything reading ImageStream starts at the
            // first byte.
            stream.Position = 0;

            stampImage.ImageStream = stream;

            // A second stream is opened from the screenshot. It feeds both the image source and
            // StampImageStream, while the memory copy serves ImageStream.
            var screenshotStream = await screenshot.OpenReadAsync();

            stampImage.Source = ImageSource.FromStream(() => screenshotStream);
            stampImage.HeightRequest = 50;
            stampImage.Aspect = Aspect.AspectFit;
            stampImage.Margin = new Thickness(5);

            // Border height is fixed at 36, the border takes the label's text colour, and the
            // border width is the captured view's width.
            this.pdfViewer!.CreatedCustomStamp = new StandardStamps()
            {
                BorderBackground = e?.StampView?.BackgroundColor,
                LabelText = customStampLabel.Text,
                LabelTextColor = customStampLabel.TextColor,
                BorderHeight = 36,
                BorderColor = customStampLabel.TextColor,
                BorderWidth = e?.StampView?.Width,
                StampImageStream = screenshotStream
            };

            // The new stamp goes into both stamp lists, for whichever of the two exists, and each
            // list is flagged as holding a custom stamp.
            this.pdfViewer.StampViewDialogMobile?.StampsData?.CustomStampItems.Add(this.pdfViewer.CreatedCustomStamp);
            if (this.pdfViewer.StampViewDialogMobile != null) this.pdfViewer.StampViewDialogMobile.CustomStamp = true;
            this.pdfViewer.CustomStampListView?.StampsData?.CustomStampItems.Add(this.pdfViewer.CreatedCustomStamp);
            if (this.pdfViewer.CustomStampListView != null) this.pdfViewer.CustomStampListView.CustomStamp = true;

            // When the event comes from a modal view, the viewer is notified that the modal is
            // closing, and the modal is then hidden.
            if (sender is View customStampModalView)
            {
                this.pdfViewer.OnCustomStampModalViewDisappearing(EventArgs.Empty);
                customStampModalView.IsVisible = false;
            }

            // The viewer is left in Stamp mode after the stamp is created.
            this.pdfViewer.AnnotationMode = AnnotationMode.Stamp;
        }

        /// <summary>
        /// To change bottom toolbar icons visibility
        /// </summary>
        /// <param name="isVisible">isVisible</param>
        internal override void ChangeVisibility(bool isVisible)
        {
            // Hiding removes the toolbar from the grid and collapses row 2 to zero height. Showing
            // only sets row 2 back to 64 units and leaves the grid's children unchanged. Both
            // paths expect the grid to have at least three rows.
            this.ScrollableToolbar.IsVisible = isVisible;
            if (this.pdfViewer?.ToolbarGridView != null)
            {
                if (!isVisible)
                {
                    this.pdfViewer.ToolbarGridView.Children.Remove(this.ScrollableToolbar);
                    this.pdfViewer.ToolbarGridView.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Absolute);
                }
                else
                {
                    this.pdfViewer.ToolbarGridView.RowDefinitions[2].Height = new GridLength(64, GridUnitType.Absolute);
                }
            }
        }

        /// <summary>
        /// The index i counts across leading items, then middle Items, then trailing items. For
        /// example, with 2 leading and 3 middle items: i=1 inserts at leading[1], i=3 inserts at
        /// Items[3-2]=Items[1], and i=6 inserts at trailing[6-2-3]=trailing[1]. A negative i
        /// appends to the trailing items.
        /// </summary>
        internal override void AddItemInToolbar(ToolbarItem toolbarItem, int i)
        {
            if (i >= 0)
            {
                if (this.ScrollableToolbar?.LeadingItems != null && this.ScrollableToolbar.LeadingItems.Count > i)
                {
                    this.ScrollableToolbar?.LeadingItems?.Insert(
                        i,
                        new Core.Internals.SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (this.ScrollableToolbar?.Items != null && this.ScrollableToolbar?.LeadingItems != null &&
                         this.ScrollableToolbar.LeadingItems.Count + this.ScrollableToolbar.Items.Count > i)
                {
                    // In this branch i is at least the leading count, so the value passed to
                    // Math.Abs is never negative.
                    this.ScrollableToolbar?.Items?.Insert(
                        Math.Abs(i - this.ScrollableToolbar.LeadingItems.Count),
                        new Core.Internals.SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
                }
                else if (this.ScrollableToolbar?.Items != null && this.ScrollableToolbar?.LeadingItems != null &&
                         this.ScrollableToolbar?.TrailingItems != null)
                {
                    // The position is the index left over after subtracting the leading and middle
                    // counts. This branch also runs when leading and middle are both empty, in
                    // which case it inserts directly at i.
                    this.ScrollableToolbar.TrailingItems.Insert(
                        Math.Abs(i - 
                        this.ScrollableToolbar.LeadingItems.Count - 
                        this.ScrollableToolbar.Items.Count),
                        new Core.Internals.SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
                }
            }
            else
            {
                this.ScrollableToolbar?.TrailingItems?.Add(
                    new Core.Internals.SfToolbarItem { View = toolbarItem.View, Name = toolbarItem.Name });
            }
        }

        #endregion
    }
}
