using System;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.Core.Internals;
using Syncfusion.Maui.Themes;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents a PDF Viewer control that allows you to view and interact with PDF documents.
    /// </summary>
    /// <remarks>
    /// The <see cref="CalvaRo"/> control provides various functionalities such as navigating pages,
    /// performing annotations, searching, adding form fields, and capturing user input through signature pads and date inputs.
    /// </remarks>
    public partial class CalvaRo : SfView, ITouchListener, IThemeElement
    {
        private void CreateComboBoxListDialog(ComboBoxFormField comboBoxField)
        {
            comboBoxFormFieldListDialog = new ComboBoxFormFieldListDialog(comboBoxField, Height);
            comboBoxFormFieldListDialog.CloseRequested += ComboBoxItemMobile_CloseRequested;
        }

        /// <summary>
        /// Handles the transition to the Continuous Page View Mode.
        /// </summary>
        internal void SwitchToContinousPageViewMode()
        {
            if (m_viewportManager != null && DocumentView != null)
            {
                m_viewportManager.IsSinglePageView = false;
                //Uwp-9476 - When the zoom percentage is set to a value other than 100 and
                //PageLayoutMode is switched between SingleView to ContinuousView, The text
                //area highlighted as half in SearchText()
                m_viewportManager.UpdateZoomData(1);
                ZoomFactor = m_viewportManager.ZoomFactor;
                m_textInfoManager?.ClearSelectionInfo();
                DocumentView.RemoveTextSelection();
                AddExistingScrollView();
                RenderCurrentPage();
                DocumentView?.WireSelectionEvents();
                SinglePageViewContainer?.UnwireSelectionAndTextSearchEvents();
                //UWP-9660 - To navigate to the searched result page when searching in interval mode
                //after changing the layout mode from single view to continuous scrolling layout
                PreserveSearchedTextInContinousLayout();
            }
        }

        /// <summary>
        /// Adds the existing scroll view in continuous page view mode.
        /// </summary>
        private void AddExistingScrollView()
        {
            if (SinglePageViewContainer != null && ScrollView != null && DocumentView != null)
            {
                ScrollViewGridMobile?.Children?.Remove(SinglePageViewContainer);
                ScrollViewGridMobile?.Children?.Add(ScrollView);
                UnLoadAndReloadScrollView();
                if (SinglePageScrollHeadView != null)
                    ScrollViewGridMobile?.Children?.Remove(SinglePageScrollHeadView);
                if(ScrollHeadView != null)
                    ScrollViewGridMobile?.Children?.Add(ScrollHeadView);
                ScrollHeadView?.CanShow(ShowScrollHead);
            }
        }

        /// <summary>
        /// Unloads the scroll view associated with a page.
        /// </summary>
        private void UnLoadAndReloadScrollView()
        {
            DocumentView?.Unload();
            var documentSize = new Size();
            if (m_documentManager != null)
                documentSize = m_documentManager.GetDocumentSize();

            DispatcherUtils.Dispatch(this, () =>
            {
                DocumentView?.SizeTo(documentSize.Width, documentSize.Height);
                ScrollView?.UpdateContentSize(documentSize.Width, documentSize.Height);
                UpdateExtentDimensions();
            });
        }

        /// <summary>
        /// Renders the current page in the PDF viewer.
        /// </summary>
        private void RenderCurrentPage()
        {
            if (m_viewportManager != null)
            {
                if (PageNumber == 0)
                    GoToPage(PageNumber + 1);
                else
                    GoToPage(PageNumber);
                if (ScrollView != null)
                    ScrollView.ScrollChanged += ScrollView.OnScrollChanged;
            }
        }

        /// <summary>
        /// Preserves the searched text in continuous layout mode.
        /// </summary>
        private void PreserveSearchedTextInContinousLayout()
        {
            if (m_textSearchManager != null)
            {
                DocumentView?.AssignTextSearchManager(m_textSearchManager);
                if (m_textSearchManager.SearchResults != null)
                {
                    DocumentView?.InvokeMatchingTextChanged();
                    for (int i = 0; i < DocumentView?.Children.Count; i++)
                    {
                        if (DocumentView.Children[i] is PdfPageView pdfPageView)
                        {
                            pdfPageView.InvokeContentRendered();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Triggers events
        /// </summary>
        private void TriggerEvents()
        {
            if (SinglePageViewContainer != null)
            {
                for (int i = 0; i < SinglePageViewContainer.Pages.Length; i++)
                {
                    var pdfPageView = SinglePageViewContainer.Pages[i];
                    if (pdfPageView != null)
                    {
                        if (pdfPageView.PresentedContent != null)
                        {
                            pdfPageView.PresentedContent.Tapped += OnScrollViewTapped;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the transition to Single Page View Mode.
        /// </summary>
        private void SwitchToSinglePageViewMode()
        {
            if (m_isControlLoaded)
            {
                if (ScrollView != null && DocumentView != null && SinglePageViewContainer == null)
                {
                    m_textInfoManager?.ClearSelectionInfo();
                    DocumentView.RemoveTextSelection();
                    AddSinglePageViewContainer();
                    TriggerEvents();
                    AddScrollHeadForSinglePageLayout();
                    InitiateSinglePage();
                    RequestPagesAndRenderContent();
                }
                else
                {
                    //Bug #916097
                    //Bug description: Switched to Continuous view by using Navigation bar and opened other document.
                    //Cause:Once after the document loaded, PageViewMode and other changes called PageLayoutModeChanged.
                    //Then by opening the other document the same method called with the condition of
                    //SinglePageViewContainer == null. So, used other condition to get called.

                    if (SinglePageViewContainer != null && m_viewportManager != null)
                    {
                        m_viewportManager.IsSinglePageView = true;
                        AddSinglePageViewContainer();
                        AddScrollHeadForSinglePageLayout();
                        RequestPagesAndRenderContent();
                    }
                }
                SinglePageScrollHeadView?.ChangeScrollHeadX();
                DocumentView?.UnwireSelectionAndTextSearchEvents();
                SinglePageViewContainer?.WireSelectionEvents();
                PreserveSearchedTextInSinglePageLayout();
            }
            else
                m_pageLayoutModeRequest = Maui.PdfViewer.PageLayoutMode.Single;
        }

        /// <summary>
        /// Requests various pages and render the current page as head.
        /// </summary>
        private void RequestPagesAndRenderContent()
        {
            if (m_viewportManager != null)
            {
                if (ScrollView != null)
                    m_viewportManager.UpdateScrollData(0, 0, ScrollView.ViewportWidth, ScrollView.ViewportHeight);
                else
                    m_viewportManager.SetScrollDataForSinglePageView(0, 0);
                SinglePageViewContainer?.Intialize(m_viewportManager.CurrentPageNumber);
            }
        }

        /// <summary>
        /// Preserves the searched text in single page layout mode.
        /// </summary>
        private void PreserveSearchedTextInSinglePageLayout()
        {
            if (m_textSearchManager != null)
            {
                SinglePageViewContainer?.AssignTextSearchManager(m_textSearchManager);
                if (m_textSearchManager.SearchResults != null)
                {
                    SinglePageViewContainer?.InvokeMatchingTextChanged();
                    for (int i = 0; i < SinglePageViewContainer?.Pages.Length; i++)
                    {
                        SinglePageScrollView? singlePageView = SinglePageViewContainer.Pages[i];
                        if (singlePageView != null)
                        {
                            PdfPageView? pdfPageView = singlePageView.Content as PdfPageView;
                            pdfPageView?.InvokeContentRendered();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the scroll head for single page layout
        /// </summary>
        private void AddScrollHeadForSinglePageLayout()
        {
            if (ScrollHeadView != null)
                ScrollViewGridMobile?.Remove(ScrollHeadView);
            if (SinglePageScrollHeadView == null)
            {
                SinglePageScrollHeadView = CreateScrollHeadView();
                ScrollViewGridMobile?.Children?.Add(SinglePageScrollHeadView);
            }
            else
                ScrollViewGridMobile?.Children?.Add(SinglePageScrollHeadView);
            SinglePageScrollHeadView?.CanShow(ShowScrollHead);
        }

        /// <summary>
        /// Adds the single page view container.
        /// </summary>
        private void AddSinglePageViewContainer()
        {
            if (ScrollView != null)
            {
                ScrollView.ScrollChanged -= ScrollView.OnScrollChanged;
                ScrollViewGridMobile?.Children?.Remove(ScrollView);
                if (SinglePageViewContainer == null)
                {
                    SinglePageViewContainer = new SinglePageViewContainer(ScrollView.Width, ScrollView.Height, MinZoomFactor, MaxZoomFactor, this);
                    ScrollViewGridMobile?.Children?.Add(SinglePageViewContainer);
                }
                else
                    ScrollViewGridMobile?.Children?.Add(SinglePageViewContainer);
                WirePanZoomListernerOnTouch();
            }
        }

        /// <summary>
        /// Wires the pan zoom lister on touch event
        /// </summary>
        private void WirePanZoomListernerOnTouch()
        {
#if WINDOWS || MACCATALYST
            var nativePlatformView = SinglePageViewContainer?.Handler;
            if (nativePlatformView != null)
            {
                var viewHandler = nativePlatformView as ViewHandler;
                if (viewHandler != null)
                {
                    SinglePagePanZoomListener = new Syncfusion.Maui.Core.PlatformTouchListener(viewHandler.VirtualView);
                    SinglePagePanZoomListener.RegisterTouchEvent(viewHandler.VirtualView);
                    SinglePagePanZoomListener.Listener = this;
                }
            }
#endif
        }

        /// <summary>
        /// Initiates single page view
        /// </summary>
        private void InitiateSinglePage()
        {
            if (SinglePageViewContainer != null && DocumentView != null)
            {
                SinglePageViewContainer.AssignViewportManager(m_viewportManager);
                SinglePageViewContainer.AssignDocumentManager(m_documentManager);
                SinglePageViewContainer?.AssignTextInfoManager(m_textInfoManager);
                SinglePageViewContainer?.Activate();
            }
        }

        /// <summary>
        /// This is an event handler which triggers when button of ComboBoxFormFieldItemMobile is pressed.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void ComboBoxItemMobile_CloseRequested(object? sender, EventArgs e) => CloseDialog(comboBoxFormFieldListDialog);

        /// <summary>
        /// Handles the CloseRequested event of the MessageDialog control.
        /// </summary>
        private void MessageDialog_CloseRequested(object? sender, EventArgs e) => CloseDialog(messageDialog);

        /// <summary>
        /// Handles the CloseRequested event of the PageNavigationErrorMessageDialog control.
        /// </summary>
        private void PageNavigationErrorMessageDialog_CloseRequested(object? sender, EventArgs e) => CloseDialog(pageNavigationErrorMessage);

        /// <summary>
        /// This is an event handler which triggers when button of ListBoxFormFieldItemMobile is pressed.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void ListBoxItemMobile_CloseRequested(object? sender, EventArgs e) => CloseDialog(listBoxFormFieldListDialog);

        /// <summary>
        /// Creates the scroll view for the PDF document viewer.
        /// </summary>
        /// <returns>An instance of <see cref="SfInteractiveScrollViewExt"/>.</returns>
        private SfInteractiveScrollViewExt CreateScrollView()
        {
            var scrollView = new SfInteractiveScrollViewExt()
            {
                MinZoomFactor = MinZoomFactor,
                MaxZoomFactor = MaxZoomFactor,
            };

            var scrollYBinding = new Binding(nameof(SfInteractiveScrollViewExt.ScrollY), source: scrollView);
            SetBinding(VerticalOffsetProperty, scrollYBinding);

            var scrollXBinding = new Binding(nameof(SfInteractiveScrollViewExt.ScrollX), source: scrollView);
            SetBinding(HorizontalOffsetProperty, scrollXBinding);

            var backgroundColorBinding = new Binding(nameof(BackgroundColor), source: this);
            scrollView.SetBinding(BackgroundColorProperty, backgroundColorBinding);

            AbsoluteLayout.SetLayoutBounds(scrollView, new Rect
            {
                Width = AbsoluteLayout.AutoSize,
                Height = AbsoluteLayout.AutoSize
            });

            return scrollView;
        }

        /// <summary>
        /// Handles changes to the annotation mode.
        /// </summary>
        /// <param name="annotationMode">The new AnnotationMode to handle.</param>
        internal void OnAnnotationModeChanged(AnnotationMode annotationMode)
        {
            if (annotationMode == AnnotationMode.None)
            {
                if (BottomToolbarViewMobile?.ScrollableToolbar != null)
                    BottomToolbarViewMobile.ScrollableToolbar.IsVisible = true;
                if (TopToolbarMobile?.ScrollableToolbar != null)
                    TopToolbarMobile.ScrollableToolbar.IsVisible = true;
                if (SliderToolbarViewMobile?.FixedToolbarView != null)
                {
                    if (SliderToolbarViewMobile.FixedToolbarView.IsVisible)
                    {
                        //Hide slider toolbar
                        SliderToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    }
                }
                if (ColorToolbarViewMobile?.FixedToolbarView != null && ColorToolbarViewMobile != null)
                {
                    //Hide color toolbar
                    ColorToolbarViewMobile.FixedToolbarView.IsVisible = false;
                    ColorToolbarViewMobile.IsFillColorToolbarVisible = false;
                    ColorToolbarViewMobile.IsStrokeColorToolbarVisible = false;
                }
                if (StickyNoteIconsViewMobile != null)
                {
                    if (StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible)
                    {
                        //hide sticky note icons toolbar
                        StickyNoteIconsViewMobile.ScrollableToolbar.IsVisible = false;
                    }
                }
                if (StampViewDialogMobile != null)
                {
                    if (StampViewDialogMobile.IsVisible)
                    {
                        StampViewDialogMobile.IsVisible = false;
                    }
                }
                if(StampViewDialogMobile != null)
                    StampViewDialogMobile.CustomStamp = false;
            }
            if (annotationMode == AnnotationMode.Square)
            {
                RenderToolbarView(RectangleEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Circle)
            {
                RenderToolbarView(CircleEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Line)
            {
                RenderToolbarView(LineEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Arrow)
            {
                RenderToolbarView(ArrowEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Ink)
            {
                RenderToolbarView(InkEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.InkEraser)
            {
                RenderToolbarView(EraserEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Highlight)
            {
                RenderToolbarView(HighlightEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Underline)
            {
                RenderToolbarView(UnderlineEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.StrikeOut)
            {
                RenderToolbarView(StrikeOutEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Squiggly)
            {
                RenderToolbarView(SquigglyEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Polyline)
            {
                RenderToolbarView(PolylineEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Polygon)
            {
                RenderToolbarView(PolygonEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.FreeText)
            {
                RenderToolbarView(FreeTextEditToolbarViewMobile, true);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.StickyNote)
            {
                RenderToolbarView(StickyNoteEditToolbarViewMobile, true);
                ShowToast(CalvaRoResources.GetLocalizedString("AddStickyNoteToastMessage"), LayoutOptions.Center);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Stamp)
            {
                if (StampViewDialogMobile != null && !StampViewDialogMobile.IsAddedInView)
                {
                    StampViewDialogMobile.IsAddedInView = true;
                    ToolbarGridView?.Children.Add(StampViewDialogMobile);
                }
                else if (StampViewDialogMobile != null && ShowToolbars)
                {
                    StampViewDialogMobile.IsVisible = true;
                }
                if (BottomToolbarViewMobile != null)
                    BottomToolbarViewMobile.ScrollableToolbar.IsVisible = true;
            }
            if (annotationMode == AnnotationMode.FreeText)
            {
                ShowToast(CalvaRoResources.GetLocalizedString("AddFreeTextToastMessage"), LayoutOptions.Center);
                if (StampViewDialogMobile != null)
                    StampViewDialogMobile.IsVisible = false;
            }
            if (annotationMode == AnnotationMode.Signature)
            {
                ShowSignatureDialog(null);
            }
            else
            {
                CloseSignatureDialog();
                if (annotationMode != AnnotationMode.None)
                    SignatureHelper.CurrentSignatureItem = null;
            }
            if (StickyNoteDialog != null && StickyNoteDialog.IsOpen)
                CloseDialog(StickyNoteDialog);

            CloseComboBoxListView();
            UnfocusFormFields();

            if (annotationMode == AnnotationMode.InkEraser)
            {
                eraserPointer = new InkEraserView(AnnotationSettings.InkEraser.Thickness);
                eraserPointer.InputTransparent = true;
                eraserPointer.IsVisible = false;
                Children.Add(eraserPointer);
                EnableTextSelection = false;
                DisableOrEnableSinglePagePanMode(false);
            }
            else if (annotationMode != AnnotationMode.InkEraser && annotationsLoader?.AnnotationMode == AnnotationMode.InkEraser)
            {
                var eraser = eraserPointer;
                DispatcherUtils.Dispatch(this, () =>
                {
                    if (eraser != null)
                        Children.Remove(eraser);
                });
                eraserPointer = null;
                EnableTextSelection = true;
                DisableOrEnableSinglePagePanMode(true);
            }

            if (SelectedAnnotation != null)
                DeselectAnnotation(SelectedAnnotation);

            if (annotationsLoader != null)
            {
                DispatcherUtils.Dispatch(this, () =>
                {
                    annotationsLoader.AnnotationMode = annotationMode;
                    if (annotationsLoader.AnnotationMode != AnnotationMode.None
                        && !annotationsLoader.IsTextMarkupAnnotationMode
                        && annotationsLoader.AnnotationMode != AnnotationMode.InkEraser
                        && annotationsLoader.AnnotationMode != AnnotationMode.FreeText
                        && !annotationsLoader.IsInkModeWithStylus
                        && annotationsLoader.AnnotationMode != AnnotationMode.Stamp
                        && annotationsLoader.AnnotationMode != AnnotationMode.StickyNote)
                        RestrictOrAllowZoom(false);
                    else
                    {
                        RestrictOrAllowZoom(true);

                        if (AnnotationSettings.Ink.IsStylusModeWithStylusTouch)
                            AnnotationSettings.Ink.IsStylusModeWithStylusTouch = false;
                    }
                });
            }
        }

        /// <summary>
        /// Toggles the visibility of the signature view.
        /// </summary>
        internal void ToggleSignatureViewVisibility()
        {
            if (signatureViewOverlay == null || signatureViewOverlay.Parent == null)
            {
                ShowSignatureListDialog();
            }
            else
            {
                CloseSignatureDialog();
            }
        }

        /// <summary>
        /// Handles changes to the page layout mode.
        /// </summary>
        /// <param name="pageViewMode">The new PageLayoutMode to handle.</param>
        internal void OnPageLayoutModeChanged(PageLayoutMode pageViewMode)
        {
            if (pageViewMode == PageLayoutMode.Single)
            {
                SwitchToSinglePageViewMode();
            }
            else if (pageViewMode == PageLayoutMode.Continuous)
            {
                SwitchToContinousPageViewMode();
            }
            if (annotationsLoader != null)
                annotationsLoader.PageLayoutMode = pageViewMode;
        }

        /// <summary>
        /// Adjusts the zoom level of the PDF viewer to match the specified zoom mode.
        /// </summary>
        /// <param name="zoomMode">The desired zoom mode.</param>
        internal void AdjustZoomForZoomMode(ZoomMode zoomMode)
        {
            IsZoomModeChanging = true;
            var pageSize = GetCurrentPageBounds(PageNumber);
            double aspectRatio = pageSize.Width / pageSize.Height;
            if (PageLayoutMode == Maui.PdfViewer.PageLayoutMode.Continuous)
            {
                if (ScrollView != null && DocumentView != null)
                {
                    double viewportAspectRatio = ScrollView.ViewportWidth / ScrollView.ViewportHeight;
                    if (zoomMode == ZoomMode.FitToPage)
                    {
                        if (aspectRatio > viewportAspectRatio)
                            ZoomFactor = ScrollView.ViewportWidth / pageSize.Width;
                        else
                            ZoomFactor = ScrollView.ViewportHeight / pageSize.Height;
                        GoToPage(PageNumber);
                    }
                    else if (zoomMode == ZoomMode.FitToWidth)
                        ZoomFactor = (ScrollView.ViewportWidth) / (DocumentView.Width);
                }
            }
            else
            {
                var singlePageView = GetCurrentSinglePageView(PageNumber);
                if (singlePageView != null)
                {
                    double viewportAspectRatio = singlePageView.ViewportWidth / singlePageView.ViewportHeight;
                    if (zoomMode == ZoomMode.FitToPage)
                    {
                        if (aspectRatio > viewportAspectRatio)
                            ZoomFactor = singlePageView.ViewportWidth / pageSize.Width;
                        else
                            ZoomFactor = singlePageView.ViewportHeight / pageSize.Height;
                    }
                    else if (zoomMode == ZoomMode.FitToWidth)
                        ZoomFactor = singlePageView.ViewportWidth / pageSize.Width;
                }
            }
            IsZoomModeChanging = false;
        }

        /// <summary>
        /// Handles changes to the zoom mode.
        /// </summary>
        /// <param name="zoomMode">The new ZoomMode to handle.</param>
        internal void OnZoomModeChanged(ZoomMode zoomMode)
        {
            AdjustZoomForZoomMode(zoomMode);
        }

        /// <summary>
        /// Restricts or allows zoom in the continuous or single page view layout.
        /// </summary>
        /// <param name="allow">True to allow zoom; false to restrict zoom.</param>
        private void RestrictOrAllowZoom(bool allow)
        {
            if (ScrollView != null)
            {
                if (PageLayoutMode == Maui.PdfViewer.PageLayoutMode.Continuous)
                    ScrollView.AllowZoom = allow;
                else
                {
                    for (var i = 0; i < SinglePageViewContainer?.Pages.Length; i++)
                    {
                        SinglePageScrollView? singlePageView = SinglePageViewContainer.Pages[i];
                        if (singlePageView != null)
                            singlePageView.AllowZoom = allow;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the text information manager for loaded document.
        /// </summary>
        internal void SetTextInfoManager()
        {
            if(DocumentView != null)
                DocumentView?.SetTextInfoManager();
        }

        /// <summary>
        /// Refreshes command states for various operations.
        /// </summary>
        internal void RefreshPageCommandCanExecutes()
        {
            DispatcherUtils.Dispatch(this, () =>
            {
                //refresh the state of commands whenever there is a scroll.
                RefreshCommand(GoToPreviousPageCommand);
                RefreshCommand(GoToNextPageCommand);
                RefreshCommand(GoToFirstPageCommand);
                RefreshCommand(GoToLastPageCommand);
            });
        }

        /// <summary>
        /// Refreshes the state of a command.
        /// <param name="inputCommand">Defines command buttons.</param>
        /// </summary>
        private void RefreshCommand(ICommand inputCommand)
        {
            if (inputCommand is Command command)
            {
                command.ChangeCanExecute();
            }
        }

        /// <summary>
        /// Creates a password dialog.
        /// </summary>
        private void CreatePasswordDialog()
        {
            passwordDialog = new PasswordDialog();
            passwordDialog.PasswordDialogSettings = new PasswordDialogThemeSettings();
            passwordDialog.ApplyStyleForButtons();
            passwordDialog.PasswordSubmitted += PasswordDialog_OnSubmitted;
            passwordDialog.CloseRequested += PasswordDialog_CloseRequested;
            if (m_documentManager != null)
                m_documentManager.PasswordVerified += OnPasswordVerified;
        }

        /// <summary>
        /// Creates a sticky note dialog.
        /// </summary>
        private void CreateStickyNoteDialog()
        {
            StickyNoteDialog = new StickyNoteDialog();
            StickyNoteDialog.StickNoteTextSubmitted += StickyNoteDialog_StickNoteTextSubmitted;
            StickyNoteDialog.CloseRequested += StickyNoteDialog_CloseRequested;
        }

        /// <summary>
        /// Creates a FreeTextDialog instance for editing free text annotations.
        /// </summary>
        /// <param name="freeText">The FreeTextAnnotation instance to associate with the dialog.</param>
        private void CreateFreeTextDialog(FreeTextAnnotation freeText)
        {
            freeTextDialog = new FreeTextDialog(freeText);
            freeTextDialog.CancelClicked += FreeTextDialog_CancelClicked;
            freeTextDialog.OkClicked += FreeTextDialog_OkClicked;
        }

        /// <summary>
        /// Handles the OK button click event of the FreeTextDialog.
        /// </summary>
        private void FreeTextDialog_OkClicked(object? sender, string e)
        {
            if(freeText != null && DocumentView != null)
            {
                freeText.Text = e;
                freeText.IsNewlyAdded = false;
            }
            OnFreeTextModalViewDisappearing(EventArgs.Empty);
            CloseDialog(freeTextDialog);
            if (AnnotationMode == AnnotationMode.FreeText)
                AnnotationMode = AnnotationMode.None;
        }

        /// <summary>
        /// Handles the Cancel button click event of the FreeTextDialog.
        /// </summary>
        private void FreeTextDialog_CancelClicked(object? sender, EventArgs e)
        {
            if (freeText != null)
                freeText.IsNewlyAdded = false;
            OnFreeTextModalViewDisappearing(EventArgs.Empty);
            CloseDialog(freeTextDialog);
            if (AnnotationMode == AnnotationMode.FreeText)
                AnnotationMode = AnnotationMode.None;
        }

        /// <summary>
        /// Happens when the sticky note dialog text submitted.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void StickyNoteDialog_StickNoteTextSubmitted(object? sender, EventArgs e)
        {
            StickyNoteDialog?.Reset();
            this.CloseDialog(StickyNoteDialog);
            if (AnnotationMode == AnnotationMode.StickyNote)
                AnnotationMode = AnnotationMode.None;
        }
        /// <summary>
        /// Happens when the sticky note dialog closed.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">event args.</param>
        private void StickyNoteDialog_CloseRequested(object? sender, EventArgs e)
        {
            this.CloseDialog(StickyNoteDialog);
            if (AnnotationMode == AnnotationMode.StickyNote)
                AnnotationMode = AnnotationMode.None;
        }

        /// <summary>
        /// Creates a hyperlink dialog for handling hyperlink actions.
        /// </summary>
        private void CreateHyperlinkDialog()
        {
            hyperlinkDialog = new HyperlinkDialog();
            hyperlinkDialog.HyperlinkSettings = new HyperlinkThemeSettings();
            hyperlinkDialog.ApplyStyleForButtons();
            hyperlinkDialog.CloseRequested += HyperlinkDialog_CloseRequested;
        }

        /// <summary>
        /// Handles the event when the HyperlinkDialog is requested to be closed.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        private void HyperlinkDialog_CloseRequested(object? sender, EventArgs e)
        {
            CloseDialog(hyperlinkDialog);
        }

        /// <summary>
        /// Show Message Dialog.
        /// </summary>
        /// <param name="title"> Title message that have to be showed.</param>
        /// <param name="description">Descriptive content that should be showed.</param>
        private void ShowMessageDialog(string title, string description)
        {
            if (messageDialog == null)
                CreateMessageDialog();
            messageDialog?.SetContent(title, description);
            ShowDialog(messageDialog);
        }

        /// <summary>
        /// Show Page Navigation Error Dialog.
        /// </summary>
        /// <param name="title"> Title message that have to be showed.</param>
        /// <param name="description">Descriptive content that should be showed.</param>
        internal void ShowPageNagivationErrorDialog(string title, string description)
        {
            if (pageNavigationErrorMessage == null)
                CreatePageNavigationErrorDialog();
            pageNavigationErrorMessage?.SetContent(title, description);
            ShowDialog(pageNavigationErrorMessage);
        }

        /// <summary>
        /// Shows the sticky note dialog.
        /// </summary>
        /// <param name="annotation"> Sticky note annotation that holds the note text. </param>
        /// <param name="isHovered"> A bool value that indicates whether the sticky note annotation is hovered. </param>
        /// <param name="isSelected"> A bool value that indicates whether the sticky note annotation is selected. </param>
        private void ShowStickyNoteDialog(Annotation annotation, bool isHovered = false, bool isSelected = false)
        {
            if (annotation is StickyNoteAnnotation stickyNote && !stickyNote.IsLocked)
            {
                if (StickyNoteDialog == null)
                    CreateStickyNoteDialog();
                StickyNoteDialog?.SetAnnotationAndStickyText(stickyNote);
                AnnotationModalViewAppearingEventArgs annotationModalViewAppearingEventArgs = new AnnotationModalViewAppearingEventArgs(stickyNote);
                OnStickyNoteModalViewAppearing(annotationModalViewAppearingEventArgs);
                if (!annotationModalViewAppearingEventArgs.Cancel)
                {
                    ShowDialog(StickyNoteDialog);
                }
            }
        }

#if WINDOWS || MACCATALYST
        /// <summary>
        /// Sets cursor type of the control.
        /// </summary>
        private void SetCursorForFormField()
        {
            var formField = signatureOrInitialSignatureField ?? dateTimeFormField;
            if (formField != null && formField.Bounds.Contains(desktopCursorPosition))
            {
                handler?.PlatformView?.SetCursor(Microsoft.Maui.Graphics.Platform.CursorType.Arrow);
            }
            else if (formField == null)
            {
                handler?.PlatformView?.SetCursor(IsMouseOverTextSelectableRegion ? Microsoft.Maui.Graphics.Platform.CursorType.IBeam : Microsoft.Maui.Graphics.Platform.CursorType.Arrow);
            }
        }
#endif
        /// <summary>
        /// Updates the position of the sticky note dialog when zoomed.
        /// </summary>
        internal void PositionStickyNoteOnZoom()
        {
            if (hoveredStickyNote != null)
                UpdateStickyNoteDialogPosition(hoveredStickyNote);
        }
    }
}
