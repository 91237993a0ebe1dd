/*
 * Builds and drives a two-tab dialog for picking a PDF stamp, with a grid list of standard stamps
 * on one tab and custom stamps on the other. Both lists bind to a StampsData instance set as the
 * BindingContext. Tapping a stamp records the choice, shows a toast and hides the dialog.
 * Long-pressing a custom stamp marks it for deletion, and the floating button then deletes it
 * instead of opening a custom-stamp creation dialog. Any tap elsewhere clears that mark. The
 * dialog also hides the viewer's scroll indicators while it is visible.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.TabView;
using ItemTappedEventArgs = Syncfusion.Maui.ListView.ItemTappedEventArgs;

namespace Syncfusion.Maui.PdfViewer
{
    internal partial class StampViewDialog : SwipeUpView
    {
        SfTabView? tabView;

        Button? createStampButton;

        CalvaRo? pdfViewer;

        internal SfListView? StandardStampListView { get; set; }

        internal SfListView? CustomStampListView { get; set; }

        internal StampsData? StampsData { get; set; }

        /// <summary>
        /// Custom stamp currently marked by long press, or null. While it is non-null, the floating
        /// button deletes this stamp instead of opening the creation dialog.
        /// </summary>
        internal StandardStamps? EditableStamp { get; set; }

        internal bool IsAddedInView { get; set; } = false;

        /// <summary>
        /// Set from the tapped standard stamp's label text.
        /// </summary>
        internal StampType StampType { get; set; }

        /// <summary>
        /// Set together with CustomStamp when a custom stamp is tapped and no stamp is marked for
        /// deletion.
        /// </summary>
        internal StandardStamps? CustomStampData { get; set; }

        internal bool CustomStamp { get; set; }

        /// <summary>
        /// The English text is the fallback when no localized string is found.
        /// </summary>
        string standardStampText = CalvaRoResources.GetLocalizedString("StandardStamps") ?? "Standard Stamps";

        string customStampText = CalvaRoResources.GetLocalizedString("CustomStamps") ?? "Custom Stamps";

        internal StampViewDialog(CalvaRo pdfviewer)
        {
            // Theme resources are initialized before CreateStampViewDialog, because that method
            // copies the current color property values into the new controls.
            this.ApplyDynamicStyles();
            this.StampsData = new StampsData();
            // Child views inherit this context, so the "StandardStampItems" and "CustomStampItems"
            // bindings resolve against this StampsData.
            this.BindingContext = this.StampsData;
            this.pdfViewer = pdfviewer;
            this.CreateStampViewDialog();

            this.PropertyChanged += this.StampViewDialog_PropertyChanged;
        }

        /// <summary>
        /// Reacts only to "IsVisible" changes. It hides both scroll indicators of the viewer while
        /// the dialog is shown and sets them visible again when the dialog is hidden.
        /// </summary>
        private void StampViewDialog_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsVisible":
                    if (this.IsVisible)
                    {
                        // Both indicators must exist before either is touched.
                        if (this.pdfViewer!.ScrollableIndicatorStart != null && this.pdfViewer.ScrollableIndicatorEnd != null)
                        {
                            this.pdfViewer!.ScrollableIndicatorStart.IsVisible = false;
                            this.pdfViewer!.ScrollableIndicatorEnd.IsVisible = false;
                        }
                    }
                    else
                    {
                        if (this.pdfViewer?.ScrollableIndicatorStart != null && this.pdfViewer.ScrollableIndicatorEnd != null
                        && (this.pdfViewer.ScrollableIndicatorStart.IsVisible || !this.pdfViewer.ScrollableIndicatorEnd.IsVisible))
                        {
                            this.pdfViewer.ScrollableIndicatorStart.IsVisible = true;
                            this.pdfViewer.ScrollableIndicatorEnd.IsVisible = true;
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Builds the whole view tree once. The tab view gets a standard tab and a custom tab. The
        /// custom tab holds the custom list and the floating button overlaid in one grid cell. The
        /// tab view is then handed to the base view.
        /// </summary>
        private void CreateStampViewDialog()
        {
            this.tabView = new SfTabView();
            this.tabView.BackgroundColor = this.StampViewDialogBackgroundColor;
            this.tabView.TabBarHeight = ToolbarConstants.StampTabBarHeight;
            // Tablets and phones use different top margins, both taken from ToolbarConstants.
            this.tabView.Margin = DeviceInfo.Current.Idiom == DeviceIdiom.Tablet ? new Thickness(0, ToolbarConstants.StampTabViewTopMarginTablet, 0, 0) : new Thickness(0, ToolbarConstants.StampTabViewTopMarginMobile, 0, 0);
            // One style is shared by both tab items. Its visual state group switches the header
            // text color between the "Selected" and "Normal" states.
            Style tabItemStyle = new Microsoft.Maui.Controls.Style(typeof(SfTabItem));

            var selectedVisualState = new VisualState
            {
                Name = "Selected",
                Setters =
                   {
                       new Setter { Property = SfTabItem.TextColorProperty, Value = this.StampViewTabViewSelectedTabTextColor }
                   }
            };

            var normalVisualState = new VisualState
            {
                Name = "Normal",
                Setters =
                   {
                       new Setter { Property = SfTabItem.TextColorProperty, Value = this.StampViewTabViewNormalTabTextColor }
                   }
            };
            var group = new VisualStateGroup();
            group.States.Add(selectedVisualState);
            group.States.Add(normalVisualState);
            tabItemStyle.Setters.Add(new Setter
            {
                Property = VisualStateManager.VisualStateGroupsProperty,
                Value = new VisualStateGroupList { group }
            });
            SfTabItem standardTabItem = new SfTabItem
            {
                Header = this.standardStampText,
            };

            // SpanCount 2 in the layout below arranges the stamps in two columns.
            this.StandardStampListView = new SfListView
            {
                ItemSize = 40,
                HeightRequest = 260
            };
            this.StandardStampListView.SetBinding(SfListView.ItemsSourceProperty, "StandardStampItems");
            this.StandardStampListView.ItemTapped += this.StandardStampsListView_ItemTapped;
            this.StandardStampListView.ItemsLayout = new GridLayout()
            {
                SpanCount = 2,
            };
            // Each item's border size, stroke, background and label colors come from bindings on
            // the stamp item, so the look of a stamp is defined by its data.
            this.StandardStampListView.ItemTemplate = new DataTemplate(() =>
            {

                var stampBorder = new Border
                {
                    StrokeThickness = 2,
                };
                stampBorder.SetBinding(Border.StrokeProperty, "BorderColor");
                stampBorder.SetBinding(Border.HeightRequestProperty, "BorderHeight");
                stampBorder.SetBinding(Border.WidthRequestProperty, "BorderWidth");
                stampBorder.SetBinding(Border.BackgroundProperty, "BorderBackground");
                var label = new Label()
                {
                    CharacterSpacing = 0.1,
                    HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Roboto",
                };
                label.SetBinding(Label.TextProperty, "LabelText");
                label.SetBinding(Label.TextColorProperty, "LabelTextColor");
                stampBorder.Content = label;
                // This runs each time the template builds a cell. The tap handlers set
                // SelectionBackground back to transparent on the list that raised the tap.
                this.StandardStampListView.SelectionBackground = StampListViewSelectedItemBackgroundColor;
                var viewcell = new ViewCell();
                var stackLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Padding = new Thickness(19, 4, 19, 0),
                    Spacing = 0,
                    Children = { stampBorder }
                };
                viewcell.View = stackLayout;
                return viewcell;
            });
            standardTabItem.Content = this.StandardStampListView;
            standardTabItem.Style = tabItemStyle;
            SfTabItem customTabItem = new SfTabItem
            {
                Header = this.customStampText,
            };
            customTabItem.Style = tabItemStyle;
            // A tap on the custom tab header clears any pending deletion mark, through
            // CustomTabItem_Tapped.
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += this.CustomTabItem_Tapped;
            customTabItem.GestureRecognizers.Add(tapGestureRecognizer);
            Grid grid = new Grid()
            {
                Padding = new Thickness(0, 4, 0, 0)
            };
            this.CustomStampListView = new SfListView
            {
                ItemSize = 40,
                HeightRequest = 260
            };
            this.CustomStampListView.SetBinding(SfListView.ItemsSourceProperty, "CustomStampItems");
            this.CustomStampListView.ItemTapped += this.CustomStampListView_ItemTapped;
            this.CustomStampListView.ItemLongPress += this.CustomStampListView_ItemLongPress;
            this.CustomStampListView.ItemsLayout = new GridLayout()
            {
                SpanCount = 2,
            };
            // Unlike the standard template, each custom stamp is wrapped in an extra outer border
            // used as a selection frame.
            this.CustomStampListView.ItemTemplate = new DataTemplate(() =>
            {
                var stampInnerBorder = new Border
                {
                    StrokeThickness = 2,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0, 4, 0, 4),
                };
                stampInnerBorder.SetBinding(Border.StrokeProperty, "BorderColor");
                stampInnerBorder.SetBinding(Border.HeightRequestProperty, "BorderHeight");
                stampInnerBorder.SetBinding(Border.WidthRequestProperty, "BorderWidth");
                stampInnerBorder.SetBinding(Border.BackgroundProperty, "BorderBackground");
                var label = new Label()
                {
                    CharacterSpacing = 0.1,
                    HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center,
                    FontAttributes = FontAttributes.Bold,
                    FontFamily = "Roboto",
                };
                label.SetBinding(Label.TextProperty, "LabelText");
                label.SetBinding(Label.TextColorProperty, "LabelTextColor");
                stampInnerBorder.Content = label;
                // The outer frame starts transparent with zero thickness. Its Stroke and
                // StrokeThickness bindings to SelectionBorderColor and SelectionStrokeWidth let a
                // long press show a frame by changing the item's properties.
                var stampBorder = new Border
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Stroke = Colors.Transparent,
                    StrokeThickness = 0,
                    Padding = new Thickness(15, 4, 15, 4),
                    Content = stampInnerBorder
                };
                stampBorder.SetBinding(Border.StrokeProperty, "SelectionBorderColor");
                stampBorder.SetBinding(Border.StrokeThicknessProperty, "SelectionStrokeWidth");
                var viewcell = new ViewCell();
                viewcell.View = stampBorder;
                return viewcell;
            });

            // The same button serves two actions, and its glyph and background are swapped by the
            // long-press and reset handlers.
            this.createStampButton = new Button
            {
                Text = "\uE70D",
                TextColor = this.CreateStampButtonTextColor,
                Margin = new Thickness(0, 0, 16, 16),
                FontFamily = "Maui Material Assets",
                HeightRequest = 56,
                WidthRequest = 56,
                BackgroundColor = this.CreateStampButtonBackgroundColor,
                FontSize = 24,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End,
                CornerRadius = DeviceInfo.Platform == DevicePlatform.iOS ? 28 : 100,
            };

            this.createStampButton.Clicked += this.CreateStampButton_Clicked;
            // Both children share the grid's single cell. The End alignments place the button over
            // the list's bottom-right corner.
            grid.Children.Add(this.CustomStampListView);
            grid.Children.Add(this.createStampButton);
            customTabItem.Content = grid;
            this.tabView.Items.Add(standardTabItem);
            this.tabView.Items.Add(customTabItem);
            this.AddContent(this.tabView, this);
        }

        /// <summary>
        /// Clears the deletion mark and restores the button's glyph and background. It does nothing
        /// when no stamp is marked.
        /// </summary>
        private void CustomTabItem_Tapped(object? sender, TappedEventArgs e)
        {
            if (this.EditableStamp != null && this.createStampButton != null)
            {
                this.EditableStamp.SelectionBorderColor = Colors.Transparent;
                this.EditableStamp.SelectionStrokeWidth = 0;
                this.EditableStamp = null;
                this.createStampButton.Text = "\uE70D";
                this.createStampButton.BackgroundColor = this.CreateStampButtonBackgroundColor;
            }
        }

        /// <summary>
        /// Clears any previous mark first, so at most one custom stamp carries the selection frame.
        /// It then marks the pressed stamp by reference, found in CustomStampItems, and turns the
        /// button red-toned through CreateStampButtonLongPressedBackgroundColor.
        /// </summary>
        private void CustomStampListView_ItemLongPress(object? sender, ItemLongPressEventArgs e)
        {
            if (this.EditableStamp != null)
            {
                this.EditableStamp.SelectionBorderColor = Colors.Transparent;
                this.EditableStamp.SelectionStrokeWidth = 0;
                this.EditableStamp = null;
            }

            if (e?.DataItem != null && this.createStampButton != null)
            {
                this.EditableStamp = this.StampsData?.CustomStampItems.FirstOrDefault(i => i == e.DataItem as StandardStamps);
                if (this.EditableStamp != null)
                {
                    this.EditableStamp.SelectionBorderColor = this.StampViewEditableStampSelectionBorderColor;
                    // A width of 2 makes the frame visible, and the reset handlers set it back to
                    // 0.
                    this.EditableStamp.SelectionStrokeWidth = 2;
                }

                this.createStampButton.Text = "\uE70F"; // Delete icon
                this.createStampButton.BackgroundColor = this.CreateStampButtonLongPressedBackgroundColor;
            }
        }

        /// <summary>
        /// With a stamp marked, a click removes it from CustomStampItems and restores the button.
        /// Otherwise the dialog hides and the viewer raises its custom-stamp appearing event. If no
        /// handler cancels it, a creation dialog is shown. If it is cancelled, the viewer's
        /// AnnotationMode is set to None.
        /// </summary>
        private void CreateStampButton_Clicked(object? sender, EventArgs e)
        {
            if (this.EditableStamp != null && this.createStampButton != null)
            {
                this.StampsData?.CustomStampItems.Remove(this.EditableStamp);
                this.EditableStamp = null;
                this.createStampButton.Text = "\uE70D"; //add icon
                this.createStampButton.TextColor = this.CreateStampButtonTextColor;
                this.createStampButton.BackgroundColor = this.CreateStampButtonBackgroundColor;
            }
            else
            {
                // This dialog is hidden before the event is raised, so it is already hidden
                // whichever way the event ends.
                this.IsVisible = false;
                AnnotationModalViewAppearingEventArgs eventArgs = new AnnotationModalViewAppearingEventArgs(null);
                this.pdfViewer!.OnCustomStampModalViewAppearing(eventArgs);
                // Cancel is read after OnCustomStampModalViewAppearing returns, so handlers of
                // that event can veto the dialog.
                if (!eventArgs.Cancel)
                {
                    // Tablets use CustomStampViewDialog. Other devices, or a tablet whose
                    // CustomStampViewDialog is null, fall through to CustomStampViewDialogMobile.
                    if (this.pdfViewer!.CustomStampViewDialog != null && DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
                    {
                        // The dialog is added to the viewer's children only on first use, as
                        // IsAddedInView records. Later clicks just toggle its visibility.
                        if (!this.pdfViewer.CustomStampViewDialog.IsAddedInView)
                        {
                            this.pdfViewer.CustomStampViewDialog.IsAddedInView = true;
                            this.pdfViewer.Children.Add(this.pdfViewer.CustomStampViewDialog);
                            this.pdfViewer.CustomStampViewDialog.IsVisible = true;
                        }
                        else
                        {
                            this.pdfViewer.CustomStampViewDialog.IsVisible = !this.pdfViewer.CustomStampViewDialog.IsVisible;
                        }
                    }
                    else if (this.pdfViewer!.CustomStampViewDialogMobile != null)
                    {
                        if (!this.pdfViewer.CustomStampViewDialogMobile.IsAddedInView)
                        {
                            this.pdfViewer.CustomStampViewDialogMobile.IsAddedInView = true;
                            this.pdfViewer.Children.Add(this.pdfViewer.CustomStampViewDialogMobile);
                            // On first use the mobile dialog is not made visible here. Instead its
                            // entry field is given focus.
                            this.pdfViewer.CustomStampViewDialogMobile?.customStampDialogLayout?.CustomEntry?.Focus();
                        }
                        else
                        {
                            this.pdfViewer.CustomStampViewDialogMobile.IsVisible = !this.pdfViewer.CustomStampViewDialogMobile.IsVisible;
                        }
                    }
                }
                else
                    this.pdfViewer.AnnotationMode = AnnotationMode.None;
            }
        }

        /// <summary>
        /// Records the stamp type only when the item is a StandardStamps with non-null label text.
        /// The dialog is hidden in every case.
        /// </summary>
        private void StandardStampsListView_ItemTapped(object? sender, ItemTappedEventArgs e)
        {
            if (sender is SfListView listView)
                listView.SelectionBackground = Colors.Transparent;
            if (e.DataItem is StandardStamps standardStamps && standardStamps.LabelText != null)
            {
                this.StampType = standardStamps.GetStampType(standardStamps.LabelText);
                this.pdfViewer!.ShowToast(CalvaRoResources.GetLocalizedString("AddStampToastMessage") ?? "Tap to add the Stamp", LayoutOptions.Center);
            }

            this.IsVisible = false;
        }

        /// <summary>
        /// When a custom stamp is marked for deletion, a tap only clears the mark and the dialog
        /// stays open. Otherwise the tapped item becomes the chosen custom stamp and the dialog
        /// closes.
        /// </summary>
        private void CustomStampListView_ItemTapped(object? sender, ItemTappedEventArgs e)
        {
            if (sender is SfListView listView)
                listView.SelectionBackground = Colors.Transparent;
            if (this.EditableStamp != null && this.createStampButton != null)
            {
                this.EditableStamp.SelectionBorderColor = Colors.Transparent;
                this.EditableStamp.SelectionStrokeWidth = 0;
                this.EditableStamp = null;
                this.createStampButton.Text = "\uE70D"; //add icon
                this.createStampButton.TextColor = this.CreateStampButtonTextColor;
                this.createStampButton.BackgroundColor = this.CreateStampButtonBackgroundColor;
            }
            else
            {
                // The direct cast requires every item in CustomStampItems to be a StandardStamps.
                // Any other type throws InvalidCastException.
                this.CustomStampData = (StandardStamps)e.DataItem;
                this.CustomStamp = true;
                this.pdfViewer!.ShowToast(CalvaRoResources.GetLocalizedString("AddStampToastMessage") ?? "Tap to add the Stamp", LayoutOptions.Center);
                this.IsVisible = false;
            }
        }
    }
}
