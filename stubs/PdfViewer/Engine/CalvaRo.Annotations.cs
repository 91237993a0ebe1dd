// Stand-in for the PDF viewer's missing annotation, dialog and toast members (Syncfusion.Maui.PdfViewer's viewer): the
// annotation tool and its settings, the selected annotation, the stamp and colour pop-ups the toolbars open, and the
// dialogs, shown over the pages. Annotations are not drawn.
namespace Syncfusion.Maui.PdfViewer
{
    public partial class CalvaRo
    {
        /// <summary>Identifies the <see cref="AnnotationMode"/> bindable property.</summary>
        public static readonly BindableProperty AnnotationModeProperty = BindableProperty.Create(nameof(AnnotationMode), typeof(AnnotationMode), typeof(CalvaRo), AnnotationMode.None,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                var pdfViewer = (CalvaRo)bindable;
                pdfViewer.OnAnnotationModeChanged((AnnotationMode)newValue);
                if ((AnnotationMode)newValue == AnnotationMode.None)
                    pdfViewer.RenderToolbarView(pdfViewer.BottomToolbarViewMobile, true);
                pdfViewer.MarkSelectedText();
            });

        AnnotationsLoader? loader;
        InkEraserView? eraserPointer;
        FreeTextAnnotation? freeText;
        FreeTextDialog? freeTextDialog;
        StickyNoteAnnotation? hoveredStickyNote;
        View? signatureViewOverlay;
        PasswordDialog? passwordDialog;
        ComboBoxFormFieldListDialog? comboBoxFormFieldListDialog;
        View? listBoxFormFieldListDialog;
        MessageDialog? messageDialog;
        MessageDialog? pageNavigationErrorMessage;
        HyperlinkDialog? hyperlinkDialog;
        Label? toastView;
        int toastCount;

        /// <summary>Raised before the sticky note dialog appears; setting Cancel keeps it closed.</summary>
        public event EventHandler<AnnotationModalViewAppearingEventArgs>? StickyNoteModalViewAppearing;

        /// <summary>Raised after the free text dialog closed.</summary>
        public event EventHandler<EventArgs>? FreeTextModalViewDisappearing;

        /// <summary>Raised before the custom stamp dialog appears; setting Cancel keeps it closed.</summary>
        public event EventHandler<AnnotationModalViewAppearingEventArgs>? CustomStampModalViewAppearing;

        /// <summary>Raised after the custom stamp dialog closed.</summary>
        public event EventHandler<EventArgs>? CustomStampModalViewDisappearing;

        /// <summary>Gets or sets the annotation tool.</summary>
        public AnnotationMode AnnotationMode { get => (AnnotationMode)GetValue(AnnotationModeProperty); set => SetValue(AnnotationModeProperty, value); }

        /// <summary>Gets the settings each annotation tool gives to the annotations it adds.</summary>
        public AnnotationSettings AnnotationSettings { get; } = new();

        /// <summary>Gets the annotation layer.</summary>
        AnnotationsLoader annotationsLoader => loader ??= new(AnnotationSettings);

        /// <summary>Gets the selected annotation; null when none is.</summary>
        public Annotation? SelectedAnnotation { get; internal set; }

        /// <summary>Gets or sets the sticky note dialog; null until first opened.</summary>
        internal StickyNoteDialog? StickyNoteDialog { get; set; }

        /// <summary>Gets or sets the mobile stamp picker; null until first opened.</summary>
        internal StampViewDialog? StampViewDialogMobile { get; set; }

        /// <summary>Gets or sets the tablet's custom stamp dialog.</summary>
        internal CustomStampDialog? CustomStampViewDialog { get; set; }

        /// <summary>Gets or sets the phone's custom stamp dialog.</summary>
        internal CustomStampDialogMobile? CustomStampViewDialogMobile { get; set; }

        /// <summary>Gets or sets the desktop stamp list.</summary>
        internal StampListView? CustomStampListView { get; set; }

        /// <summary>Gets or sets the custom stamp made last.</summary>
        internal StandardStamps? CreatedCustomStamp { get; set; }

        /// <summary>Gets or sets the colour palette of the stroke-only tools.</summary>
        internal View? ColorPalette { get; set; }

        /// <summary>Gets or sets the stroke and fill palette of the shape tools.</summary>
        internal StrokeAndFillColorPalette? StrokeAndFillColorPalette { get; set; }

        /// <summary>Gets or sets the palette of the free text tool.</summary>
        internal FreeTextColorPalette? FreeTextColorPalette { get; set; }

        /// <summary>
        /// Deselects an annotation, if it is the selected one; without a tool, the bottom toolbar comes back in place of the
        /// annotation's editing toolbar.
        /// </summary>
        /// <param name="annotation">The annotation.</param>
        public void DeselectAnnotation(Annotation? annotation)
        {
            if (annotation == null || annotation != SelectedAnnotation)
                return;
            RecordSelectedChanges();
            SelectedAnnotation = null;
            selectedValues = null;
            if (AnnotationMode == AnnotationMode.None)
                RenderToolbarView(BottomToolbarViewMobile, true);
            RefreshPages();
        }

