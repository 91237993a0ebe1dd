/*
 * Lays out a résumé as an A4 PDF with Syncfusion and hands the result to SaveService for saving
 * and viewing. The constructor creates the first page with its background image and picks the
 * brush for section headings. GeneratePersonalDetails draws the title, the personal rows and the
 * photo, then sets PageDrawPosition. GenerateCVData continues from that position and adds pages as
 * lineCounter grows. AddDocumentFooter places the signature from the same PageDrawPosition,
 * spacing and lineCounter, and SavePdfFile must come last because it closes the document. PdfPage
 * and Graphics are swapped whenever a page is added, so every drawing call goes to the newest
 * page.
 */
using Microsoft.Maui.Graphics;
using ResumeManagerApp.Code.Cv.Resx;
using Syncfusion.Drawing;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Color = Microsoft.Maui.Graphics.Color;
using PointF = Syncfusion.Drawing.PointF;
using SizeF = Syncfusion.Drawing.SizeF;

namespace ResumeManagerApp.Code.Cv.Code.DataAccess
{
    /// <summary>
    /// pdf Generator
    /// </summary>
    public class PdfCreator
    {
        /// <summary>
        /// constants defining the maximum length of a text line
        /// </summary>
        private const int TEXT_LEN = 55;

        /// <summary>
        /// private counter for lines
        /// </summary>
        private int lineCounter;

        /// <summary>
        /// the spacing for a CV page line
        /// </summary>
        private int spacing;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCreator" /> class.
        /// </summary>
        /// <param name="color">Color of the branch.</param>
        /// <param name="pageBackground">The page background.</param>
        public PdfCreator(Color color, string pageBackground)
        {
            // PageBackground has to be assigned before SetPageBackground runs below, because that
            // method calls Replace on it and would fail on null.
            PageBackground = pageBackground;
            PdfDoc.PageSettings.Size = PdfPageSize.A4;
            PdfDoc.PageSettings.Margins.Right = 25f;
            PdfDoc.ViewerPreferences.HideMenubar = false;
            PdfDoc.ViewerPreferences.HideToolbar = false;
            // The background is drawn right after the page is added so that all later text lands
            // on top of it; Graphics is taken from the page only after that.
            PdfPage = PdfDoc.Pages.Add();
            SetPageBackground();
            Graphics = PdfPage.Graphics;
            // BranchColorBrush is static, so creating another PdfCreator replaces the heading
            // brush for every instance.
            BranchColorBrush = GetBranchColorBrush(color);
        }

        /// <summary>
        /// Gets or sets the PDF document.
        /// </summary>
        /// <value>
        /// The PDF document.
        /// </value>
        public PdfDocument PdfDoc { get; set; } = new PdfDocument();

        /// <summary>
        /// Gets or sets the page background.
        /// </summary>
        /// <value>
        /// The page background.
        /// </value>
        public string PageBackground { get; set; }

        /// <summary>
        /// Gets or sets the page header.
        /// </summary>
        /// <value>
        /// The page header.
        /// </value>
        public string PageHeader { get; set; }

        /// <summary>
        /// Gets or sets the PDF page.
        /// </summary>
        /// <value>
        /// The PDF page.
        /// </value>
        public PdfPage PdfPage { get; set; }

        /// <summary>
        /// Gets or sets the graphics.
        /// </summary>
        /// <value>
        /// The graphics.
        /// </value>
        public PdfGraphics Graphics { get; set; }

        /// <summary>
        /// Gets or sets the PDF style font 12.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public static PdfStandardFont Font12
        {
            get
            {
                // Each font getter builds a new PdfStandardFont on every read instead of caching
                // one.
                return new PdfStandardFont(PdfFontFamily.Helvetica, 12f, PdfFontStyle.Regular);
            }
        }

        /// <summary>
        /// Gets or sets the PDF style font 12 bold.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public static PdfStandardFont Font12Bold
        {
            get
            {
                return new PdfStandardFont(PdfFontFamily.Helvetica, 12f, PdfFontStyle.Bold);
            }
        }

