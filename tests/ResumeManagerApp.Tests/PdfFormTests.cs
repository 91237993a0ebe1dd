using System.Text;
using PdfSharpCore.Drawing;

namespace ResumeManagerApp.Tests;

/// <summary>The PDF viewer on the app's viewer page: a protected document's password, a link and a combo box field.</summary>
public class PdfFormTests
{
    /// <summary>A two-page PDF written by PdfSharpCore, with a web link on page 1, protected by a password if one is given.</summary>
    static byte[] PdfSharpCorePdf(string userPassword = null)
    {
        var document = new PdfSharpCore.Pdf.PdfDocument();
        var page = document.AddPage();
        // A4 is 842 points high, which the link tap in the tests relies on.
        page.Size = PdfSharpCore.PageSize.A4;
        page.AddWebLink(new PdfSharpCore.Pdf.PdfRectangle(new XRect(50, 700, 200, 20)), "https://jobs.example.com/developer");
        document.AddPage();
        if (userPassword != null)
            document.SecuritySettings.UserPassword = userPassword;
        using var pdf = new MemoryStream();
        document.Save(pdf, false);
        return pdf.ToArray();
    }

    [Fact]
    public void APasswordProtectedPdfOpensWithItsPasswordAndAWrongOneIsRefusedInTheDialog()
    {
        using var phone = new TestPhone();

        // The wrong password leaves the dialog open with no page loaded.
        var viewer = PdfViewerTests.Show(phone, PdfSharpCorePdf(userPassword: "secret"), "type Password wrong", "tap Open");
        Assert.Contains("Invalid password", phone.Run("show"));
        Assert.Equal(0, viewer.PageCount);

        phone.Run("type Password secret", "tap Open");
        Assert.DoesNotContain("Password protected", phone.Run("show"));
        Assert.Equal((2, 1), (viewer.PageCount, viewer.PageNumber));
    }

    [Fact]
    public void ATapOnALinkOpensTheHyperlinkDialogWhoseOpenButtonHandsTheAddressToTheLauncherThoughASignatureWasMadeInTheDocumentBefore()
    {
        using var phone = new TestPhone();
        // The signature is made in a first document and never placed, before the second document
        // is shown.
        PdfViewerTests.Show(phone, PdfViewerTests.MakePdf("Signed, not placed"), "tap Signature", "draw SignaturePad 10,10 50,40 90,10", "tap Create");
        // the link's rectangle runs from 700 to 720 points above the foot of the 842-point page
        PdfViewerTests.Show(phone, PdfSharpCorePdf(), "tap Page1 100,130");
        // The launcher's call is printed to the console, so it is captured there.
        string printed = MailerTests.Captured(() => phone.Run("tap Open"));

        Assert.Contains("[Launcher] open https://jobs.example.com/developer", printed);
        Assert.DoesNotContain("Open link", phone.Run("show"));
    }

    [Fact]
    public void ATapOnAComboBoxFieldOpensItsListAndTheItemChosenBecomesItsValue()
    {
        using var phone = new TestPhone();
        var pdf = Encoding.ASCII.GetBytes("""
            %PDF-1.4
            1 0 obj << /Type /Catalog /Pages 2 0 R /AcroForm << /Fields [4 0 R] >> >> endobj
            2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj
            3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 300 200] /Annots [4 0 R] >> endobj
            4 0 obj << /Type /Annot /Subtype /Widget /P 3 0 R /Rect [50 150 150 170] /FT /Ch /Ff 131072 /T (Country) /Opt [(Germany) (Italy) (Spain)] /V (Germany) >> endobj
            trailer << /Size 5 /Root 1 0 R >>
            %%EOF
            """);
        // the field runs from 150 to 170 points above the foot of the 200-point page
        PdfViewerTests.Show(phone, pdf, "tap Page1 60,40", "pick Country Italy");

        // Picking an item closes the list.
        Assert.DoesNotContain("Country", phone.Run("show"));
        // Tapping the field again opens the list with the picked item selected.
        Assert.Contains("ListView: selected: Italy", phone.Run("tap Page1 60,40", "show"));
    }
}
