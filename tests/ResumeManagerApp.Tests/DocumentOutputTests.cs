using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Code.Models;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Pdf;
using ResumeManagerApp.Code.ViewModels;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;
using Colors = Microsoft.Maui.Graphics.Colors;

namespace ResumeManagerApp.Tests;

/// <summary>What the app writes out: the cover letter and CV as PDF, the applications as Excel file, the CV data.</summary>
public class DocumentOutputTests
{
    static string PdfText(string path)
    {
        using var pdf = UglyToad.PdfPig.PdfDocument.Open(path);
        return string.Join("\n", pdf.GetPages().SelectMany(p => p.GetWords()
            .GroupBy(w => Math.Round(w.BoundingBox.Bottom))
            .OrderByDescending(line => line.Key)
            .Select(line => string.Join(" ", line.OrderBy(w => w.BoundingBox.Left).Select(w => w.Text)))));
    }

    [Fact]
    public void CoverLetterPdfHoldsTheLetterTypedOnItsPageWithAWordLongerThanALineCut()
    {
        using var phone = new TestPhone("de-DE");
        LogicTestData.SaveUser();
        int id = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));
        string link = "https://jobs.example.com/angebote/2026/entwickler-csharp-maui-sqlite-hamburg-remote-vollzeit-x";
        string body = $"Ihre Anzeige unter {link} habe ich gelesen.";

        phone.ShowTheSavedApplications();
        phone.Run("pick ListViewResumes Muster", "tap email_address_editor.svg",
            $"type editorCL {body}", "tap BtnCreatePDF", "back", "tap BtnCreatePDF", "back");

        Assert.Equal(body, Assert.IsType<Code.Views.CoverLetterPage>(phone.CurrentPage).ViewModel.CoverLetterBody);
        string text = PdfText(Path.Combine(Functions.GetDocsDirectory(), id.ToString(), "Anschreiben.pdf"));
        Assert.Contains("Max Mustermann", text);
        Assert.Contains("Hamburg, " + DateTime.Now.ToShortDateString(), text);
        Assert.Contains("Sehr geehrte Frau Müller,", text);
        Assert.Contains(body, text.Replace("\n", " ").Replace(link[..78] + " ", link[..78]));
        Assert.Contains("Anlagen", text);
    }

    [Fact]
    public void CvPdfHoldsPersonalDataAndBranches()
    {
        LogicTestData.FirstStart();
        Json.DeleteCVFiles();
        Json.SavePersonalData([new PersonalData { Name = "Name", Text = "Max Mustermann" }, new PersonalData { Name = "Anschrift", Text = "Lindenweg 7" + Environment.NewLine + "20095 Hamburg" }]);
        Json.SaveCvData(
        [
            new CVData { BranchName = { Name = "Berufserfahrung", IsDate = true } },
            new CVData { Date = "2020 - 2026", Name = "Entwickler", Text = "Muster GmbH, Berlin", SubText1 = "C# und .NET MAUI" },
        ]);

        PdfCreator creator = new(Colors.Blue, "cv_background1.png");
        creator.GeneratePersonalDetails();
        creator.GenerateCVData();
        creator.AddDocumentFooter(null, "Hamburg, 10.12.2026");
        creator.SavePdfFile();

        string text = PdfText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Lebenslauf.pdf"));
        Assert.Contains("LEBENSLAUF", text);
        Assert.Contains("Max Mustermann", text);
        Assert.Contains("20095 Hamburg", text);
        Assert.Contains("Berufserfahrung", text);
        Assert.Contains("2020 - 2026", text);
        Assert.Contains("- C# und .NET MAUI", text);
        Assert.Contains("Hamburg, 10.12.2026", text);
    }

    [Fact]
    public void CvSignedOnThePadHoldsTheSignatureUntilItIsCleared()
    {
        using var phone = new TestPhone();
        phone.Run("back", "go AddPersonalDataCvPage", "tap TbItemSettingsCV", $"check \"{Code.Cv.Resx.AppResourceCv.SettingsPageSwitchLabelSign}\" on", "back",
            "draw signaturePad 10,60 70,100 140,20", "tap ButtonAcceptChanges");
        string cv = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "*.pdf").Single();
        using (var pdf = UglyToad.PdfPig.PdfDocument.Open(cv))
        {
            Assert.Single(pdf.GetPage(1).GetImages());
        }

        phone.Run("tap buttonClearSignature", "tap ButtonAcceptChanges");
        using var cleared = UglyToad.PdfPig.PdfDocument.Open(cv);
        Assert.Empty(cleared.GetPage(1).GetImages());
    }

    [Fact]
    public void CvBranchMovesWithItsEntries()
    {
        LogicTestData.FirstStart();
        Json.SaveCvData(
        [
            new CVData { BranchName = { Name = "Berufserfahrung" } },
            new CVData { Name = "Entwickler", Text = "Muster GmbH" },
            new CVData { BranchName = { Name = "Ausbildung" } },
            new CVData { Name = "Studium", Text = "Informatik" },
            new CVData { Name = "Abitur", Text = "Gymnasium" },
        ]);

        Json.MoveBranchDown(1);
        Assert.Equal(new[] { "Ausbildung", "Studium", "Abitur", "Berufserfahrung", "Entwickler" }, Json.GetCVDataContent().Select(d => d.BranchName.Name ?? d.Name));

        Json.MoveBranchUp(2);
        Assert.Equal(new[] { "Berufserfahrung", "Entwickler", "Ausbildung", "Studium", "Abitur" }, Json.GetCVDataContent().Select(d => d.BranchName.Name ?? d.Name));
        Assert.Equal(new[] { "Berufserfahrung", "Ausbildung" }, Json.GetCVBranches().Select(b => b.Name));
    }

    [Fact]
    public void ExcelExportHoldsTheChosenColumnsOfTheYearsApplications()
    {
        LogicTestData.FirstStart();
        LogicTestData.SaveSentOn(new DateTime(DateTime.Now.Year, 1, 15), "Alpha AG", "Berlin");
        LogicTestData.SaveSentOn(new DateTime(DateTime.Now.Year, 2, 20), "Beta GmbH", "München", 9);
        LogicTestData.SaveSentOn(new DateTime(DateTime.Now.Year - 1, 5, 1), "Gamma KG", "Köln");
        Assert.Equal(new[] { DateTime.Now.Year - 1, DateTime.Now.Year }, DBSelect<object>.SelectMinYearResumes());

        VMResumesExportPage page = new(DateTime.Now.Year)
        {
            DBColumns = ["tbl_firms.Name", "tbl_firms.City", "tbl_resumes.State_Id"]
        };
        Assert.True(page.ExportDataToExcel());

        using SpreadsheetDocument excel = SpreadsheetDocument.Open(page.Path, false);
        string[][] rows = [.. excel.WorkbookPart!.WorksheetParts.Single().Worksheet.Descendants<Row>()
            .Select(r => r.Elements<Cell>().Select(c => c.CellValue!.Text).ToArray())];
        Assert.Equal($"Bewerbungen_{DateTime.Now.Year}", excel.WorkbookPart.Workbook.Descendants<Sheet>().Single().Name!.Value);
        Assert.Equal(new[] { "Company", "City", "Application status" }, rows[0]);
        Assert.Equal(3, rows.Length);
        Assert.Contains(rows, r => r.SequenceEqual(["Beta GmbH", "München", "Absage"]));
        Assert.Contains(rows, r => r.SequenceEqual(["Alpha AG", "Berlin", "Gesendet"]));
    }

    [Fact]
    public void ExportPageExportsTheShownYearWithTheChosenColumns()
    {
        using var phone = new TestPhone();
        int year = DateTime.Now.Year;
        LogicTestData.SaveSentOn(new DateTime(year, 1, 15), "Alpha AG", "Berlin");
        LogicTestData.SaveSentOn(new DateTime(year - 1, 5, 1), "Gamma KG", "Köln");

        phone.Run("back", "go ResumesExportPage");
        var page = Assert.IsType<Code.Views.ResumesExportPage>(phone.CurrentPage);
        Assert.Equal(($"{year}", year), (page.FindByName<Picker>("PickerYear").SelectedItem, page.ViewModel.Year));

        phone.Run($"pick PickerColumns {Code.Resx.AppResource.ResumeExportStrCompany}", $"pick PickerYear {year - 1}");
        Assert.Equal(new[] { Code.Resx.AppResource.ResumeExportStrCompany, "Gamma KG" },
            page.FindByName<StackLayout>("StackContent").Children.OfType<StackLayout>().Single().Children.OfType<Label>().Select(l => l.Text));
        phone.Run("tap BtnExport");

        using SpreadsheetDocument excel = SpreadsheetDocument.Open(page.ViewModel.Path, false);
        Assert.Equal(new[] { "Company", "Gamma KG" }, excel.WorkbookPart!.WorksheetParts.Single().Worksheet.Descendants<Cell>().Select(c => c.CellValue!.Text));
    }
}