        /// <summary>
        /// Gets or sets the PDF style font 14.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public static PdfStandardFont Font14
        {
            get
            {
                return new PdfStandardFont(PdfFontFamily.Helvetica, 14f, PdfFontStyle.Bold);
            }
        }

        /// <summary>
        /// Gets or sets the PDF style font 20.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public static PdfStandardFont Font20
        {
            get
            {
                return new PdfStandardFont(PdfFontFamily.Helvetica, 20f, PdfFontStyle.Bold | PdfFontStyle.Italic);
            }
        }

        /// <summary>
        /// Gets or sets the PDF style brush
        /// </summary>
        /// <value>
        /// The brush.
        /// </value>
        public static PdfBrush BranchColorBrush { get; set; }

        /// <summary>
        /// Gets or sets current document position of line being drawn
        /// </summary>
        /// <value>
        /// The document row.
        /// </value>
        public int PageDrawPosition { get; set; }

        /// <summary>
        /// Generates the resume personal details.
        /// </summary>
        public void GeneratePersonalDetails()
        {
            // lineHeight stays 0 until the first non-empty entry has been drawn and only then
            // becomes 18, so the first entry always starts at y = 60.
            var lineCount = 0;
            var lineHeight = 0;
            var fotoWidth = 120;
            var branchName = AppResourceCv.PersonalDataBranchName;
            // LEBENSLAUF is the title for any culture that neither switch below changes.
            PageHeader = "LEBENSLAUF";
            // The language test reads CurrentCulture, while the two switches read
            // CurrentUICulture.
            if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.Equals("en"))
            {
                switch (CultureInfo.CurrentUICulture.Name)
                {
                    // en-US falls through to en-CA, so both get RESUME.
                    case "en-US":

                    case "en-CA":
                        PageHeader = "RESUME";
                        break;

                    // en-GB, en-IE, en-NZ and every other English UI culture fall through to the
                    // default and get CV.
                    case "en-GB":

                    case "en-IE":

                    case "en-NZ":

                    default:
                        PageHeader = "CV";
                        break;
                }
            }
            else
            {
                // Only es, fr and it change the title here; any other language keeps LEBENSLAUF.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "es":
                        PageHeader = "Currículum";
                        break;

                    case "fr":

                    case "it":
                        PageHeader = "Curriculum Vitae";
                        break;
                }
            }

            // The title is drawn at x 180, y 12, with a rule at y 37 under it and the branch name
            // in the branch brush at y 40.
            this.Graphics.DrawString(PageHeader, Font20, PdfBrushes.Black, new RectangleF(180, 12, PdfPage.Size.Width, PdfPage.Size.Height));
            this.Graphics.DrawLine(PdfPens.Black, 10, 37, PdfPage.Size.Width, 37);
            this.Graphics.DrawString(branchName, Font14, BranchColorBrush, new RectangleF(10, 40, PdfPage.Size.Width, PdfPage.Size.Height));

            PageDrawPosition = 60;

