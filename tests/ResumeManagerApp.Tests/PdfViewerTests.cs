using Syncfusion.Maui.PdfViewer;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace ResumeManagerApp.Tests;

/// <summary>The PDF viewer CalvaRo: opening a document, going to a page, page layouts, search, leaving.</summary>
public class PdfViewerTests
{
    /// <summary>A PDF with one line of text on each page.</summary>
    static MemoryStream MakePdf(params string[] pageTexts)
    {
        var builder = new PdfDocumentBuilder();
        var font = builder.AddStandard14Font(Standard14Font.Helvetica);
        foreach (var text in pageTexts)
            builder.AddPage(PageSize.A4).AddText(text, 12, new PdfPoint(50, 700), font);
        return new MemoryStream(builder.Build());
    }

    static CalvaRo OpenViewer() => new() { DocumentSource = MakePdf("Cover Letter for the job", "Dear Sir, this letter is short", "Regards LETTER END") };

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
    public void GoToPageMovesThePageAndAPageOutsideTheDocumentIsIgnored()
    {
        var viewer = OpenViewer();

        viewer.GoToPage(3);
        Assert.Equal(3, viewer.PageNumber);
        Assert.False(viewer.GoToLastPageCommand.CanExecute(null));

        viewer.GoToPreviousPageCommand.Execute(true);
        Assert.Equal(2, viewer.PageNumber);

        viewer.GoToPage(4);
        viewer.GoToPage(0);
        Assert.Equal(2, viewer.PageNumber);
    }

    [Fact]
    public void ThePageNavigationErrorDialogShowsItsMessageUntilOkIsTapped()
    {
        var viewer = OpenViewer();

        viewer.ShowPageNagivationErrorDialog("Error", "Invalid page number");

        var dialog = Assert.Single(viewer.Children.OfType<MessageDialog>());
        Assert.True(dialog.IsOpen);
        Assert.Equal("Invalid page number", dialog.Description);
        FindButton(dialog, "OK")!.SendClicked();
        Assert.DoesNotContain(dialog, viewer.Children);
    }

    [Fact]
    public void AFileThatIsNoPdfShowsAnErrorAndNoPages()
    {
        var viewer = new CalvaRo { DocumentSource = new MemoryStream("not a pdf"u8.ToArray()) };

        Assert.Equal(0, viewer.PageCount);
        Assert.Single(viewer.Children.OfType<MessageDialog>());
    }

    [Fact]
    public void SwitchingToSinglePageShowsOnePageAndBackToContinuousKeepsThePage()
    {
        var viewer = OpenViewer();
        viewer.GoToPage(2);

        viewer.PageLayoutMode = PageLayoutMode.Single;
        Assert.NotNull(viewer.SinglePageViewContainer);
        Assert.Contains(viewer.SinglePageViewContainer, viewer.ScrollViewGridMobile!.Children);
        Assert.DoesNotContain(viewer.ScrollView, viewer.ScrollViewGridMobile.Children);
        viewer.GoToPage(3);
        Assert.Equal(3, viewer.SinglePageViewContainer.Pages[1]!.PresentedContent!.PageNumber);

        viewer.PageLayoutMode = PageLayoutMode.Continuous;
        Assert.Contains(viewer.ScrollView, viewer.ScrollViewGridMobile.Children);
        Assert.Equal(3, viewer.PageNumber);
    }

    [Fact]
    public void ASinglePageLayoutChosenBeforeTheDocumentLoadsAppliesWhenItLoads()
    {
        var viewer = new CalvaRo { PageLayoutMode = PageLayoutMode.Single };

        viewer.DocumentSource = MakePdf("one", "two");

        Assert.NotNull(viewer.SinglePageViewContainer);
        Assert.Equal(1, viewer.SinglePageViewContainer.Pages[1]!.PresentedContent!.PageNumber);
    }

    [Fact]
    public async Task SearchReportsEachPageAndNextAndPreviousWrapAroundTheMatches()
    {
        var viewer = OpenViewer();
        var progress = new List<TextSearchProgressEventArgs>();
        viewer.TextSearchProgress += (sender, e) => progress.Add(e);

        var result = await viewer.SearchTextAsync("letter");

        Assert.Equal([1, 2, 3], progress.Select(e => e.TotalPagesSearched));
        Assert.All(progress, e => Assert.Same(result, e.SearchResult));
        Assert.Equal(3, result!.TotalMatchesCount);
        Assert.Equal(0, result.CurrentMatchIndex);
        Assert.Equal(1, viewer.PageNumber);
        result.GoToNextMatch();
        Assert.Equal(2, viewer.PageNumber);
        result.GoToPreviousMatch();
        result.GoToPreviousMatch();
        Assert.Equal(2, result.CurrentMatchIndex);
        Assert.Equal(3, viewer.PageNumber);
    }

    [Fact]
    public async Task AMatchCaseSearchFindsOnlyTheSameCase()
    {
        var viewer = OpenViewer();

        var result = await viewer.SearchTextAsync("letter", TextSearchOptions.CaseSensitive);

        Assert.Equal(1, result!.TotalMatchesCount);
        Assert.Equal(2, viewer.PageNumber);
        result.Clear();
        Assert.Equal(0, result.TotalMatchesCount);
        Assert.Equal(-1, result.CurrentMatchIndex);
    }

    [Fact]
    public void LeavingThePageUnloadsTheDocumentTwiceWithoutHarm()
    {
        var viewer = OpenViewer();

        viewer.UnloadDocument();
        viewer.UnloadDocument();

        Assert.Equal(0, viewer.PageCount);
        Assert.Equal(0, viewer.PageNumber);
        Assert.False(viewer.GoToNextPageCommand.CanExecute(null));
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
