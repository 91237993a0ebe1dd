/*
 * Drives the annotation tools of the CalvaRo viewer through TestPhone commands such as "tap",
 * "draw", "slide", "type" and "press". Results are checked in two ways: through the "show" dump of
 * the screen, which Annotations turns into one line per annotation, and through the viewer's own
 * properties, AnnotationMode and SelectedAnnotation. Each test opens its own phone and viewer on
 * the two-page letter. The undo test builds a desktop toolbar for the same viewer, because the
 * phone's toolbars offer no undo.
 */
using System.Text.RegularExpressions;
using Syncfusion.Maui.PdfViewer;

namespace ResumeManagerApp.Tests;

/// <summary>Annotations on the PDF viewer's pages, made with a finger through the viewer's toolbars, palettes and dialogs
/// on the app's PdfViewerPage. Page 1 reads "Dear Sir, beta test"; its word "beta" lies at 101,133 (23 x 9 points).</summary>
public class PdfAnnotationTests
{
    /// <summary>Opens the app's viewer on a two-page letter; returns the viewer.</summary>
    static CalvaRo OpenViewer(TestPhone phone) => PdfViewerTests.Show(phone, PdfViewerTests.MakePdf("Dear Sir, beta test", "Beta version"));

    /// <summary>The annotations the screen shows on the viewer's pages, one a line: "Name: kind, colour, text and place".</summary>
    static string Annotations(TestPhone phone) =>
        string.Join("\n", Regex.Matches(phone.Run("show"), @"AnnotationView #(\w+): ""(.*)""").Select(match => $"{match.Groups[1]}: {match.Groups[2]}"));

    /// <summary>Selects the signature named with a tap; gives the opacity of its image at the pad's points 50,40 and 60,100.</summary>
    static (byte, byte) SignatureOpacities(TestPhone phone, CalvaRo viewer, string name)
    {
        // Tapping the name selects the signature, which must be a StampAnnotation; its ImageStream
        // holds the drawn stroke as an image.
        phone.Run($"tap {name}");
        using var image = SixLabors.ImageSharp.Image.Load<SixLabors.ImageSharp.PixelFormats.Rgba32>(Assert.IsType<StampAnnotation>(viewer.SelectedAnnotation).ImageStream!);
        // The alpha at two pad points tells which stroke the image holds: Signature1, drawn
        // through 50,40, is opaque there and clear at 60,100, while Signature2, drawn through
        // 60,100, is the reverse.
        return (image[50, 40].A, image[60, 100].A);
    }