            var personalDataList = Json.GetCVPersonalContent();
            if ((personalDataList != null) && (personalDataList.Count > 0))
            {
                foreach (var personalData in personalDataList)
                {
                    // Entries with empty text are skipped and use no line.
                    if (!string.IsNullOrEmpty(personalData.Text))
                    {
                        // Text that spans several lines is split into pieces. The label goes
                        // beside the first piece and a blank goes beside the rest, all at x 175.
                        var pieces = personalData.Text.Split(Environment.NewLine);
                        if (pieces.Length > 1)
                        {
                            for (var j = 0; j < pieces.Length; j++)
                            {
                                if (j == 0)
                                {
                                    this.Graphics.DrawString(personalData.Name, Font12, PdfBrushes.Black, new RectangleF(10, 60 + (lineHeight * lineCount), PdfPage.Size.Width, PdfPage.Size.Height));
                                }
                                else
                                {
                                    this.Graphics.DrawString(" ", Font12, PdfBrushes.Black, new RectangleF(10, 60 + (lineHeight * lineCount), PdfPage.Size.Width, PdfPage.Size.Height));
                                }

                                this.Graphics.DrawString((pieces.GetValue(j).ToString() ?? " "), Font12, PdfBrushes.Black, new RectangleF(175, 60 + (lineHeight * lineCount), PdfPage.Size.Width, PdfPage.Size.Height));
                                // The decrement on the last piece cancels the increment after the
                                // loop, so an entry with n pieces advances lineCount by n. For
                                // example, 3 pieces give +1, +1, then +1 −1, then +1, which is 3.
                                lineCount++;
                                if (j == pieces.Length - 1)
                                {
                                    lineCount--;
                                }
                            }
                        }
                        else
                        {
                            this.Graphics.DrawString(personalData.Name, Font12, PdfBrushes.Black, new RectangleF(10, 60 + (lineHeight * lineCount), PdfPage.Size.Width, PdfPage.Size.Height));
                            this.Graphics.DrawString(personalData.Text, Font12, PdfBrushes.Black, new RectangleF(175, 60 + (lineHeight * lineCount), PdfPage.Size.Width, PdfPage.Size.Height));
                        }

                        lineCount++;
                        // The row pitch of 18 points applies from the second entry on. Row k is
                        // drawn at y = 60 + 18·k.
                        lineHeight = 18;
                    }
                }
            }

            // This doubles the starting 60 and adds the rows. With lineCount 8 the result is 60 +
            // 60 + 18·6 = 228. With no entries lineHeight is 0 and the result is 120.
            PageDrawPosition += PageDrawPosition + (lineHeight * (lineCount - 2));

