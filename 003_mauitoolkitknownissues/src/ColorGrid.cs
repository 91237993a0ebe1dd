/*
 * Builds a 5-by-8 grid of round colour swatches, one for each entry of a 40-colour palette, and
 * lets the user pick one by tapping it. The constructor fills the palette, lays the swatches out
 * row by row and wires the same tap handler to each one. A tap shrinks the chosen swatch, restores
 * the previously chosen one and moves one shared outline ellipse onto the chosen cell. It then
 * passes the swatch colour to the ColorCommand of whichever palette type is the binding context,
 * and hides any of the viewer's three colour palettes that are showing. The outline's stroke
 * colour comes from a theme resource that is linked when the control theme changes.
 */
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Layouts;
using static Syncfusion.Maui.PdfViewer.PdfViewerHelper;

namespace Syncfusion.Maui.PdfViewer
{
    /// <summary>
    /// Represents an annotation button item with its icon and icon name.
    /// </summary>
    internal class AnnotationButtonItem
    {
        /// <summary>
        /// Gets or sets the icon's value .
        /// </summary>
        public string Icon { get; set; }
        /// <summary>
        /// Gets or sets the IconName's value .
        /// </summary>
        public string IconName { get; set; }
    }

    /// <summary>
    /// Grid that holds the swatches and implements the theme callbacks, so the selection outline's
    /// colour can follow the theme.
    /// </summary>
    internal class ColorGrid : Grid, Themes.IThemeElement
    {
        /// <summary>
        /// Defines the colors of circleframes.
        /// </summary>
        private Color[] colors;

        /// <summary>
        /// Gets or sets the most recently created circle frame.
        /// </summary>
        internal Frame? CircleFrame;

        /// <summary>
        /// Gets or sets the button color which is selected.
        /// </summary>
        internal Microsoft.Maui.Controls.Shapes.Ellipse? SelectedColorButtonHighlight;

        /// <summary>
        /// Gets or sets the previously selected color button.
        /// </summary>
        internal Frame? PreButton;

        /// <summary>
        /// Gets or sets the pdf viewer control.
        /// </summary>
        internal CalvaRo? pdfViewer;

        /// <summary>
        /// Black is the default until OnControlThemeChanged links this property to a theme
        /// resource. The value is read only when the outline ellipse is first created.
        /// </summary>
        private static readonly BindableProperty ColorPaletteSelectedButtonStrokeColorProperty = BindableProperty.Create(nameof(ColorPaletteSelectedButtonStrokeColor), typeof(Color), typeof(ColorGrid), Colors.Black, defaultBindingMode: BindingMode.OneWay);

        internal Color ColorPaletteSelectedButtonStrokeColor { get => (Color)GetValue(ColorPaletteSelectedButtonStrokeColorProperty); set => SetValue(ColorPaletteSelectedButtonStrokeColorProperty, value); }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColorGrid"/> class.
        /// </summary>
        internal ColorGrid(CalvaRo pdfviewer)
        {
            this.pdfViewer = pdfviewer;
            // Theme resources are registered before any swatch is built.
            ApplyDynamicStyles();
            // This must run before the loop below because it fills colors. If colors were still
            // null, the guard would skip every swatch and leave the grid empty.
            this.InitializeComponent();
            this.HeightRequest = 180;
            this.WidthRequest = 280;
            this.HorizontalOptions = LayoutOptions.Center;
            this.VerticalOptions = LayoutOptions.Start;
            this.ColumnSpacing = 3;

            // Add row definitions

            for (int row = 0; row < 5; row++)
            {
                // Five rows by eight columns gives exactly 40 cells, one for each of the 40
                // colours.
                this.RowDefinitions.Add(new RowDefinition());
            }

            for (int column = 0; column < 8; column++)
            {
                this.ColumnDefinitions.Add(new ColumnDefinition());
            }

            // Running cell position. The column advances with each swatch and wraps to the next
            // row after the eighth.
            int frameRow = 0;
            int frameColumn = 0;

            // Create a circle frame for each color

            if (colors != null)
            {
                foreach (Color color in colors)
                {
                    // Each new frame also becomes CircleFrame, so after the loop that field holds
                    // only the last swatch. For example, the tenth colour (index 9) lands at
                    // column 1, row 1, because the column wrapped to 0 and the row advanced after
                    // index 7.
                    this.Add(this.CircleFrame = new Frame { CornerRadius = 20, HeightRequest = 32, WidthRequest = 32, BorderColor = Colors.Transparent, BackgroundColor = color, Padding = 2 }, frameColumn, frameRow);
                    frameColumn++;
                    if (frameColumn == 8)
                    {
                        frameColumn = 0;
                        frameRow++;
                    }

                    // Each swatch gets its own recognizer, but all of them share
                    // OnCircleButtonTapped, which tells them apart by sender.
                    TapGestureRecognizer tapGesture = new TapGestureRecognizer();
                    tapGesture.Tapped += this.OnCircleButtonTapped;
                    this.CircleFrame.GestureRecognizers.Add(tapGesture);
                }
            }
        }

