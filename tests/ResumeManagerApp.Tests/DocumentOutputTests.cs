using DocumentFormat.OpenXml.Packaging;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Code.Models;
using ResumeManagerApp.Code.Cv.Resx;
using ResumeManagerApp.Code.Resx;
using Cell = DocumentFormat.OpenXml.Spreadsheet.Cell;

namespace ResumeManagerApp.Tests;

/// <summary>What the app writes out: the cover letter and CV as PDF, the applications as Excel file, the CV data.</summary>
public class DocumentOutputTests
{
    /// <summary>
    /// Rebuilds lines of text: words whose bottoms round to the same point form a line, lines are
    /// ordered top to bottom (PDF y grows upward), and words within a line run left to right. The
    /// lines of all pages are joined in page order with newlines.
    /// </summary>
    static string PdfText(string path)
    {
        using var pdf = UglyToad.PdfPig.PdfDocument.Open(path);
        return string.Join("\n", pdf.GetPages().SelectMany(p => p.GetWords()
            .GroupBy(w => Math.Round(w.BoundingBox.Bottom))
            .OrderByDescending(line => line.Key)
            .Select(line => string.Join(" ", line.OrderBy(w => w.BoundingBox.Left).Select(w => w.Text)))));
    }

    /// <summary>For each image on the first page of a PDF: whether it covers the page (a CV's background) or not (a signature).</summary>
    static bool[] ImagesCoveringThePage(string path)
    {
        using var pdf = UglyToad.PdfPig.PdfDocument.Open(path);
        var page = pdf.GetPage(1);
        // An image counts as covering the page when it is wider than half the page. On A4 (595
        // points) that means more than 297.5 points.
        return [.. page.GetImages().Select(image => image.Bounds.Width > page.Width / 2)];
    }

