using Syncfusion.Maui.PdfViewer;

namespace ResumeManagerApp.Tests;

/// <summary>Annotations on the PDF viewer's pages, made with a finger through the viewer's toolbars, palettes and dialogs
/// on the app's PdfViewerPage. Page 1 reads "Dear Sir, beta test"; its word "beta" lies at 101,133 (23 x 9 points).</summary>
public class PdfAnnotationTests
{
    /// <summary>Opens the app's viewer on a two-page letter; returns the viewer.</summary>
    static CalvaRo OpenViewer(TestPhone phone) => PdfViewerTests.Show(phone, PdfViewerTests.MakePdf("Dear Sir, beta test", "Beta version"));

    static List<Annotation> Page1(CalvaRo viewer) => [.. viewer.PageAnnotations(1)];

    [Fact]
    public void ShapesInkStampsAndTheSignatureAreAddedWithTheToolSettingsAndTheEraserRemovesTheInkItCrosses()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);
        viewer.AnnotationSettings.Circle.BorderWidth = 3;

        phone.Run("tap Shape", "tap Circle", "draw Page1 100,100 100,100", "tap Back", "tap Shape", "tap Arrow", "draw Page1 100,300 150,320 200,350", "tap Back",
            "tap Ink", "draw Page1 50,400 80,420 120,400", "tap Back",
            "tap Stamp", "tap DRAFT", "draw Page1 300,700 300,700",
            "tap Stamp", "tap \"Custom Stamps\"", "tap #6750A4", "type \"Stamp text\" Checked", "tap Create", "draw Page1 300,750 300,750",
            "tap Signature", "tap Create", "tap Page1 300,400",
            "tap Signature", "draw SignaturePad 10,10 50,40 90,10", "tap Create", "draw Page1 300,600 300,600");

        var (circle, arrow, ink) = (Page1(viewer)[0], Page1(viewer)[1], Page1(viewer)[2]);
        Assert.Equal((new RectF(50, 50, 100, 100), 3f), (circle.Bounds, Assert.IsType<CircleAnnotation>(circle).BorderWidth));
        Assert.Equal(new RectF(100, 300, 100, 50), Assert.IsType<ArrowAnnotation>(arrow).Bounds);
        Assert.Equal(3, Assert.IsType<InkAnnotation>(ink).Points.Count);
        Assert.Equal([("DRAFT", false), ("CHECKED", false), ("", true)], Page1(viewer).OfType<StampAnnotation>().Select(stamp => (stamp.Label, stamp.IsSignature)));
        var signature = Page1(viewer).OfType<StampAnnotation>().Last();
        using var image = SixLabors.ImageSharp.Image.Load<SixLabors.ImageSharp.PixelFormats.Rgba32>(signature.ImageStream!);
        Assert.Equal(new RectF(300 - image.Width / 2f, 600 - image.Height / 2f, image.Width, image.Height), signature.Bounds);
        Assert.Equal((255, 0), (image[50, 40].A, image[50, 100].A));
        Assert.Equal(AnnotationMode.None, viewer.AnnotationMode);

        phone.Run("tap Eraser", "draw Page1 80,380 80,440");
        Assert.DoesNotContain(ink, Page1(viewer));
        Assert.Equal(5, Page1(viewer).Count);
    }

    [Fact]
    public void FreeTextAndStickyNoteKeepTheTextTypedInTheirDialogs()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);

        phone.Run("tap FreeText", "draw Page1 300,500 300,500", "type \"Free text\" Hello there", "tap OK",
            "tap StickyNote", "draw Page1 500,100 500,100", "type Note Call back on Monday", "tap Save");

        var freeText = Assert.IsType<FreeTextAnnotation>(Page1(viewer)[0]);
        Assert.Equal(("Hello there", viewer.AnnotationSettings.FreeText.FontSize), (freeText.Text, freeText.FontSize));
        Assert.Equal("Call back on Monday", Assert.IsType<StickyNoteAnnotation>(Page1(viewer)[1]).Text);
        Assert.Equal(AnnotationMode.None, viewer.AnnotationMode);
        Assert.DoesNotContain(viewer.Children, child => child is FreeTextDialog or StickyNoteDialog);
    }

    [Fact]
    public void TextMarkupMarksTheWordPressedAndTheWordsAStrokeSpans()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);

        phone.Run("tap Search", "type SearchEntry beta", "tap SearchBackIcon", "press Page1 110,137 110,137",
            "tap TextMarkup", "tap Highlight", "tap Back", "tap TextMarkup", "tap Underline", "draw Page1 55,137 90,137");

        var highlight = Assert.IsType<HighlightAnnotation>(Page1(viewer)[0]);
        Assert.Equal(("beta", 101f, 133f), (highlight.MarkedText, MathF.Round(highlight.Bounds.X), MathF.Round(highlight.Bounds.Y)));
        Assert.Equal("Dear Sir,", Assert.IsType<UnderlineAnnotation>(Page1(viewer)[1]).MarkedText);
    }

    [Fact]
    public void ATappedAnnotationIsRecolouredFromThePaletteDeletedAndBroughtBackByUndo()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);
        phone.Run("tap Shape", "tap Square", "draw Page1 300,300 300,300", "tap Back");
        var square = Assert.IsType<SquareAnnotation>(Assert.Single(Page1(viewer)));

        phone.Run("tap Square1", "tap Color", "tap #1108FF");
        Assert.Same(square, viewer.SelectedAnnotation);
        Assert.Equal(Color.FromArgb("#1108FF"), square.Color);

        phone.Run("tap Delete");
        Assert.Empty(Page1(viewer));
        Assert.Null(viewer.SelectedAnnotation);

        // Undo is offered by the desktop toolbar; the phone's toolbars have none.
        var desktopToolbar = new PrimaryToolbarViewDesktop(viewer);
        desktopToolbar.EnablePrimaryToolbarIcons();
        var undo = desktopToolbar.UndoView!.View;
        undo.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(undo);
        Assert.Same(square, Assert.Single(Page1(viewer)));
        undo.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(undo);
        Assert.Equal(Colors.Red, square.Color);
    }
}