            var path = Json.GetFotoFileDirectory();
            // The photo is drawn only when a path is returned and the file exists. If the file is
            // missing, the page is left without a photo.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                using FileStream stream = File.Open(path, FileMode.Open);
                // PdfBitmap is created outside the try, so a failure while reading the image is
                // not caught here.
                using var image = new PdfBitmap(stream);
                try
                {
                    var imageWidthPixels = fotoWidth;
                    // The height keeps the aspect ratio at 120 wide and is scaled by 0.85 like the
                    // width. For example, a 400×500 image is drawn 102 wide and 120/400·500·0.85 =
                    // 127.5 high, at x 415, y 55.
                    var imageHeightPixels = ((double)imageWidthPixels / (double)image.Width) * (double)image.Height * 0.85;

                    this.Graphics.DrawImage(image, 415, 55, (float)(imageWidthPixels * 0.85), (float)imageHeightPixels);
                }
                catch (Exception)
                {
                    // If drawing fails, the photo is left out silently; the using declarations
                    // still dispose the bitmap and the file stream.
                    return;
                }
            }
        }

        /// <summary>
        /// Generates the resume content data.
        /// </summary>
        public void GenerateCVData()
        {
            // Rows are counted from 0 with a 16-point pitch. AddDocumentFooter later reads both
            // fields.
            this.lineCounter = 0;
            this.spacing = 16;
            var cvDataList = Json.GetCVDataContent();

            if ((cvDataList != null) && (cvDataList.Count > 0))
            {
                foreach (var cvData in cvDataList)
                {
                    // A new page starts once 16·lineCounter reaches 480, that is, after 30 rows.
                    // The check runs only before each entry, so a long entry can run past it.
                    if (this.spacing * this.lineCounter >= 480)
                    {
                        PdfPage = PdfDoc.Pages.Add();
                        // Each new page gets the background before anything else is drawn.
                        // Graphics is then switched to it, and drawing restarts at position 40
                        // with the row count reset.
                        SetPageBackground();
                        Graphics = PdfPage.Graphics;
                        this.lineCounter = 0;
                        PageDrawPosition = 40;
                    }

                    // An entry that has a branch name but no name of its own is a section heading.
                    // It takes two rows: the heading text on the first and an underline 2 points
                    // below the top of the second.
                    if (!string.IsNullOrEmpty(cvData.BranchName.Name) && string.IsNullOrEmpty(cvData.Name))
                    {
                        PageDrawPosition += 8;
                        this.lineCounter++;
                        this.Graphics.DrawString(cvData.BranchName.Name, Font14, BranchColorBrush, new RectangleF(10, PageDrawPosition + (this.spacing * (this.lineCounter - 1)), PdfPage.Size.Width, PdfPage.Size.Height));
                        this.lineCounter++;
                        this.Graphics.DrawLine(PdfPens.Black, 10, PageDrawPosition + 2 + (this.spacing * (this.lineCounter - 1)), PdfPage.Size.Width, PageDrawPosition + 2 + (this.spacing * (this.lineCounter - 1)));
                    }

                    // The date is drawn in the left column at the current row. In the dated case
                    // below, lineCounter is incremented first and BreakTextLine draws at
                    // lineCounter − 1, so the text lines up with the date.
                    if (!string.IsNullOrEmpty(cvData.Date))
                    {
                        this.Graphics.DrawString(cvData.Date, Font12, PdfBrushes.Black, new RectangleF(10, PageDrawPosition + (this.spacing * this.lineCounter), PdfPage.Size.Width, PdfPage.Size.Height));
                    }

                    // An undated entry with a name and text draws the name on the left at the
                    // previous row, shifted down 5 points, and draws the text in bold on the
                    // right.
                    if (string.IsNullOrEmpty(cvData.Date) && !string.IsNullOrEmpty(cvData.Name) && !string.IsNullOrEmpty(cvData.Text))
                    {
                        PageDrawPosition += 5;
                        this.Graphics.DrawString(cvData.Name, Font12, PdfBrushes.Black, new RectangleF(10, PageDrawPosition + (this.spacing * (this.lineCounter - 1)), PdfPage.Size.Width, PdfPage.Size.Height));
                        BreakTextLineBold(cvData.Text);
                    }

                    // A dated entry draws the name in bold, then the text, then each sub-text
                    // prefixed with " - ". Every piece is wrapped at 55 characters and adds to
                    // PageDrawPosition and lineCounter.
                    if (!string.IsNullOrEmpty(cvData.Date) && !string.IsNullOrEmpty(cvData.Name) && !string.IsNullOrEmpty(cvData.Text))
                    {
                        this.lineCounter++;
                        BreakTextLineBold(cvData.Name);
                        BreakTextLine(cvData.Text);
                        if (!string.IsNullOrEmpty(cvData.SubText1))
                        {
                            BreakTextLine(" - " + cvData.SubText1);
                        }

                        if (!string.IsNullOrEmpty(cvData.SubText2))
                        {
                            BreakTextLine(" - " + cvData.SubText2);
                        }

                        // Pulling back 10 points after a dated entry partly offsets the 3 points
                        // that each wrapped line added.
                        PageDrawPosition -= 10;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the footer to the front page.
        /// </summary>
        /// <param name="imageStream">The image signature stream.</param>
        /// <param name="placeAndDate">The place and date.</param>
        public void AddDocumentFooter(Stream imageStream, string placeAndDate)
        {
            var imageWidthPixels = 120;
            // Place and date sit at a fixed 95 points above the bottom of whichever page is
            // current.
            this.Graphics.DrawString(placeAndDate, Font12, PdfBrushes.Black, new RectangleF(10, PdfPage.Size.Height - 95, PdfPage.Size.Width, PdfPage.Size.Height));

            // Without a signature stream only the place and date are drawn.
            if (imageStream != null)
            {
                using var image = new PdfBitmap(imageStream);
                try
                {
                    var imageHeightPixels = ((double)imageWidthPixels / (double)image.Width) * (double)image.Height * 0.85;
                    // The signature goes 50 points below the last row that GenerateCVData reached,
                    // at x 20 and 102 points wide. If GenerateCVData was never called, spacing is
                    // 0 and only PageDrawPosition + 50 is used.
                    this.Graphics.DrawImage(image, 20, PageDrawPosition + (this.spacing * this.lineCounter) + 50, (float)(imageWidthPixels * 0.85), (float)imageHeightPixels);
                }
                catch (Exception)
                {
                    // An exception while drawing the signature is swallowed, and the footer keeps
                    // only its text.
                    return;
                }
            }
        }

        /// <summary>
        /// Saves the PDF file.
        /// </summary>
        public void SavePdfFile()
        {
            // The file name follows CurrentCulture. For English it reuses PageHeader, so
            // GeneratePersonalDetails has to run first; otherwise null + ".pdf" gives just ".pdf".
            var language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            string filename;
            switch (language)
            {
                case "de":
                    filename = "Lebenslauf.pdf";
                    break;

                case "en":
                    filename = PageHeader + ".pdf";
                    break;

                case "it":
                    filename = "CurriculumVitae.pdf";
                    break;

                case "es":
                    filename = "Curriculum.pdf";
                    break;

                case "fr":
                    filename = "CurriculumVitae.pdf";
                    break;

                default:
                    filename = "Resume.pdf";
                    break;
            }

            using var stream = new MemoryStream();
            // The document is written to memory and then closed, so no more drawing can follow
            // this call.
            PdfDoc.Save(stream);
            PdfDoc.Close(true);
            // The stream is rewound so SaveService reads the PDF from its first byte.
            stream.Position = 0;
            // Save reports the path it wrote through its out parameter, and View opens that path
            // as a PDF.
            Code.Services.SaveService.Save(out string resultFilePath, filename, stream);
            Code.Services.SaveService.View(resultFilePath, "application/pdf");
        }

        /// <summary>
        /// Gets the branch color brush.
        /// </summary>
        /// <param name="color">Color of the branch.</param>
        /// <returns>Branch color brush<see cref="PdfBrush" />.</returns>
        private static PdfBrush GetBranchColorBrush(Color color)
        {
            // A colour that matches none of the checks below leaves the brush null, and null is
            // returned. Only a null colour falls back to black.
            PdfBrush brush = null;

            if (color is not null)
            {
                // The checks are separate ifs rather than else-if, so every comparison runs.
                // Because the named colours differ, at most one can match.
                if (color.Equals(Colors.Black))
                {
                    brush = PdfBrushes.Black;
                }

                if (color.Equals(Colors.Blue))
                {
                    brush = PdfBrushes.Blue;
                }

                if (color.Equals(Colors.Green))
                {
                    brush = PdfBrushes.Green;
                }

                if (color.Equals(Colors.Orange))
                {
                    brush = PdfBrushes.Orange;
                }

                if (color.Equals(Colors.Violet))
                {
                    brush = PdfBrushes.Violet;
                }

                if (color.Equals(Colors.Red))
                {
                    brush = PdfBrushes.Red;
                }

                if (color.Equals(Colors.Yellow))
                {
                    brush = PdfBrushes.Yellow;
                }

                if (color.Equals(Colors.Pink))
                {
                    brush = PdfBrushes.Pink;
                }
            }
            else
            {
                brush = PdfBrushes.Black;
            }

            return brush;
        }

        /// <summary>
        /// breaks the text into lines.
        /// </summary>
        /// <param name="text">The text.</param>
        private void BreakTextLine(string text)
        {
            if (text is not null)
            {
                var startCharacter = 0;
                // The text is cut into fixed 55-character slices. For example, 120 characters give
                // 3 passes: characters 0–54, then 55–109, then the remaining 10.
                var chainCount = (text.Length / TEXT_LEN) + 1;

                for (var charCount = 1; charCount <= chainCount; charCount++)
                {
                    // The last slice takes everything from startCharacter to the end of the text.
                    // Empty text still makes one pass, draws nothing visible and uses one row.
                    if ((charCount * TEXT_LEN) >= text.Length)
                    {
                        var textToDraw = text[startCharacter..];
                        this.Graphics.DrawString(textToDraw, Font12, PdfBrushes.Black, new RectangleF(175, PageDrawPosition + (this.spacing * (this.lineCounter - 1)), PdfPage.Size.Width, PdfPage.Size.Height));
                    }
                    else
                    {
                        // Full slices get a hyphen unless they end in a space, a comma or a full
                        // stop. The cut can fall inside a word because it goes by character count,
                        // not by word.
                        var textToDraw = text.Substring(startCharacter, TEXT_LEN);

                        // add - to last character if not end with a punctuation mark or a space
                        if (!textToDraw.EndsWith(' ') && !textToDraw.EndsWith(',') && !textToDraw.EndsWith('.'))
                        {
                            textToDraw += "-";
                        }

                        this.Graphics.DrawString(textToDraw, Font12, PdfBrushes.Black, new RectangleF(175, PageDrawPosition + (this.spacing * (this.lineCounter - 1)), PdfPage.Size.Width, PdfPage.Size.Height));
                        startCharacter += TEXT_LEN;
                    }

                    // Each wrapped line moves down by 16 from the row count plus 3 from
                    // PageDrawPosition, which is 19 points. Null text draws nothing and advances
                    // nothing.
                    PageDrawPosition += 3;
                    this.lineCounter++;
                }
            }
        }

        /// <summary>
        /// breaks the text into lines in bold.
        /// </summary>
        /// <param name="text">The text.</param>
        private void BreakTextLineBold(string text)
        {
            if (text is not null)
            {
                var startCharacter = 0;
                // Same wrapping as BreakTextLine but with Font12Bold. It also shares the
                // 55-character slices, the hyphen rule and the 19-point step, so a change to one
                // should be made to both.
                var chainCount = (text.Length / TEXT_LEN) + 1;

                for (var charCount = 1; charCount <= chainCount; charCount++)
                {
                    if ((charCount * TEXT_LEN) >= text.Length)
                    {
                        var textToDraw = text[startCharacter..];
                        this.Graphics.DrawString(textToDraw, Font12Bold, PdfBrushes.Black, new RectangleF(175, PageDrawPosition + (this.spacing * (this.lineCounter - 1)), PdfPage.Size.Width, PdfPage.Size.Height));
                    }
                    else
                    {
                        var textToDraw = text.Substring(startCharacter, TEXT_LEN);

                        // add - to last character if not end with a punctuation mark or a space
                        if (!textToDraw.EndsWith(' ') && !textToDraw.EndsWith(',') && !textToDraw.EndsWith('.'))
                        {
                            textToDraw += "-";
                        }

                        this.Graphics.DrawString(textToDraw, Font12Bold, PdfBrushes.Black, new RectangleF(175, PageDrawPosition + (this.spacing * (this.lineCounter - 1)), PdfPage.Size.Width, PdfPage.Size.Height));
                        startCharacter += TEXT_LEN;
                    }

                    PageDrawPosition += 3;
                    this.lineCounter++;
                }
            }
        }

        /// <summary>
        /// Sets the page background.
        /// </summary>
        private void SetPageBackground()
        {
            // Every "png" in the name becomes "jpg", so the embedded JPEG variant is loaded. Names
            // containing "_blank" leave the page without a background.
            var background = PageBackground.Replace("png", "jpg");
            if (background.Contains("_blank"))
            {
                return;
            }

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            var resourceId = executingAssembly.GetName().Name;
            // The resource name is the assembly name plus ".Resources.Images." plus the adjusted
            // file name. For example, an assembly named App and the background "paper.png" give
            // "App.Resources.Images.paper.jpg".
            var image = new PdfBitmap(executingAssembly.GetManifestResourceStream(resourceId + ".Resources.Images." + background));

            // Saving and restoring the graphics state limits the 0.8 transparency to the
            // background image, so text drawn later is fully opaque.
            var state = PdfPage.Graphics.Save();
            PdfPage.Graphics.SetTransparency(0.8f);

            // The image is stretched over the page's client size from (0,0). The client size
            // excludes margins such as the 25-point right margin set in the constructor.
            PdfPage.Graphics.DrawImage(image, new PointF(0, 0), new SizeF(PdfPage.GetClientSize().Width, PdfPage.GetClientSize().Height));
            PdfPage.Graphics.Restore(state);
        }
    }
}