    [Fact]
    public void CoverLetterPdfHoldsEachWordOfTheLetterTypedOnItsPageOnceWithAWordLongerThanALineCut()
    {
        using var phone = new TestPhone("de-DE");
        LogicTestData.SaveUser();
        int id = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));
        // The link is one word wider than a line, and the PDF shows it split after its 78th
        // character.
        string link = "https://jobs.example.com/angebote/2026/entwickler-csharp-maui-sqlite-hamburg-remote-vollzeit-x";
        string wholeLine = "https://www.muster-gmbh.de/karriere/stellenangebote/2026/entwickler-maui-hh-42"; // 78 characters
        // The double space after C# and the 30 extra sentences are part of the letter. The
        // sentences make it long enough to run over more than one page.
        string body = $"Ihre Anzeige unter {link} habe ich gelesen. Seit sechs Jahren entwickle ich Apps in C#  mit .NET MAUI, am liebsten "
            + $"mit SQLite und Excel für Android. Die Stelle unter {wholeLine} passt zu mir, denn ich arbeite gern im Team und lerne gern jeden Tag Neues dazu."
            + string.Concat(Enumerable.Range(1, 30).Select(n => $" Satz {n} sagt, was ich im Team kann und was ich gern jeden Tag Neues lerne."));

        phone.ShowTheSavedApplications();
        // The PDF is created a second time over the first after going back, and the letter must
        // still be read back as typed.
        phone.Run("pick ListViewResumes Muster", "tap email_address_editor.svg",
            $"type editorCL {body}", "tap BtnCreatePDF", "back", "tap BtnCreatePDF", "back");

        // The editor keeps the text exactly as typed, double space included.
        Assert.Equal(body, phone.CurrentPage.FindByName<Editor>("editorCL").Text);
        string text = PdfText(Path.Combine(Functions.GetDocsDirectory(), id.ToString(), "Anschreiben.pdf"));
        Assert.Contains("Max Mustermann", text);
        Assert.Contains("Hamburg, " + DateTime.Now.ToShortDateString(), text);
        Assert.Contains("Sehr geehrte Frau Müller,", text);
        // The words are compared with single spaces: RemoveEmptyEntries removes the double space,
        // and the line breaks become spaces. The replacement joins the split link back into one
        // word.
        Assert.Contains(string.Join(" ", body.Split(' ', StringSplitOptions.RemoveEmptyEntries)), text.Replace("\n", " ").Replace(link[..78] + " ", link[..78]));
        Assert.Contains("Anlagen", text);
        using var pdf = UglyToad.PdfPig.PdfDocument.Open(Path.Combine(Functions.GetDocsDirectory(), id.ToString(), "Anschreiben.pdf"));
        Assert.All(pdf.GetPages().SelectMany(p => p.GetWords()), w => Assert.InRange(w.BoundingBox.Bottom, 0, 842)); // a long letter goes on over pages
    }

    [Fact]
    public void EnglishCoverLetterPdfWithoutAContactPersonNamesTheFirm()
    {
        using var phone = new TestPhone("en-US");
        LogicTestData.SaveUser();
        // The contact person's first name is also cleared, so the salutation has no name to use.
        var application = LogicTestData.Application("Muster GmbH", "Berlin", string.Empty, string.Empty);
        application.ContactPersonFirstName = string.Empty;
        int id = LogicTestData.Save(application);

        phone.ShowTheSavedApplications();
        phone.Run("pick ListViewResumes Muster", "tap email_address_editor.svg", "type editorCL I would like to join your team.", "tap BtnCreatePDF", "back");

        // In en-US the file is named Cover letter.pdf, not Anschreiben.pdf.
        string text = PdfText(Path.Combine(Functions.GetDocsDirectory(), id.ToString(), "Cover letter.pdf"));
        Assert.Contains("Muster GmbH", text);
        Assert.Contains("Dear Sir / Madam,", text);
    }

    [Fact]
    public void CvMadeWithTheChosenSettingsHoldsTheEntriesThePlaceKeptTheBackgroundAndTheSignatureUntilItIsCleared()
    {
        // Set during the first start, then used after the restart to read the same file again.
        string cv = null;
        using var phone = AppStartTests.StartAgainAfter(first =>
        {
            // The address spans two lines, and the test looks for the second one on its own.
            Json.SavePersonalData([new PersonalData { Name = "Name", Text = "Max Mustermann" }, new PersonalData { Name = "Address", Text = "Lindenweg 7" + Environment.NewLine + "20095 Hamburg" }]);
            Json.SaveCvData(
            [
                new CVData { BranchName = { Name = "Work experience", IsDate = true } },
                new CVData { Date = "2020 - 2026", Name = "Developer", Text = "Muster GmbH, Berlin", SubText1 = "C# and .NET MAUI" },
            ]);
            // Types the place, switches on the signature in the CV settings, picks background 2,
            // draws a signature in three points, and accepts, which writes the CV.
            first.Run("back", "go AddPersonalDataCvPage", "type entryPlace Berlin", "tap TbItemSettingsCV", $"check \"{AppResourceCv.SettingsPageSwitchLabelSign}\" on",
                "pick ListViewBackgrounds 2", "back", "draw signaturePad 10,60 70,100 140,20", "tap ButtonAcceptChanges");
            // Single holds because this phone's Documents folder starts empty and the CV is the
            // only PDF written.
            cv = Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "*.pdf").Single();
            Assert.Equal("CV.pdf", Path.GetFileName(cv)); // the English header of Australia
            // The first image covers the page (the background) and the second does not (the
            // signature).
            Assert.Equal([true, false], ImagesCoveringThePage(cv));
            string text = PdfText(cv);
            // The entry's SubText1 appears with a leading dash.
            Assert.All(new[] { "Max Mustermann", "20095 Hamburg", "Work experience", "2020 - 2026", "Developer", "- C# and .NET MAUI" }, entry => Assert.Contains(entry, text));

            // Clearing the signature and accepting again rewrites the CV with the background as
            // its only image.
            first.Run("tap buttonClearSignature", "tap ButtonAcceptChanges");
            Assert.Equal([true], ImagesCoveringThePage(cv));
        }, "en-AU");

        // After the restart the place entry is loaded with Berlin, and accepting rewrites the CV.
        Assert.Contains("Entry #entryPlace: \"Berlin\"", phone.Run("go AddPersonalDataCvPage", "show", "tap ButtonAcceptChanges"));
        // The rewritten CV carries the kept place with today's date.
        Assert.Contains("Berlin, " + DateTime.Now.ToShortDateString(), PdfText(cv));
    }

    [Fact]
    public void CvEntryIsAddedWithTheDatesTypedWhoseSlashCanBeDeleted()
    {
        using var phone = new TestPhone();

        // Typing 12 into the empty from entry shows 12/. Typing 12 again while it reads 12/ leaves
        // 12, so the slash stays deleted. The full dates are then typed and the entry is added.
        string shown = phone.Run("back", "go AddPersonalDataCvPage", $"tap \"{AppResourceCv.AddCVBranchNewBranch}\"", "tap ButtonAdd",
            $"tap \"{AppResourceCv.EditCVBranchEntryButtonAddEntry}\"", "pick PickerIsDateFeild 1", "type entryBranchText Developer",
            "type fromEntry 12", "show", "type fromEntry 12", "show", "type fromEntry 12/2020", "type tillEntry 06/2024", "tap ButtonAdd", "show");

        Assert.Contains("#fromEntry: \"12/\"", shown);
        Assert.Contains("#fromEntry: \"12\"\n", shown);
        // The entry shows its dates as from - till, followed by its text.
        Assert.Contains("Label: \"12/2020 - 06/2024\"\n  Label: \"Developer\"", shown);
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

        // The argument counts branches from 1, as the results show: 1 moves the first branch below
        // the second, and its entries go with it.
        Json.MoveBranchDown(1);
        // Branch rows are named by BranchName.Name and entries by Name.
        Assert.Equal(new[] { "Ausbildung", "Studium", "Abitur", "Berufserfahrung", "Entwickler" }, Json.GetCVDataContent().Select(d => d.BranchName.Name ?? d.Name));

        Json.MoveBranchUp(2);
        Assert.Equal(new[] { "Berufserfahrung", "Entwickler", "Ausbildung", "Studium", "Abitur" }, Json.GetCVDataContent().Select(d => d.BranchName.Name ?? d.Name));
        // The branch list holds only the branch rows, in their new order.
        Assert.Equal(new[] { "Berufserfahrung", "Ausbildung" }, Json.GetCVBranches().Select(b => b.Name));
    }

    [Fact]
    public void ExportPageExportsTheShownYearWithTheChosenColumns()
    {
        int year = DateTime.Now.Year;
        using var phone = AppStartTests.StartAgainAfter(_ =>
        {
            LogicTestData.SaveSentOn(new DateTime(year, 1, 15), "Alpha AG", "Berlin");
            // The second application is dated last year and carries an extra 9, and its status is
            // shown later as Absage.
            LogicTestData.SaveSentOn(new DateTime(year - 1, 5, 1), "Gamma KG", "Köln", 9);
        }, "de-DE");

        phone.Run("back", "go ResumesExportPage");
        var page = Assert.IsType<Code.Views.ResumesExportPage>(phone.CurrentPage);
        // The year picker and the view model both start on the current year.
        Assert.Equal(($"{year}", year), (page.FindByName<Picker>("PickerYear").SelectedItem, page.ViewModel.Year));

        phone.Run($"pick PickerColumns {AppResource.ResumeExportStrCompany}", $"pick PickerColumns {AppResource.ResumeExportStrCity}",
            $"pick PickerColumns {AppResource.ResumeExportStrAppStatus}", $"pick PickerYear {year - 1}");
        // The preview holds one StackLayout per chosen column, each a header label followed by its
        // values. Only Gamma KG is from last year, so it is the only row.
        Assert.Equal(new[] { AppResource.ResumeExportStrCompany, "Gamma KG", AppResource.ResumeExportStrCity, "Köln", AppResource.ResumeExportStrAppStatus, "Absage" },
            page.FindByName<StackLayout>("StackContent").Children.OfType<StackLayout>().SelectMany(column => column.Children.OfType<Label>()).Select(l => l.Text));
        phone.Run("tap BtnExport");

        using SpreadsheetDocument excel = SpreadsheetDocument.Open(page.ViewModel.Path, false);
        // Cells are read row by row: first the three headers, then the values of the one exported
        // application.
        Assert.Equal(new[] { AppResource.ResumeExportStrCompany, AppResource.ResumeExportStrCity, AppResource.ResumeExportStrAppStatus, "Gamma KG", "Köln", "Absage" },
            excel.WorkbookPart!.WorksheetParts.Single().Worksheet.Descendants<Cell>().Select(c => c.CellValue!.Text));
    }
}
