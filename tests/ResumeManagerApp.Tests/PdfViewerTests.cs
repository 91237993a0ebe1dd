using Syncfusion.Maui.PdfViewer;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace ResumeManagerApp.Tests;

/// <summary>The PDF viewer CalvaRo: opening a document.</summary>
public class PdfViewerTests
{
    /// <summary>A PDF with one line of text on each page.</summary>
    internal static byte[] MakePdf(params string[] pageTexts)
    {
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        foreach (var text in pageTexts)
            builder.AddPage(PageSize.A4).AddText(text, 12, new PdfPoint(50, 700), font);
        return builder.Build();
    }

    static CalvaRo OpenViewer() => new() { DocumentSource = new MemoryStream(MakePdf("Cover Letter for the job", "Dear Sir, this letter is short", "Regards LETTER END")) };

    [Fact]
    public void OpeningADocumentShowsPageOneOfN()
    {
        var viewer = OpenViewer();

        Assert.Equal(3, viewer.PageCount);
        Assert.Equal(1, viewer.PageNumber);
        Assert.False(viewer.GoToPreviousPageCommand.CanExecute(null));
        Assert.True(viewer.GoToNextPageCommand.CanExecute(null));
    }

    [Fact]
    public void AFileThatIsNoPdfShowsAnErrorAndNoPages()
    {
        var viewer = new CalvaRo { DocumentSource = new MemoryStream("not a pdf"u8.ToArray()) };

        Assert.Equal(0, viewer.PageCount);
        Assert.Single(viewer.Children.OfType<MessageDialog>());
    }

    static Button? FindButton(Element root, string text)
    {
        foreach (var child in ((IVisualTreeElement)root).GetVisualChildren().OfType<Element>())
        {
            if ((child is Button button && button.Text == text ? button : FindButton(child, text)) is Button found)
                return found;
        }
        return null;
    }
}