    [Fact]
    public void ShapesInkStampsAndTheSignatureAreAddedWithTheToolSettingsAndTheEraserRemovesTheInkItCrosses()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);

        // Each "tap Back" leaves a tool before the next is chosen. Of the four signature runs, the
        // one created from an empty pad and the one whose drawing was closed unsaved add nothing,
        // so only two signatures are expected.
        phone.Run("tap Shape", "tap Circle", "tap Thickness", "slide SfSlider 3", "draw Page1 100,100 100,100", "tap Back",
            "tap Shape", "tap Arrow", "draw Page1 100,300 150,320 200,350", "tap Back",
            "tap Ink", "draw Page1 50,400 80,420 120,400", "tap Back",
            "tap Stamp", "tap DRAFT", "draw Page1 300,700 300,700",
            "tap Stamp", "tap \"Custom Stamps\"", "tap #6750A4", "type \"Stamp text\" Checked", "tap Create", "draw Page1 300,750 300,750",
            "tap Signature", "draw SignaturePad 10,10 50,40 90,10", "tap Create", "draw Page1 300,600 300,600",
            "tap Signature", "tap Create", "tap Page1 100,600",
            "tap Signature", "draw SignaturePad 20,20 80,80", "tap Close", "tap Signature", "tap Create", "tap Page1 100,700",
            "tap Signature", "draw SignaturePad 10,150 60,100 110,150", "tap Create", "draw Page1 400,200 400,200");

        Assert.Equal(AnnotationMode.None, viewer.AnnotationMode);
        string annotations = Annotations(phone);
        // A single-point draw centres the annotation at its default size: a 255 x 160 signature at
        // 300,600 gives 300 - 127.5 and 600 - 80, shown as 173,520. A stroke gives its bounding
        // box, e.g. ink through x 50 to 120 and y 400 to 420 is 70 x 20. The custom stamp's typed
        // "Checked" shows upper-cased.
        Assert.Equal("""
            Circle1: Circle #FF0000 at 50,50 (100 x 100)
            Arrow1: Arrow #FF0000 at 100,300 (100 x 50)
            Ink1: Ink at 50,400 (70 x 20)
            Stamp1: Stamp "DRAFT" at 225,682 (150 x 36)
            Stamp2: Stamp "CHECKED" at 225,732 (150 x 36)
            Signature1: Signature at 173,520 (255 x 160)
            Signature2: Signature at 273,120 (255 x 160)
            """, annotations);
        // Reselecting Circle1 and opening Thickness shows the 3 set before drawing, so the tool's
        // thickness was kept on the annotation.
        Assert.Contains("SfSlider: 3", phone.Run("tap Circle1", "tap Thickness", "show"));
        Assert.Equal(((byte)255, (byte)0), SignatureOpacities(phone, viewer, "Signature1"));
        Assert.Equal(((byte)0, (byte)255), SignatureOpacities(phone, viewer, "Signature2"));

        // The eraser stroke down x = 80 from 380 to 440 crosses the ink, which passes through
        // 80,420, and no other annotation.
        phone.Run("tap Back", "tap Eraser", "draw Page1 80,380 80,440");
        // Annotations joins lines with "\n", so removing the Ink1 line with its "\n" leaves the
        // other lines in their order.
        Assert.Equal(annotations.Replace("Ink1: Ink at 50,400 (70 x 20)\n", ""), Annotations(phone));
    }

    [Fact]
    public void LeavingTheEraserForAnotherToolTakesItsPointerOffTheViewer()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);

        // Switching from the Eraser to Ink and back must not leave a second eraser pointer behind
        // after the final Back.
        phone.Run("tap Eraser", "tap Back", "tap Ink", "tap Back", "tap Eraser", "tap Back");

        Assert.Empty(viewer.Children.OfType<InkEraserView>());
    }

    [Fact]
    public void FreeTextAndStickyNoteKeepTheTextTypedInTheirDialogs()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);

        // The default boxes are centred on the point: 150 x 24 free text at 300,500 gives 225,488,
        // and a 24 x 24 note at 500,100 gives 488,88.
        phone.Run("tap FreeText", "draw Page1 300,500 300,500", "type \"Free text\" Hello there", "tap OK",
            "tap StickyNote", "draw Page1 500,100 500,100", "type Note Call back on Monday", "tap Save");

        Assert.Equal("""
            FreeText1: FreeText #000000 "Hello there" at 225,488 (150 x 24)
            StickyNote1: StickyNote #FFFF00 "Call back on Monday" at 488,88 (24 x 24)
            """, Annotations(phone));
        Assert.Equal(AnnotationMode.None, viewer.AnnotationMode);
        // No "Editor" in the dump means both text dialogs closed after OK and Save.
        Assert.DoesNotContain("Editor", phone.Run("show"));
    }

    [Fact]
    public void TextMarkupMarksTheWordPressedAndTheWordsAStrokeSpans()
    {
        using var phone = new TestPhone();
        OpenViewer(phone);

        // The press at 110,137 falls inside "beta" (x 101 to 124, y 133 to 142) and selects it for
        // the highlight; the underline stroke from x 55 to 90 lies inside "Dear Sir," (x 50 to
        // 97), and it marks both words whole.
        phone.Run("press Page1 110,137 110,137", "tap TextMarkup", "tap Highlight", "tap Back", "tap TextMarkup", "tap Underline", "draw Page1 55,137 90,137");

        Assert.Equal("""
            Highlight1: Highlight "beta" at 101,133 (23 x 9)
            Underline1: Underline "Dear Sir," at 50,133 (47 x 9)
            """, Annotations(phone));
    }

    [Fact]
    public void ATappedAnnotationIsRecolouredFromThePaletteDeletedAndBroughtBackByUndo()
    {
        using var phone = new TestPhone();
        var viewer = OpenViewer(phone);

        // The default 100 x 100 square centred at 300,300 lands at 250,250.
        phone.Run("tap Shape", "tap Square", "draw Page1 300,300 300,300", "tap Back", "tap Square1", "tap Color", "tap #1108FF");
        // The ", selected" suffix shows the square stays selected after its colour is changed.
        Assert.Equal("Square1: Square #1108FF at 250,250 (100 x 100), selected", Annotations(phone));

        phone.Run("tap Delete");
        Assert.Empty(Annotations(phone));
        Assert.Null(viewer.SelectedAnnotation);

        // Undo is offered by the desktop toolbar; the phone's toolbars have none.
        var desktopToolbar = new PrimaryToolbarViewDesktop(viewer);
        // The undo item is read after this call, and the test expects UndoView to be set by then.
        desktopToolbar.EnablePrimaryToolbarIcons();
        var undo = desktopToolbar.UndoView!.View;
        // The first undo brings back the deleted square with its new colour; the second undoes the
        // recolouring, back to the default #FF0000.
        undo.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(undo);
        Assert.Equal("Square1: Square #1108FF at 250,250 (100 x 100)", Annotations(phone));
        undo.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(undo);
        Assert.Equal("Square1: Square #FF0000 at 250,250 (100 x 100)", Annotations(phone));
    }
}
