// Stand-in for the stamp model and dialogs of the PDF viewer's missing engine (Syncfusion.Maui.PdfViewer's internal
// StandardStamps, StampsData, StampImage, StampListView, custom stamp dialogs and CustomStampEventArgs): the stamp
// picker's items, the 18 standard stamps, and the dialog that makes a custom stamp from a text.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// A stamp in the stamp picker: its label and how its border looks.
    /// </summary>
    internal class StandardStamps : INotifyPropertyChanged
    {
        Color selectionBorderColor = Colors.Transparent;
        double selectionStrokeWidth;

        /// <inheritdoc/>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>Gets or sets the label.</summary>
        public string? LabelText { get; set; }

        /// <summary>Gets or sets the label's colour.</summary>
        public Color? LabelTextColor { get; set; }

        /// <summary>Gets or sets the border's colour.</summary>
        public Color? BorderColor { get; set; }

        /// <summary>Gets or sets the border's background.</summary>
        public Color? BorderBackground { get; set; }

        /// <summary>Gets or sets the border's width.</summary>
        public double? BorderWidth { get; set; }

        /// <summary>Gets or sets the border's height.</summary>
        public double BorderHeight { get; set; }

        /// <summary>Gets or sets the image of a custom stamp.</summary>
        public Stream? StampImageStream { get; set; }

        /// <summary>Gets or sets the colour of the frame that marks the stamp for deletion.</summary>
        public Color SelectionBorderColor { get => selectionBorderColor; set => Set(ref selectionBorderColor, value); }

        /// <summary>Gets or sets the thickness of the frame that marks the stamp for deletion.</summary>
        public double SelectionStrokeWidth { get => selectionStrokeWidth; set => Set(ref selectionStrokeWidth, value); }

        /// <summary>
        /// Gets the standard stamp a label names.
        /// </summary>
        /// <param name="labelText">The label, such as "NOT APPROVED".</param>
        /// <returns>The stamp type.</returns>
        /// <exception cref="ArgumentException">The label names no standard stamp.</exception>
        internal StampType GetStampType(string labelText) => Enum.Parse<StampType>(labelText.Replace(" ", string.Empty), ignoreCase: true);

        void Set<T>(ref T field, T value, [CallerMemberName] string? propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new(propertyName));
        }
    }

    /// <summary>
    /// The stamps the stamp picker lists.
    /// </summary>
    internal class StampsData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StampsData"/> class with the 18 standard stamps.
        /// </summary>
        internal StampsData()
        {
            foreach (var stampType in Enum.GetValues<StampType>())
            {
                var label = string.Concat(stampType.ToString().Select((letter, i) => i > 0 && char.IsUpper(letter) ? " " + letter : letter.ToString())).ToUpperInvariant();
                var color = stampType switch
                {
                    StampType.Approved or StampType.Completed or StampType.Final => Color.FromArgb("#198019"),
                    StampType.NotApproved or StampType.Void or StampType.Expired or StampType.TopSecret or StampType.Confidential => Color.FromArgb("#B3261E"),
                    _ => Color.FromArgb("#192B80"),
                };
                StandardStampItems.Add(new() { LabelText = label, LabelTextColor = color, BorderColor = color, BorderWidth = 150, BorderHeight = 36 });
            }
        }

        /// <summary>Gets the standard stamps.</summary>
        public ObservableCollection<StandardStamps> StandardStampItems { get; } = [];

        /// <summary>Gets the custom stamps made.</summary>
        public ObservableCollection<StandardStamps> CustomStampItems { get; } = [];
    }

    /// <summary>
    /// The image of a custom stamp.
    /// </summary>
    internal class StampImage : Image
    {
        /// <summary>Gets or sets the image's data.</summary>
        internal Stream? ImageStream { get; set; }
    }

    /// <summary>
    /// The desktop list of stamps.
    /// </summary>
    internal class StampListView : ContentView
    {
        /// <summary>Gets or sets the stamps listed.</summary>
        internal StampsData? StampsData { get; set; }

        /// <summary>Gets or sets whether a custom stamp is chosen.</summary>
        internal bool CustomStamp { get; set; }
    }

    /// <summary>
    /// Data of the event raised when a custom stamp is made.
    /// </summary>
    internal class CustomStampEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStampEventArgs"/> class.
        /// </summary>
        internal CustomStampEventArgs(Label customStampLabel, Border stampView)
        {
            CustomStampLabel = customStampLabel;
            StampView = stampView;
        }

        /// <summary>Gets the stamp's label.</summary>
        internal Label CustomStampLabel { get; }

        /// <summary>Gets the stamp's preview, whose picture becomes the stamp.</summary>
        internal Border StampView { get; }
    }

    /// <summary>
    /// The custom stamp dialog's content: the text entry and the stamp's preview.
    /// </summary>
    internal class CustomStampDialogLayout : VerticalStackLayout
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStampDialogLayout"/> class.
        /// </summary>
        internal CustomStampDialogLayout()
        {
            CustomEntry.TextChanged += (sender, e) => StampLabel.Text = e.NewTextValue?.ToUpperInvariant();
            Spacing = 8;
            Children.Add(CustomEntry);
            Children.Add(StampView);
        }

        /// <summary>Gets the entry for the stamp's text.</summary>
        internal Entry CustomEntry { get; } = new() { Placeholder = "Stamp text" };

        /// <summary>Gets the preview's label.</summary>
        internal Label StampLabel { get; } = new() { TextColor = Color.FromArgb("#192B80"), FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };

        /// <summary>Gets the preview.</summary>
        internal Border StampView => stampView ??= new() { Stroke = Color.FromArgb("#192B80"), StrokeThickness = 2, HeightRequest = 36, Content = StampLabel };

        Border? stampView;
    }

    /// <summary>
    /// Makes a custom stamp from a text (on tablets).
    /// </summary>
    internal class CustomStampDialog : ViewerDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStampDialog"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        internal CustomStampDialog(CalvaRo pdfViewer)
            : base("Create Stamp")
        {
            Body.Children.Add(customStampDialogLayout);
            AddButton("Cancel", () =>
            {
                IsVisible = false;
                pdfViewer.OnCustomStampModalViewDisappearing(EventArgs.Empty);
            });
            AddButton("Create", () =>
            {
                if (!string.IsNullOrWhiteSpace(customStampDialogLayout.CustomEntry.Text))
                    CustomStampCreated?.Invoke(this, new(customStampDialogLayout.StampLabel, customStampDialogLayout.StampView));
            });
        }

        /// <summary>Raised when a stamp is made.</summary>
        internal event EventHandler<CustomStampEventArgs>? CustomStampCreated;

        /// <summary>Gets or sets whether the dialog was added to the viewer.</summary>
        internal bool IsAddedInView { get; set; }

        /// <summary>The text entry and the preview.</summary>
        internal readonly CustomStampDialogLayout customStampDialogLayout = new();
    }

    /// <summary>
    /// Makes a custom stamp from a text (on phones).
    /// </summary>
    internal class CustomStampDialogMobile : CustomStampDialog
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CustomStampDialogMobile"/> class.
        /// </summary>
        /// <param name="pdfViewer">The viewer.</param>
        internal CustomStampDialogMobile(CalvaRo pdfViewer)
            : base(pdfViewer)
        {
            WidthRequest = -1;
            HorizontalOptions = LayoutOptions.Fill;
        }
    }
}
