/*
 * Drives the app's pages through TestPhone script commands such as "back", "tap", "type", "pick",
 * "go", "date", "check", "file" and "show". Each command names a control by its x:Name, an image
 * file or its shown text. After the script, the test checks the database, the copied files, the
 * printed mail or the current page. Seed data is written with LogicTestData before
 * ShowTheSavedApplications or inside AppStartTests.StartAgainAfter, so the pages read it when they
 * load. Each test owns one phone, disposed by its using.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.Views;

namespace ResumeManagerApp.Tests;

/// <summary>Jobs done on the screens, through their own handlers and bindings, as a finger does them.</summary>
public class ScreenTests
{
    [Fact]
    public void WizardSavesTheApplicationOfItsThreeSteps()
    {
        using var phone = new TestPhone();

        // The first "back" leaves the page the phone opens on. The wizard then goes forward twice,
        // back once with BtnGoBack1 and forward again by the arrow image, so the save also shows
        // that the typed fields survive stepping back.
        phone.Run("back", "tap TbAddResume",
            "type TxtResumeTitle Developer", "tap TbForwards",
            "type TxtFirmName Acme GmbH", "type TxtEmail hr@acme.de", "tap TbForwards",
            "tap BtnGoBack1", "tap baseline_arrow_forward_black_24dp.png", "tap BtnSave");

        // Exactly one application must exist, and the tuple compares the firm, title and address
        // typed across the steps.
        ResumeDetails saved = Assert.Single(DBSelect<object>.SelectResumes());
        Assert.Equal(("Acme GmbH", "Developer", "hr@acme.de"), (saved.FirmName, saved.ResumeTitle, saved.EMail));
    }

    [Fact]
    public void WizardKeepsTheFirmStepWhileTheEMailIsInvalid()
    {
        using var phone = new TestPhone();

        // "acme" has no at sign, so TbForwards on the firm step must not advance.
        phone.Run("back", "tap TbAddResume",
            "type TxtResumeTitle Developer", "tap TbForwards",
            "type TxtFirmName Acme GmbH", "type TxtEmail acme", "tap TbForwards");

        // The wizard stays on FrameFirmInfos and the check frame stays hidden, while the e-mail
        // label turns red to mark the field.
        var page = Assert.IsType<AddResumeWizardPage>(phone.CurrentPage);
        Assert.True(page.FindByName<VisualElement>("FrameFirmInfos").IsVisible);
        Assert.False(page.FindByName<VisualElement>("FrameCheckResume").IsVisible);
        Assert.Equal(Colors.Red, page.FindByName<Label>("LblEmail").TextColor);
    }

    /// <summary>The firms of the applications the list shows, top down.</summary>
    static string[] ListedFirms(TestPhone phone) => [.. Assert.IsType<ResumesPage>(phone.CurrentPage).ViewModel.Resumes.Select(r => r.FirmName)];

    [Fact]
    public void ApplicationsListSortsByTheTappedColumnAndTurnsTheOrderOnTheSecondTap()
    {
        // "de-DE" makes the pages' texts match the German texts some assertions compare.
        using var phone = new TestPhone("de-DE");
        // The three applications differ in date (3, 10 and 20 days back) and in state (default, 9
        // and 12), so each column gives its own order.
        LogicTestData.SaveSentOn(DateTime.Now.AddDays(-3), "Beta GmbH", "Berlin");
        LogicTestData.SaveSentOn(DateTime.Now.AddDays(-10), "Gamma KG", "Berlin", 9);
        LogicTestData.SaveSentOn(DateTime.Now.AddDays(-20), "Alpha AG", "Berlin", 12);

        phone.ShowTheSavedApplications();
        phone.Run("tap BtnSortCompany");
        // Sorting by company orders the names ascending.
        Assert.Equal(["Alpha AG", "Beta GmbH", "Gamma KG"], ListedFirms(phone));
        phone.Run("tap BtnSortStatus");
        // The status order puts the default-state application first, then the one with state 12,
        // then the one with state 9.
        Assert.Equal(["Beta GmbH", "Alpha AG", "Gamma KG"], ListedFirms(phone));
        phone.Run("tap BtnSortDate");
        // The first date tap lists the newest first: 3, then 10, then 20 days back.
        Assert.Equal(["Beta GmbH", "Gamma KG", "Alpha AG"], ListedFirms(phone));
        phone.Run("tap BtnSortDate");
        // A second tap on the same column reverses that order.
        Assert.Equal(["Alpha AG", "Gamma KG", "Beta GmbH"], ListedFirms(phone));
    }

    [Fact]
    public void ApplicationsListShowsTheStartViewChosenInTheSettings()
    {
        using var phone = new TestPhone("de-DE");
        LogicTestData.SaveSentOn(DateTime.Now.AddDays(-3), "Offen AG", "Berlin");
        // State 9 is the one the rejected start view shows.
        LogicTestData.SaveSentOn(DateTime.Now.AddDays(-5), "Absage AG", "Berlin", 9);

        phone.ShowTheSavedApplications();
        // The quoted label picks the start view by its shown text, and returning to ResumesPage
        // reloads the list with that filter.
        phone.Run("go SettingsPage", $"pick \"{AppResource.SettingsLabelStartView}\" {AppResource.SettingsStartViewRejected}", "go ResumesPage");

        Assert.Equal(["Absage AG"], ListedFirms(phone));
    }

    [Fact]
    public void InquireSendsTheStatusInquiryOfASentApplicationPastTheReminderTermOnce()
    {
        using var phone = new TestPhone("de-DE");
        LogicTestData.SaveUser();
        // Alt AG, sent 20 days back, is past the reminder term, while Neu AG, sent 5 days back, is
        // not.
        LogicTestData.SaveSentOn(DateTime.Now.AddDays(-20), "Alt AG", "Berlin");
        LogicTestData.SaveSentOn(DateTime.Now.AddDays(-5), "Neu AG", "Berlin");

        phone.ShowTheSavedApplications();
        // While the status check is off in the settings, no row shows the check button.
        Assert.DoesNotContain(AppResource.ResumesLVBtnCheck, phone.Run("show"));
        phone.Run("go SettingsPage", $"check \"{AppResource.SettingsLblCheckStatus}\" on", "go ResumesPage");
        // After the check is turned on, exactly one shown line carries the button, and it is Alt
        // AG's.
        Assert.Contains("Alt AG", Assert.Single(phone.Run("show").Split(Environment.NewLine), l => l.Contains(AppResource.ResumesLVBtnCheck)));

        // Captured returns what the mailer prints while the tap runs.
        string printed = MailerTests.Captured(() => phone.Run("tap " + AppResource.ResumesLVBtnCheck));

        Assert.Contains("[Email] To: hr@alt.de", printed);
        // The inquiry text cites the sent date in the culture's short form, together with the
        // saved application's title and reference number.
        Assert.Contains($"am {DateTime.Now.AddDays(-20):d} hatte ich um die Stelle 'Bewerbung als Entwickler' (Referenznummer: R-42) beworben.", printed);
        // After sending, the button is gone, so the inquiry goes out only once.
        Assert.DoesNotContain(AppResource.ResumesLVBtnCheck, phone.Run("show"));
    }

    [Fact]
    public void ChangeResumePageSavesTheStateAndAFieldAtOnce()
    {
        using var phone = new TestPhone("de-DE");
        int id = LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));

        phone.ShowTheSavedApplications();
        // No save button is tapped: the row is read straight after the edits, so each change is
        // written as it is made.
        phone.Run("tap BtnEdit", "pick PickerState Absage",
            "type TxtEmail jobs@acme.de", $"date \"{AppResource.ControlTitleStartDate}\" 2027-03-01", "pick PickerSalary 0");

        ResumeDetails saved = DBSelect<int>.SelectResume(id);
        // Picking "Absage" sets both the state id 9 and its text. The date is stored in the German
        // short form, and salary index 0 stores an empty string.
        Assert.Equal((9, "Absage", "jobs@acme.de", "01.03.2027", ""), (saved.StateId, saved.ResumeState, saved.EMail, saved.DateStart, saved.Salary));
    }

    [Fact]
    public void ChangeResumePageAddsOpensAndDeletesTheApplicationsDocuments()
    {
        using var phone = new TestPhone("de-DE");
        int id = LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));
        // The source file lies in the phone's data folder, and adding it copies it to a folder
        // named by the application id under DocsDirectory.
        string file = Path.Combine(phone.DataFolder, "Zeugnis.pdf");
        File.WriteAllBytes(file, PdfViewerTests.MakePdf("Zeugnis"));
        string copy = Path.Combine(DBLayer.DocsDirectory, id.ToString(), "Zeugnis.pdf");

        phone.ShowTheSavedApplications();
        // The expander header text opens the documents section. The file command sets what the
        // picker returns, and the add image takes it.
        phone.Run("tap BtnEdit", $"tap {AppResource.ChangeResumeExpHeader3}",
            $"file {file}", "tap add_document_16x.png", "tap Zeugnis.pdf");
        // Tapping the listed name opens the PDF viewer on that document.
        Assert.Equal("Zeugnis.pdf", Assert.IsType<PdfViewerPage>(phone.CurrentPage).DocumentName);
        Assert.Equal("Zeugnis.pdf", Assert.Single(DBSelect<object>.SelectResumeDocuments(id)).FileName);
        Assert.True(File.Exists(copy));

        // Answering No to the delete question keeps the copy.
        phone.Run("back", "tap delete.svg", $"tap \"{AppResource.AddResumeWizardNo}\"");
        Assert.True(File.Exists(copy));
        // Answering Yes removes both the database row and the copied file.
        phone.Run("tap delete.svg", $"tap \"{AppResource.AddResumeWizardYes}\"");
        Assert.Empty(DBSelect<object>.SelectResumeDocuments(id));
        Assert.False(File.Exists(copy));
        // Adding a file that does not exist neither copies it nor lists it.
        Assert.DoesNotContain("\"Fehlt.pdf\"", phone.Run($"file {Path.Combine(phone.DataFolder, "Fehlt.pdf")}", "tap add_document_16x.png", "show")); // not copied, not shown
    }

    [Fact]
    public void EventsPageKeepsOneDateForEachEventAndTheChangePageCountsThem()
    {
        using var phone = new TestPhone("de-DE");
        int id = LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));
        DateTime later = DateTime.Today.AddDays(3);

        phone.ShowTheSavedApplications();
        // Two events are picked, then the first one's delete image is tapped and the remaining
        // one's date is set; "back" returns to the change page.
        phone.Run("tap BtnEdit", "tap BtnStateOptions",
            "pick PickerStateOptions 1", "pick PickerStateOptions 2", "tap delete.svg", $"date DatePicker {later:yyyy-MM-dd}", "back");

        // Only the event with state 2 remains, so the delete took the first one; it carries the
        // date set afterwards as a short date string.
        ResumeState left = Assert.Single(DBSelect<int>.SelectResumeStatesOptions(id));
        Assert.Equal((2, later.ToShortDateString()), (left.StateId, left.Date));
        // The button text shows the number of events in brackets.
        Assert.Equal($"{AppResource.ResumesStateOptionsLabel} (1)", Assert.IsType<ChangeResumePage>(phone.CurrentPage).FindByName<Button>("BtnStateOptions").Text);
    }

    [Fact]
    public void CommentButtonShowsTheFirmsApplicationsWhereTheTypedCommentIsSaved()
    {
        using var phone = new TestPhone("de-DE");
        int id = LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin"));

        phone.ShowTheSavedApplications();
        // the firm's name cleared on the page is not saved: the button still finds the firm
        phone.Run("tap BtnEdit", "type TxtFirmName", "tap BtnAddComment", "type editorComment Nettes Team");

        Assert.IsType<FirmsListDetailsPage>(phone.CurrentPage);
        // The comment lands on the firm of the saved application, looked up by its FirmId.
        Assert.Equal("Nettes Team", DBSelect<int>.SelectFirmComment(DBSelect<int>.SelectResume(id).FirmId));
        phone.Run("back");
        // "back" from the firm's page returns to the change page.
        Assert.IsType<ChangeResumePage>(phone.CurrentPage);
    }

    [Fact]
    public void JobAgentIsAddedAndDeleted()
    {
        // StartAgainAfter seeds an application before the app starts.
        using var phone = AppStartTests.StartAgainAfter(_ => LogicTestData.Save(LogicTestData.Application("Acme GmbH", "Berlin")));

        phone.Run("back", "go JobAgentsPage", "tap ToolBarItemAdd",
            "type TxtUrl www.stepstone.de", "tap BtnOK", "tap BtnNext");
        // Step 2 lays out headers and values as Labels in Frame2, and each value sits right after
        // its header label.
        List<Label> step2 = [.. phone.CurrentPage.FindByName<Grid>("Frame2").Children.OfType<Label>()];
        Assert.Equal("www.stepstone.de", step2[step2.FindIndex(l => l.Text == AppResource.JobOfferHeaderCol3) + 1].Text);

        phone.Run("type EntryDescription Developer jobs", "tap BtnSave",
            "tap ToolBarItemAdd", "type TxtUrl www.indeed.de", "tap BtnOK", "tap BtnNext",
            "type EntryDescription Tester", "tap BtnSave");
        // Both agents are saved in the order added, each with its typed description and exchange
        // address.
        Assert.Equal([("Developer jobs", "www.stepstone.de"), ("Tester", "www.indeed.de")],
            JobAgentRepository.GetJobAgents().Select(a => (a.Description, a.JobsExchange.Name)));

        // The list row is picked by its description, and the deletion is confirmed.
        phone.Run("pick ListViewJobAgents Developer jobs", "tap BtnDelete", "tap " + AppResource.JobExchangesPageAlertYes);
        JobAgent left = Assert.Single(JobAgentRepository.GetJobAgents());
        Assert.Equal(("Tester", "www.indeed.de"), (left.Description, left.JobsExchange.Name));
    }

    [Fact]
    public void SettingsPageSavesTheDefaultSubjectLine()
    {
        using var phone = new TestPhone();

        // The settings field is found by its placeholder text.
        phone.Run("back", "go SettingsPage", $"type \"{AppResource.AddResumeSubjectPlaceholder}\" Application as developer");

        Assert.Equal("Application as developer", DBSelect<object>.SelectUser().DefaultAppTitle);
    }

    [Fact]
    public void SearchPageFindsTheChosenMonthOfLastYear()
    {
        int lastYear = DateTime.Now.Year - 1;
        using var phone = AppStartTests.StartAgainAfter(_ =>
        {
            LogicTestData.SaveSentOn(new DateTime(lastYear, 1, 10), "Januar AG", "Berlin");
            LogicTestData.SaveSentOn(new DateTime(lastYear, 12, 5), "Dezember AG", "Berlin");
        });

        // Month index 0 is the first entry of GetMonths, so only last year's January application
        // matches and December's is left out.
        phone.Run("back", "go ResumesSearchPage", $"pick PickerYear {lastYear}", $"pick PickerMonth {Functions.GetMonths()[0]}", "tap BtnSearchDate");

        Assert.Equal(new[] { "Januar AG" }, Assert.IsType<ResumesPage>(phone.CurrentPage).ViewModel.Resumes.Select(r => r.FirmName));
    }

    [Fact]
    public void StatisticsPageShowsTheTotalOfTheYear()
    {
        using var phone = AppStartTests.StartAgainAfter(_ =>
        {
            LogicTestData.SaveSentOn(new DateTime(DateTime.Now.Year, 1, 2), "Alpha AG", "Berlin");
            LogicTestData.SaveSentOn(new DateTime(DateTime.Now.Year, 1, 3), "Beta GmbH", "Hamburg");
        });

        phone.Run("back", "go ResumesStatisticsPage");

        var page = Assert.IsType<ResumesStatisticsPage>(phone.CurrentPage);
        // Both applications fall in this year, giving a total of 2, and the no-data message stays
        // hidden.
        Assert.Equal($"{AppResource.ResumesPerCityTotal}: 2", page.FindByName<Label>("LblTotal").Text);
        Assert.False(page.FindByName<Label>("LblMessage").IsVisible);
    }

    [Fact]
    public void SettingsPageGivesBackTheTermWhenTheNewOneIsNoWholeNumber()
    {
        using var phone = new TestPhone();
        string term = $"\"{AppResource.SettingsLblCheckStatus}\"";

        // The term is typed after turning the check on and opening the settings again, and "1.5"
        // is no whole number.
        phone.Run("back", "go SettingsPage", $"check {term} on", "go ResumesPage", "go SettingsPage", $"type {term} 1.5");

        // The setting keeps its earlier term, "14".
        Assert.Equal("14", App.UserSetting.CheckJobOfferTerm);
    }

    /// <summary>
    /// German gets its own help, while any other language, such as French, gets the English one.
    /// </summary>
    [Theory]
    [InlineData("de-DE", "<html lang=\"de\">")]
    [InlineData("fr-FR", "<html lang=\"en\">")]
    public void HelpPageShowsTheHelpOfTheDevicesLanguageElseEnglish(string language, string helpFile)
    {
        using var phone = new TestPhone(language);

        phone.Run("back", "go HelpPage");

        var page = Assert.IsType<HelpPage>(phone.CurrentPage);
        // The help page's content is a WebView whose HTML source carries the language tag.
        Assert.Contains(helpFile, ((HtmlWebViewSource)((WebView)page.Content).Source).Html);
    }
}
