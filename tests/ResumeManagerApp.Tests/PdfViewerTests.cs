using Syncfusion.Maui.PdfViewer;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace ResumeManagerApp.Tests;

/// <summary>The PDF viewer CalvaRo on the app's viewer page: opening a document.</summary>
public class PdfViewerTests
{
    /// <summary>A PDF with one line of text on each page.</summary>
    internal static byte[] MakePdf(params string[] pageTexts)
    {
        var builder = new PdfDocumentBuilder();
        // A standard 14 font needs no embedded font file.
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        foreach (var text in pageTexts)
            builder.AddPage(PageSize.A4).AddText(text, 12, new PdfPoint(50, 700), font);
        return builder.Build();
    }

    /// <summary>Shows a PDF on the app's viewer page through its route, as the app opens a file, runs the commands that
    /// follow and gives the page's viewer.</summary>
    internal static CalvaRo Show(TestPhone phone, byte[] pdf, params string[] commands)
    {
        // A fresh name for each call, so tests never share a file. The name starts with "letter-",
        // which the viewer page shows as the document name.
        string path = Path.Combine(TestSetup.DataRoot, $"letter-{Guid.NewGuid():N}.pdf");
        File.WriteAllBytes(path, pdf);
        // The file path goes in the route's filePath query, the way the app opens a file.
        phone.Run(["back", $"go PdfViewerPage?filePath={path}", .. commands]);
        return phone.CurrentPage.FindByName<CalvaRo>("PdfViewer");
    }

    [Fact]
    public void OpeningADocumentOnTheViewerPageShowsItsNameAndPageOneOfN()
    {
        using var phone = new TestPhone();

        var viewer = Show(phone, MakePdf("Cover Letter for the job", "Dear Sir, this letter is short", "Regards LETTER END"));

        var page = Assert.IsType<Code.Views.PdfViewerPage>(phone.CurrentPage);
        Assert.StartsWith("letter-", page.DocumentName);
        Assert.Equal((3, 1), (viewer.PageCount, viewer.PageNumber));
    }

    [Fact]
    public void AFileThatIsNoPdfShowsAnErrorAndNoPages()
    {
        using var phone = new TestPhone();

        // Bytes that are no PDF: the viewer shows no pages and an error label instead.
        var viewer = Show(phone, "not a pdf"u8.ToArray());

        Assert.Equal(0, viewer.PageCount);
        Assert.Contains("Label: \"Error\"", phone.Run("show"));
    }
}
