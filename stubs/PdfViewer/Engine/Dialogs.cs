// Stand-in for the dialogs of the PDF viewer's missing engine (Syncfusion.Maui.PdfViewer's internal message, page
// navigation error, password, sticky note, free text, hyperlink, combo box list and signature dialogs, and the
// SignatureHelper): small views the viewer shows over the pages; their buttons raise the events the viewer handles.
using Syncfusion.Maui.SignaturePad;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A dialog shown over the pages: a title, a body and a row of buttons.
    /// </summary>
    internal abstract class ViewerDialog : ContentView
    {
        readonly HorizontalStackLayout buttons = new() { HorizontalOptions = LayoutOptions.End, Spacing = 8 };

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewerDialog"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        protected ViewerDialog(string title)
        {
            TitleLabel.Text = title;
            Body.Children.Add(TitleLabel);
            Content = new Border
            {
                Padding = new Thickness(24),
                BackgroundColor = Color.FromArgb("#EEE8F4"),
                Content = new VerticalStackLayout { Spacing = 16, Children = { Body, buttons } },
            };
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.Center;
            WidthRequest = 312;
        }

        /// <summary>Raised when the dialog asks to be closed.</summary>
        internal event EventHandler? CloseRequested;

        /// <summary>Gets whether the dialog is shown.</summary>
        internal bool IsOpen => Parent != null && IsVisible;

        /// <summary>Gets the title.</summary>
        protected Label TitleLabel { get; } = new() { FontSize = 20 };

        /// <summary>Gets the body, which starts with the title.</summary>
        protected VerticalStackLayout Body { get; } = new() { Spacing = 8 };

        /// <summary>
        /// Adds a button.
        /// </summary>
        /// <param name="text">The button's text.</param>
        /// <param name="clicked">What a click does.</param>
        protected Button AddButton(string text, Action clicked)
        {
            var button = new Button { Text = text, TextColor = Color.FromArgb("#6750A4"), BackgroundColor = Colors.Transparent };
            button.Clicked += (sender, e) => clicked();
            buttons.Children.Add(button);
            return button;
        }

        /// <summary>
        /// Gives the buttons the colours of a theme.
        /// </summary>
        protected void ApplyButtonColors(DialogThemeSettings? settings)
        {
            if (settings == null)
                return;
            foreach (var button in buttons.Children.OfType<Button>())
            {
                button.TextColor = settings.ButtonTextColor;
                button.BackgroundColor = settings.ButtonBackgroundColor;
            }
        }

        /// <summary>
        /// Raises <see cref="CloseRequested"/>.
        /// </summary>
        protected void RequestClose() => CloseRequested?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// The colours of a dialog's buttons.
    /// </summary>
    internal abstract class DialogThemeSettings
    {
        /// <summary>Gets or sets the text colour of the buttons.</summary>
        internal Color ButtonTextColor { get; set; } = Color.FromArgb("#6750A4");

        /// <summary>Gets or sets the background colour of the buttons.</summary>
        internal Color ButtonBackgroundColor { get; set; } = Colors.Transparent;
    }

    /// <summary>The colours of the password dialog.</summary>
    internal class PasswordDialogThemeSettings : DialogThemeSettings
    {
    }

    /// <summary>The colours of the hyperlink dialog.</summary>
    internal class HyperlinkThemeSettings : DialogThemeSettings
    {
    }

    /// <summary>
    /// A message with an OK button.
    /// </summary>
    internal class MessageDialog : ViewerDialog
    {
        readonly Label descriptionLabel = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageDialog"/> class.
        /// </summary>
        internal MessageDialog()
            : base(string.Empty)
        {
            Body.Children.Add(descriptionLabel);
            AddButton("OK", RequestClose);
        }

        /// <summary>Gets the message shown.</summary>
        internal string? Description => descriptionLabel.Text;

        /// <summary>
        /// Sets the title and the message.
        /// </summary>
        internal void SetContent(string? title, string? description)
        {
            TitleLabel.Text = title;
            descriptionLabel.Text = description;
        }
    }

    /// <summary>
    /// Asks for the password of a protected document.
    /// </summary>
    internal class PasswordDialog : ViewerDialog
    {
        readonly Entry passwordEntry = new() { IsPassword = true, Placeholder = "Password" };
        readonly Label errorLabel = new() { Text = "Invalid password", TextColor = Color.FromArgb("#B3261E"), IsVisible = false };

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordDialog"/> class.
        /// </summary>
        internal PasswordDialog()
            : base("Password protected")
        {
            Body.Children.Add(passwordEntry);
            Body.Children.Add(errorLabel);
            AddButton("Cancel", RequestClose);
            AddButton("Open", () => PasswordSubmitted?.Invoke(this, EventArgs.Empty));
        }

        /// <summary>Raised when the password is submitted.</summary>
        internal event EventHandler? PasswordSubmitted;

        /// <summary>Gets or sets the dialog's colours.</summary>
        internal PasswordDialogThemeSettings? PasswordDialogSettings { get; set; }

        /// <summary>Gets the password typed.</summary>
        internal string? Password => passwordEntry.Text;

        /// <summary>Gets or sets whether the dialog says that the password typed is wrong.</summary>
        internal bool HasError { get => errorLabel.IsVisible; set => errorLabel.IsVisible = value; }

        /// <summary>
        /// Gives the buttons the colours of <see cref="PasswordDialogSettings"/>.
        /// </summary>
        internal void ApplyStyleForButtons() => ApplyButtonColors(PasswordDialogSettings);
    }

    /// <summary>
    /// Asks whether to open a link; its open button hands the address to the <see cref="Launcher"/>.
    /// </summary>
    internal class HyperlinkDialog : ViewerDialog
    {
        readonly Label uriLabel = new();

        /// <summary>
        /// Initializes a new instance of the <see cref="HyperlinkDialog"/> class.
        /// </summary>
        internal HyperlinkDialog()
            : base("Open link")
        {
            Body.Children.Add(uriLabel);
            AddButton("Cancel", RequestClose);
            AddButton("Open", () =>
            {
                Launcher.OpenAsync(uriLabel.Text);
                RequestClose();
            });
        }

        /// <summary>Gets or sets the address of the link.</summary>
        internal string? Uri { get => uriLabel.Text; set => uriLabel.Text = value; }

        /// <summary>Gets or sets the dialog's colours.</summary>
        internal HyperlinkThemeSettings? HyperlinkSettings { get; set; }

        /// <summary>
        /// Gives the buttons the colours of <see cref="HyperlinkSettings"/>.
        /// </summary>
        internal void ApplyStyleForButtons() => ApplyButtonColors(HyperlinkSettings);
    }

    /// <summary>
    /// Edits the text of a sticky note.
    /// </summary>
    internal class StickyNoteDialog : ViewerDialog
    {
        readonly Editor noteEditor = new() { HeightRequest = 120 };
        StickyNoteAnnotation? stickyNote;

        /// <summary>
        /// Initializes a new instance of the <see cref="StickyNoteDialog"/> class.
        /// </summary>
        internal StickyNoteDialog()
            : base("Note")
        {
            Body.Children.Add(noteEditor);
            AddButton("Cancel", RequestClose);
            AddButton("Save", () =>
            {
                if (stickyNote != null)
                    stickyNote.Text = noteEditor.Text ?? string.Empty;
                StickNoteTextSubmitted?.Invoke(this, EventArgs.Empty);
            });
        }

        /// <summary>Raised when the note's text is saved.</summary>
        internal event EventHandler? StickNoteTextSubmitted;

        /// <summary>
        /// Takes the note to edit and shows its text.
        /// </summary>
        internal void SetAnnotationAndStickyText(StickyNoteAnnotation stickyNote)
        {
            this.stickyNote = stickyNote;
            noteEditor.Text = stickyNote.Text;
        }

        /// <summary>
        /// Forgets the note and its text.
        /// </summary>
        internal void Reset()
        {
            stickyNote = null;
            noteEditor.Text = string.Empty;
        }
    }

    /// <summary>
    /// Edits the text of a free text box.
    /// </summary>
    internal class FreeTextDialog : ViewerDialog
    {
        readonly Editor textEditor = new() { HeightRequest = 120 };

        /// <summary>
        /// Initializes a new instance of the <see cref="FreeTextDialog"/> class.
        /// </summary>
        /// <param name="freeText">The text box, whose text is shown.</param>
        internal FreeTextDialog(FreeTextAnnotation freeText)
            : base("Free text")
        {
            textEditor.Text = freeText.Text;
            Body.Children.Add(textEditor);
            AddButton("Cancel", () => CancelClicked?.Invoke(this, EventArgs.Empty));
            AddButton("OK", () => OkClicked?.Invoke(this, textEditor.Text ?? string.Empty));
        }

        /// <summary>Raised when the text is dropped.</summary>
        internal event EventHandler? CancelClicked;

        /// <summary>Raised with the text written.</summary>
        internal event EventHandler<string>? OkClicked;
    }

    /// <summary>
    /// A combo box form field.
    /// </summary>
    internal class ComboBoxFormField
    {
        /// <summary>Gets or sets the field's name.</summary>
        internal string? Name { get; set; }

        /// <summary>Gets or sets the number of the page that shows the field, from 1.</summary>
        internal int PageNumber { get; set; }

        /// <summary>Gets or sets where the field is on its page, in points from the page's top left.</summary>
        internal Rect Bounds { get; set; }

        /// <summary>Gets or sets the items to choose from.</summary>
        internal List<string> Items { get; set; } = [];

        /// <summary>Gets or sets the field's value: the item chosen.</summary>
        internal string? SelectedItem { get; set; }
    }

    /// <summary>
    /// The item list of a combo box form field; the item tapped becomes the field's value.
    /// </summary>
    internal class ComboBoxFormFieldListDialog : ViewerDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ComboBoxFormFieldListDialog"/> class.
        /// </summary>
        /// <param name="comboBoxFormField">The combo box.</param>
        /// <param name="height">The height of the viewer, which the list does not exceed.</param>
        internal ComboBoxFormFieldListDialog(ComboBoxFormField comboBoxFormField, double height)
            : base(comboBoxFormField.Name ?? string.Empty)
        {
            MaximumHeightRequest = height;
            var itemList = new Microsoft.Maui.Controls.ListView { ItemsSource = comboBoxFormField.Items, SelectedItem = comboBoxFormField.SelectedItem };
            itemList.ItemTapped += (sender, e) =>
            {
                comboBoxFormField.SelectedItem = (string)e.Item;
                RequestClose();
            };
            Body.Children.Add(itemList);
            AddButton("Close", RequestClose);
        }
    }

    /// <summary>
    /// The signature pad: its Create button keeps what was signed, an image of the pad's size, as the signature that a tap
    /// on a page places, and empties the pad for the next; with nothing signed it keeps none. Close empties the pad and keeps none.
    /// </summary>
    internal class SignatureDialog : ViewerDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SignatureDialog"/> class.
        /// </summary>
        internal SignatureDialog()
            : base("Signature")
        {
            var signaturePad = new SfSignaturePad { AutomationId = "SignaturePad", HeightRequest = 160 };
            var isSigned = false;
            signaturePad.DrawCompleted += (sender, e) => isSigned = true;
            Body.Children.Add(signaturePad);
            void ClearPad()
            {
                signaturePad.Clear();
                isSigned = false;
            }
            AddButton("Clear", ClearPad);
            AddButton("Close", () =>
            {
                ClearPad();
                RequestClose();
            });
            AddButton("Create", () =>
            {
                if (isSigned)
                {
                    var signature = new MemoryStream();
                    signaturePad.GetStreamAsync(Syncfusion.Maui.Core.ImageFileFormat.Png).Result.CopyTo(signature);
                    var png = signature.ToArray();
                    SignatureHelper.CurrentSignatureItem = new StampImage
                    {
                        ImageStream = new MemoryStream(png),
                        Source = ImageSource.FromStream(() => new MemoryStream(png)),
                        WidthRequest = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)),
                        HeightRequest = System.Buffers.Binary.BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)),
                    };
                    ClearPad();
                }
                RequestClose();
            });
        }
    }

    /// <summary>
    /// The signature chosen to place.
    /// </summary>
    internal static class SignatureHelper
    {
        /// <summary>Gets or sets the signature chosen; null when none is.</summary>
        internal static View? CurrentSignatureItem { get; set; }
    }
}