        void OnCircleButtonTapped(object sender, System.EventArgs e)
        {
            // The earlier choice goes back to its full 32 size before the new one shrinks. Tapping
            // the same swatch twice restores it and then shrinks it again.
            if (PreButton != null)
            {
                PreButton.HeightRequest = 32;
                PreButton.WidthRequest = 32;
                PreButton.CornerRadius = 20;
            }

            PreButton = sender as Frame;

            // One outline ellipse is created on the first tap and reused afterwards. Its stroke
            // takes the stroke colour as it is at that moment.
            if (this.SelectedColorButtonHighlight == null)
            {
                this.SelectedColorButtonHighlight = new Ellipse { WidthRequest = 32, HeightRequest = 32 };
                this.SelectedColorButtonHighlight.VerticalOptions = LayoutOptions.Center;
                this.SelectedColorButtonHighlight.HorizontalOptions = LayoutOptions.Center;
                this.SelectedColorButtonHighlight.Stroke = this.ColorPaletteSelectedButtonStrokeColor;
                this.SelectedColorButtonHighlight.StrokeThickness = 2;
            }
            
            if (sender is Frame button)
            {
                // Shrinking the swatch to 24 inside the centred 32-wide ellipse with stroke 2
                // leaves a visible ring around the chosen colour.
                button.HeightRequest = 24;
                button.WidthRequest = 24;
                button.CornerRadius = 20;
                button.HorizontalOptions = LayoutOptions.Center;
                button.VerticalOptions = LayoutOptions.Center;

                // The outline is moved to the tapped swatch's row and column so it is drawn over
                // the same cell.
                int column = Grid.GetColumn(button);
                int row = Grid.GetRow(button);

                Grid.SetColumn(this.SelectedColorButtonHighlight, column);
                Grid.SetRow(this.SelectedColorButtonHighlight, row);
                // The three checks are independent, and only the palette type actually set as
                // BindingContext receives the colour.
                if (this.BindingContext is ColorPalette colorPalette)
                {
                    colorPalette.ColorCommand.Execute(button.BackgroundColor);
                }

                if (this.BindingContext is StrokeAndFillColorPalette strokeAndFillColorPalette)
                {
                    strokeAndFillColorPalette.ColorCommand.Execute(button.BackgroundColor);
                }

                if (this.BindingContext is FreeTextColorPalette freeTextColorPalette)
                {
                    freeTextColorPalette.ColorCommand.Execute(button.BackgroundColor);
                }
            }

            // The outline is added to the grid only once. Later taps just change its row and
            // column.
            if (this.SelectedColorButtonHighlight.Parent == null)
            {
                this.Add(this.SelectedColorButtonHighlight);
            }

            // After a pick, any open palette on the viewer is hidden. The null-conditional checks
            // let this step run even when there is no viewer or palette.
            if (this.pdfViewer?.ColorPalette != null && this.pdfViewer.ColorPalette.IsVisible)
            {
                this.pdfViewer.ColorPalette.IsVisible = false;
            }

            if (this.pdfViewer?.StrokeAndFillColorPalette != null && this.pdfViewer.StrokeAndFillColorPalette.IsVisible)
            {
                this.pdfViewer.StrokeAndFillColorPalette.IsVisible = false;
            }

            if (this.pdfViewer?.FreeTextColorPalette != null && this.pdfViewer.FreeTextColorPalette.IsVisible)
            {
                this.pdfViewer.FreeTextColorPalette.IsVisible = false;
            }
        }

        void ApplyDynamicStyles()
        {
            Themes.ThemeElement.InitializeThemeResources(this, "CalvaRoTheme");
        }

        public void OnControlThemeChanged(string oldTheme, string newTheme)
        {
            // Links the outline stroke colour to the named theme key, so a theme switch updates
            // the property.
            this.SetDynamicResource(ColorPaletteSelectedButtonStrokeColorProperty, "CalvaRoColorPaletteSelectedButtonStrokeColor");
        }

        /// <summary>
        /// Common theme changes need no response here.
        /// </summary>
        public void OnCommonThemeChanged(string oldTheme, string newTheme)
        {
        }

        /// <summary>
        /// Used to Intialize the colors used in colorGrid.
        /// </summary>
        private void InitializeComponent()
        {
            this.colors = new Color[]
                {
                    // Whites and greys
                    Color.FromArgb("#FFFFFF"),
                    Color.FromArgb("#DADADA"),
                    Color.FromArgb("#B2B2B2"),
                    Color.FromArgb("#909090"),
                    Color.FromArgb("#707070"),
                    Color.FromArgb("#525151"),
                    Color.FromArgb("#383737"),
                    Color.FromArgb("#060606"),

                    // Light tints
                    Color.FromArgb("#FFA6A6"),
                    Color.FromArgb("#FFDEA6"),
                    Color.FromArgb("#FBFBA6"),
                    Color.FromArgb("#A7FFAB"),
                    Color.FromArgb("#A6FFF9"),
                    Color.FromArgb("#ACA9FF"),
                    Color.FromArgb("#E7A6FF"),
                    Color.FromArgb("#FBA6FB"),

                    // Full colors
                    Color.FromArgb("#FF0000"),
                    Color.FromArgb("#FFA200"),
                    Color.FromArgb("#F3F500"),
                    Color.FromArgb("#03FF0F"),
                    Color.FromArgb("#00FFEF"),
                    Color.FromArgb("#1108FF"),
                    Color.FromArgb("#B900FF"),
                    Color.FromArgb("#F500F3"),

                    // Medium shades
                    Color.FromArgb("#D60000"),
                    Color.FromArgb("#D68800"),
                    Color.FromArgb("#CACC00"),
                    Color.FromArgb("#00D60A"),
                    Color.FromArgb("#00D6C9"),
                    Color.FromArgb("#0800E0"),
                    Color.FromArgb("#9B00D6"),
                    Color.FromArgb("#CC00CA"),

                    // Dark shades
                    Color.FromArgb("#990000"),
                    Color.FromArgb("#996100"),
                    Color.FromArgb("#989900"),
                    Color.FromArgb("#009907"),
                    Color.FromArgb("#00998F"),
                    Color.FromArgb("#060099"),
                    Color.FromArgb("#6F0099"),
                    Color.FromArgb("#990098")
                };
        }
    }
}