        /// <summary>
        /// Shows a short message over the pages until the next one, or for two seconds.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="position">Where it shows: at the top, the centre or the bottom.</param>
        internal void ShowToast(string? message, LayoutOptions position)
        {
            if (toastView == null)
            {
                toastView = new() { HorizontalOptions = LayoutOptions.Center, ZIndex = 3 };
                Children.Add(toastView);
            }
            toastView.Text = message;
            toastView.VerticalOptions = position;
            toastView.IsVisible = true;
            var shown = ++toastCount;
            Dispatcher?.DispatchDelayed(TimeSpan.FromSeconds(2), () =>
            {
                if (shown == toastCount)
                    toastView.IsVisible = false;
            });
        }

        /// <summary>
        /// Shows a dialog over the pages.
        /// </summary>
        void ShowDialog(View? dialog)
        {
            if (dialog == null)
                return;
            if (dialog.Parent == null)
                Children.Add(dialog);
            dialog.ZIndex = 4;
            dialog.IsVisible = true;
        }

        /// <summary>
        /// Closes a dialog shown over the pages.
        /// </summary>
        void CloseDialog(View? dialog)
        {
            if (dialog != null && dialog.Parent == this)
                Children.Remove(dialog);
        }

        void CreateMessageDialog()
        {
            messageDialog = new();
            messageDialog.CloseRequested += MessageDialog_CloseRequested;
        }

        void CreatePageNavigationErrorDialog()
        {
            pageNavigationErrorMessage = new();
            pageNavigationErrorMessage.CloseRequested += PageNavigationErrorMessageDialog_CloseRequested;
        }

        /// <summary>
        /// Opens the protected document with the password typed; a wrong one is refused in the dialog.
        /// </summary>
        void PasswordDialog_OnSubmitted(object? sender, EventArgs e) => passwordDialog!.HasError = m_documentManager?.VerifyPassword(passwordDialog.Password) == false;

        void PasswordDialog_CloseRequested(object? sender, EventArgs e) => CloseDialog(passwordDialog);

        void OnPasswordVerified(object? sender, EventArgs e)
        {
            CloseDialog(passwordDialog);
            ShowDocument();
        }

        /// <summary>
        /// Closes the combo box's item list.
        /// </summary>
        void CloseComboBoxListView() => CloseDialog(comboBoxFormFieldListDialog);

        /// <summary>
        /// Takes the focus from the form fields; this stand-in loads no form fields, so none has it.
        /// </summary>
        void UnfocusFormFields()
        {
        }

        /// <summary>
        /// Places the sticky note dialog beside its note, at the current zoom factor.
        /// </summary>
        void UpdateStickyNoteDialogPosition(StickyNoteAnnotation stickyNote)
        {
            if (StickyNoteDialog == null)
                return;
            StickyNoteDialog.TranslationX = stickyNote.Bounds.Right * ZoomFactor;
            StickyNoteDialog.TranslationY = stickyNote.Bounds.Top * ZoomFactor;
        }

        void OnStickyNoteModalViewAppearing(AnnotationModalViewAppearingEventArgs e) => StickyNoteModalViewAppearing?.Invoke(this, e);

        void OnFreeTextModalViewDisappearing(EventArgs e) => FreeTextModalViewDisappearing?.Invoke(this, e);

        /// <summary>
        /// Raises <see cref="CustomStampModalViewAppearing"/>.
        /// </summary>
        internal void OnCustomStampModalViewAppearing(AnnotationModalViewAppearingEventArgs e) => CustomStampModalViewAppearing?.Invoke(this, e);

        /// <summary>
        /// Raises <see cref="CustomStampModalViewDisappearing"/>.
        /// </summary>
        internal void OnCustomStampModalViewDisappearing(EventArgs e) => CustomStampModalViewDisappearing?.Invoke(this, e);

        /// <summary>
        /// Shows the signature pad.
        /// </summary>
        /// <param name="formField">The signature field signed, or null for a signature placed anywhere.</param>
        void ShowSignatureDialog(object? formField)
        {
            if (signatureViewOverlay == null)
            {
                var signatureDialog = new SignatureDialog();
                signatureDialog.CloseRequested += (sender, e) => CloseSignatureDialog();
                signatureViewOverlay = signatureDialog;
            }
            ShowDialog(signatureViewOverlay);
        }

        /// <summary>
        /// Shows the signatures to choose from; this stand-in keeps none, so it shows the signature pad.
        /// </summary>
        void ShowSignatureListDialog() => ShowSignatureDialog(null);

        /// <summary>
        /// Closes the signature pad; the tool is put down.
        /// </summary>
        void CloseSignatureDialog()
        {
            if (signatureViewOverlay?.Parent == null)
                return;
            CloseDialog(signatureViewOverlay);
            if (AnnotationMode == AnnotationMode.Signature)
                AnnotationMode = AnnotationMode.None;
        }
    }
}
