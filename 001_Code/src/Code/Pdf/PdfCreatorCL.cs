// Ignore Spelling: Pdf

using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Models;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using System.Globalization;

namespace ResumeManagerApp.Code.Pdf
{
    /// <summary>
    /// Builds a cover letter PDF with Syncfusion. When text overflows, a new page is added and the
    /// current PdfPage and Graphics are swapped to it, and the result is written to the docs
    /// directory.
    /// </summary>
    public class PdfCreatorCL
    {
        /// <summary>
        /// Initialized before the constructor body runs, so the constructor can add the first page.
        /// </summary>
        public PdfDocument PdfDoc { get; set; } = new PdfDocument();
        public PdfCreatorCL()
        {
            PdfPage = PdfDoc.Pages.Add();
            // Graphics draws on one page only, so every place that adds a page reassigns it.
            Graphics = PdfPage.Graphics;
        }
        public PdfPage PdfPage { get; set; }
        public PdfGraphics Graphics { get; set; }

        /// <summary>
        /// Expression-bodied, so each access creates a new font instance.
        /// </summary>
        public static PdfStandardFont Font12 => new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Regular);
        public static PdfStandardFont Font12Bold => new PdfStandardFont(PdfFontFamily.Helvetica, 12, PdfFontStyle.Bold);
        /// <summary>
        /// Resolved through Functions.GetDocsDirectory on every access rather than stored.
        /// </summary>
        public static string Path { get { return Functions.GetDocsDirectory(); } }
        public int PageDrawPosition { get; set; }
        /// <summary>
        /// Splits the body on Environment.NewLine and draws each line at x 50, 15 points below the
        /// previous one. Blank lines are counted as paragraph breaks, and that count decides where
        /// place and date and the subject line go. Only the file name, without its directory, comes
        /// back through fileName.
        /// </summary>
        public void GenerateCoverLetterBody(string body, out string fileName)
        {
            int positionOffset = 15;
            int lineCounter = 0;
            int pointY = 0;
            int paragraphCounter = 0;
            bool isSubjectLineDrawn = false;
            bool isPlaceAndDateDrawn = false;
            string currentLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            PageDrawPosition = 30;
            // The next line sits at 30 + 15 × lineCounter, so a new page starts once lineCounter
            // reaches 48 (y 750). Resetting the counter puts the next line back at y 30.
            void AddPageWhenFull()
            {
                if (PageDrawPosition + positionOffset * lineCounter >= 750)
                {
                    PdfPage = PdfDoc.Pages.Add();
                    Graphics = PdfPage.Graphics;
                    lineCounter = 0;
                }
            }
            foreach (string line in body.Split(Environment.NewLine))
            {
                AddPageWhenFull();
                string text = line;
                // Once three blank lines have passed, place and date are drawn a single time at y
                // 30 of the current page. The continue means the line that triggered this is not
                // drawn and lineCounter does not move.
                if (paragraphCounter >= 3 && !isPlaceAndDateDrawn)
                {
                    AddPlaceAndDate(y: 30);
                    isPlaceAndDateDrawn = true;
                    continue;
                }
                //Subjectline
                if (paragraphCounter >= 6 && !isSubjectLineDrawn)
                {
                    // Only after six blank lines is this check made: the first line that starts
                    // with one of these phrases (ignoring case, current culture) is drawn in bold.
                    // Earlier or later matching lines are drawn as normal text.
                    if (
                        text.StartsWith("application as ", StringComparison.CurrentCultureIgnoreCase) ||
                        text.StartsWith("application for ", StringComparison.CurrentCultureIgnoreCase) ||
                        text.StartsWith("bewerbung als ", StringComparison.CurrentCultureIgnoreCase) ||
                        text.StartsWith("application en tant que ", StringComparison.CurrentCultureIgnoreCase) ||
                        text.StartsWith("applicazione come ", StringComparison.CurrentCultureIgnoreCase) ||
                        text.StartsWith("aplicación como ", StringComparison.CurrentCultureIgnoreCase)

                        )
                    {
                        pointY = PageDrawPosition + positionOffset * lineCounter;
                        Graphics.DrawString(text, Font12Bold, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(50, pointY, PdfPage.Size.Width, PdfPage.Size.Height));
                        lineCounter++;
                        isSubjectLineDrawn = true;
                        continue;
                    }

                }
                //Normal text
                if (text.Length < 79)
                {
                    // Lines of up to 78 characters are drawn whole; longer ones go through the
                    // wrapping loop below.
                    pointY = PageDrawPosition + positionOffset * lineCounter;
                    Graphics.DrawString(text, Font12, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(50, pointY, PdfPage.Size.Width, PdfPage.Size.Height));
                    lineCounter++;
                }
                else//Long text
                {
                    string searchText = string.Empty;
                    string trennWort = string.Empty;
                    int index = 0;
                    int startIndex = 0;
                    while (true)
                    {
                        AddPageWhenFull();
                        startIndex = line.Length - line[startIndex..].TrimStart().Length; // the window starts after the spaces
                        if (startIndex + 78 <= line.Length)
                        {
                            searchText = line.Substring(startIndex, 78).TrimStart();
                            // Breaks at the last space in the 78-character window. Example: with
                            // the last space at index 70, the partial word after it has 7
                            // characters, so 71 characters ending in that space are drawn and
                            // startIndex moves 71 ahead, starting the next window at that word.
                            if (!searchText.EndsWith(' ') && searchText.Contains(' '))
                            {
                                index = searchText.LastIndexOf(' ');
                                text = searchText.Substring(0, index).TrimStart();
                                trennWort = searchText[index..].TrimStart();
                            }
                            else
                            {
                                // When the window ends in a space or contains none, all 78
                                // characters are drawn, which cuts a word when there is no space.
                                text = searchText;
                                startIndex += 78;
                                trennWort = string.Empty;
                            }
                            //Umbrechen am letzten Leerzeichen in Zeile
                            if (!string.IsNullOrEmpty(trennWort))
                            {
                                text = searchText[..(78 - trennWort.Length)].TrimStart();
                                startIndex += (78 - trennWort.Length);
                                trennWort = string.Empty;
                            }

                        }
                        else
                        {
                            // Fewer than 78 characters remain, so the rest is drawn as the last
                            // piece of this line and the loop ends.
                            text = line[startIndex..].TrimStart();
                            pointY = PageDrawPosition + positionOffset * lineCounter;
                            Graphics.DrawString(text, Font12, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(50, pointY, PdfPage.Size.Width, PdfPage.Size.Height));
                            lineCounter++;
                            break;
                        }
                        pointY = PageDrawPosition + positionOffset * lineCounter;
                        Graphics.DrawString(text, Font12, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(50, pointY, PdfPage.Size.Width, PdfPage.Size.Height));
                        lineCounter++;

                    }
                }
                // text holds the last drawn piece, so only a line that came out empty counts as a
                // paragraph break.
                if (string.IsNullOrEmpty(text))
                {
                    paragraphCounter++;
                }
            }
            if (pointY >= 800)
            {
                PdfPage = PdfDoc.Pages.Add();
                Graphics = PdfPage.Graphics;
                pointY = 30;
            }
            // The German attachments heading is drawn only for the "de" culture. It goes to the
            // fixed y 750 when the last line was at y 400 or more, otherwise two line heights
            // below it; for example, a last line at y 300 puts it at y 330.
            if (pointY >= 400 && pointY <= 800)
            {
                if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.Equals("de"))
                {
                    Graphics.DrawString("Anlagen", Font12Bold, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(50, 750, PdfPage.Size.Width, PdfPage.Size.Height));
                }
            }
            else if (CultureInfo.CurrentCulture.TwoLetterISOLanguageName.Equals("de"))
            {
                Graphics.DrawString("Anlagen", Font12Bold, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(50, pointY + positionOffset * 2, PdfPage.Size.Width, PdfPage.Size.Height));
            }
            // Uses the language read at the start of the call; any unlisted language gets the
            // English name.
            switch (currentLanguage)
            {
                case "de":
                    fileName = "Anschreiben.pdf";
                    break;
                case "en":
                    fileName = "Cover letter.pdf";
                    break;
                case "it":
                    fileName = "Lettera di presentazione.pdf";
                    break;
                case "es":
                    fileName = "Carta de presentación.pdf";
                    break;
                case "fr":
                    fileName = "Lettre de motivation.pdf";
                    break;
                default:
                    fileName = "Cover letter.pdf";
                    break;
            }
            string fullFile = System.IO.Path.Combine(Path, fileName);
            MemoryStream stream = new();
            // The bytes must be saved to the memory stream before Close(true) closes the document.
            PdfDoc.Save(stream);
            PdfDoc.Close(true);

            stream.Position = 0;

            // An existing file with the same name is deleted, then recreated with the saved bytes.
            if (File.Exists(fullFile))
                File.Delete(fullFile);
            FileStream fileStream = new(fullFile, FileMode.Create);
            fileStream.Write(stream.ToArray());
            fileStream.Flush();
            fileStream.Close();

            StreamWriter writer = new(stream);
            writer.Write(stream.ToArray());
            writer.Flush();
            writer.Close();
        }


        /// <summary>
        /// Draws the current user's city and today's short date, in the current culture's format,
        /// at x 330 and the given y. If the city is empty, a single space is drawn instead.
        /// </summary>
        public void AddPlaceAndDate(int y)
        {
            User user = App.User;
            Graphics.DrawString(
                !string.IsNullOrEmpty(user.City) ?
                user.City + ", " + DateTime.Now.ToShortDateString()
                : " ",
                Font12, PdfBrushes.Black, new Syncfusion.Drawing.RectangleF(330, y, PdfPage.Size.Width, PdfPage.Size.Height));

        }
    }
}
