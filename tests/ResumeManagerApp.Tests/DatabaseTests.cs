using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Tests;

/// <summary>The app's database: first start, applications, their status timeline and documents, settings, job exchanges, test data.</summary>
public class DatabaseTests
{
    [Fact]
    public void FirstStartThenSavedApplicationIsListed()
    {
        LogicTestData.FirstStart();

        Assert.Equal("1", App.UserSetting.StartView);
        Assert.Equal(30L, DBSelect<object>.SelectAppSetting("AppReviewDays")!.Value);
        Assert.Empty(DBSelect<object>.SelectResumes());

        int id = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));

        ResumeDetails saved = Assert.Single(DBSelect<object>.SelectResumes());
        Assert.Equal(id, saved.ID);
        Assert.Equal("Muster GmbH", saved.FirmName);
        Assert.Equal("Frau Anna Müller", saved.ContactPersonFullName);
        Assert.Equal("10115", saved.PostalCode);
        Assert.Equal("55.000 €", saved.Salary);
        Assert.Equal(10, saved.StateId);
        Assert.Equal("Nicht gesendet", saved.ResumeState);
        Assert.Equal(DateTime.Now.ToShortDateString(), saved.DateResume);
        Assert.True(DBLayer.ValidateResumesExist());
    }

    [Fact]
    public void SecondApplicationToAFirmKeepsTheFirmAndShowsItsOwnContactPerson()
    {
        LogicTestData.FirstStart();
        int first = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin", "Müller"));
        int second = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin", "Schmidt", "Herr"));

        ResumeDetails one = DBSelect<int>.SelectResume(first)!;
        ResumeDetails two = DBSelect<int>.SelectResume(second)!;
        Assert.Equal(one.FirmId, two.FirmId);
        Assert.Single(DBSelect<object>.SelectFirms());
        Assert.Equal("Müller", one.ContactPersonLastName);
        Assert.Equal("Schmidt", two.ContactPersonLastName);
    }

    [Fact]
    public void StatusTimelineKeepsOneDateForEachEvent()
    {
        LogicTestData.FirstStart();
        int id = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));

        DBInsert<object>.InsertResumeStatesOptions(new ResumeState { ResumeId = id, StateId = 1, Date = "01.12.2026" });
        DBInsert<object>.InsertResumeStatesOptions(new ResumeState { ResumeId = id, StateId = 2, Date = "03.12.2026" });
        DBInsert<object>.InsertResumeStatesOptions(new ResumeState { ResumeId = id, StateId = 2, Date = "04.12.2026" });

        VMResumeStatesOptionsPage page = new(id);
        Assert.Equal(7, page.ResumeStatesOptions.Count);
        Assert.Equal(AppResourceText("ChangeResumeSelect"), page.ResumeStatesOptions[0].Name);
        Assert.Equal(new[] { "Eingangsbestätigung am 01.12.2026", "Tel. Interview am 04.12.2026" },
            page.ResumeStates.OrderBy(s => s.StateId).Select(s => s.Name + " " + s.Date));
        Assert.Equal($"{AppResourceText("ResumesStateOptionsLabel")} (2)", new VMChangeResumePage(id).ResumeStateOptionsCount);

        DBDelete<object>.DeleteResumeStatesOptions(new ResumeState { ResumeId = id, StateId = 1 });
        Assert.Equal(1, DBSelect<int>.SelectCountResumeStatesOptions(id));
    }

    [Fact]
    public void DocumentIsAddedAndDeleted()
    {
        LogicTestData.FirstStart();
        int id = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));
        string folder = Directory.CreateDirectory(Path.Combine(DBLayer.DocsDirectory, id.ToString())).FullName;
        File.WriteAllText(Path.Combine(folder, "Zeugnis.pdf"), "%PDF");

        int docId = DBInsert<object>.InsertResumeDocument(new Document { ResumeId = id, FileName = "Zeugnis.pdf" });

        Document doc = Assert.Single(new VMChangeResumePage(id).LoadDocuments());
        Assert.Equal((docId, "Zeugnis.pdf"), (doc.Id, doc.FileName));
        Assert.True(DBSelect<object>.SelectResumes().Single().IsHaveDocuments);

        DBDelete<object>.DeleteResumeDocument(doc);
        Assert.Empty(DBSelect<object>.SelectResumeDocuments(id));

        DBDelete<int>.DeleteResumeDetails(id);
        Assert.Empty(DBSelect<object>.SelectResumes());
        Assert.False(Directory.Exists(folder));
    }

    [Fact]
    public void UserSettingsAndUserDataAreSavedAndRead()
    {
        LogicTestData.FirstStart();

        DBUpdate<object>.UpdateUserSettings("ResumeTerm", "30");
        DBUpdate<object>.UpdateUserSettings("SalaryBenchmark", "4");
        LogicTestData.SaveUser();
        DBLayer.SaveUserData(new User { FirstName = "Max", LastName = "Mustermann", City = "Bremen", DefaultAppTitle = "Bewerbung als Tester" });

        Assert.Equal("30", DBSelect<object>.SelectUserSettings().ResumeTerm);
        Assert.Equal("Bremen", DBSelect<object>.SelectUser().City);
        Assert.Equal(1, App.User.Id);
        Assert.Equal("Bewerbung als Tester", App.User.DefaultAppTitle);
        VMSettingsPage settings = new();
        Assert.Equal(4, settings.BenchmarkIndex);
        Assert.Equal("50.000 € - 60.000 €", settings.SalariesBenchmark[settings.BenchmarkIndex]);
    }

    [Fact]
    public void SentApplicationWithoutAnswerIsRejectedAfterTheTermOnlyWhenSwitchedOn()
    {
        LogicTestData.FirstStart();
        int old = LogicTestData.SaveSentOn(DateTime.Now.AddDays(-40), "Alt AG", "Berlin");
        int recent = LogicTestData.SaveSentOn(DateTime.Now.AddDays(-10), "Neu AG", "Berlin");
        DBUpdate<object>.UpdateUserSettings("ResumeTerm", "30");

        Assert.All(DBSelect<object>.SelectResumes(), r => Assert.Equal(11, r.StateId));

        DBUpdate<object>.UpdateUserSettings("ResumeTermOn", "True");
        var resumes = DBSelect<object>.SelectResumes();
        Assert.Equal(8, resumes.Single(r => r.ID == old).StateId);
        Assert.Equal(11, resumes.Single(r => r.ID == recent).StateId);
    }

    [Fact]
    public void RejectAllRejectsSentApplicationsOlderThanTheTerm()
    {
        LogicTestData.FirstStart();
        int old = LogicTestData.SaveSentOn(DateTime.Now.AddDays(-5), "Alt AG", "Berlin");
        int recent = LogicTestData.SaveSentOn(DateTime.Now.AddDays(-1), "Neu AG", "Berlin");

        DBUpdate<object>.UpdateResumeStateRejectAll(3);

        Assert.Equal(9, DBSelect<int>.SelectResume(old)!.StateId);
        Assert.Equal(11, DBSelect<int>.SelectResume(recent)!.StateId);
    }

    [Fact]
    public void StatusInquiryButtonShowsAfterTheTermUntilAnInquiryIsSent()
    {
        LogicTestData.FirstStart();
        int id = LogicTestData.SaveSentOn(DateTime.Now.AddDays(-20), "Alt AG", "Berlin");
        DBUpdate<object>.UpdateUserSettings("CheckJobOfferTerm", "14");
        Assert.False(DBSelect<object>.SelectResumes().Single().IsButtonVisible);

        DBUpdate<object>.UpdateUserSettings("CheckJobOfferOn", "True");
        Assert.True(DBSelect<object>.SelectResumes().Single().IsButtonVisible);

        DBInsert<object>.InsertResumeRemainderSent(id, DBSelect<int>.SelectResume(id)!.FirmId);
        Assert.False(DBSelect<object>.SelectResumes().Single().IsButtonVisible);
    }

    [Fact]
    public void TestDataGeneratorSavesApplicationsWithGeneratedFirmsAndTitles()
    {
        LogicTestData.FirstStart();

        DBLayer.AddApplications();

        var saved = DBSelect<object>.SelectResumes();
        Assert.Equal(2, saved.Count);
        Assert.All(saved, r => Assert.Matches(@"^Bewerbung als \w", r.ResumeTitle));
        Assert.All(saved, r => Assert.False(string.IsNullOrEmpty(r.FirmName)));
        Assert.All(saved, r => Assert.EndsWith(".ghsg", r.EMail));
        Assert.Equal(DateTime.Now.AddDays(-94).ToShortDateString(), saved.Min(r => DateTime.Parse(r.DateResume)).ToShortDateString());
    }

    [Fact]
    public void JobExchangesAreThoseOfTheUsersCountry()
    {
        LogicTestData.SetCulture("de-CH");
        Assert.Contains("jobs.ch", JobExchangeRepository.FilterJobExchangesCollection().Select(j => j.Name));
        LogicTestData.SetCulture("en-GB");
        Assert.Equal(new[] { "linkedin.com", "monster.com", "talent.com", "xing.com" }, JobExchangeRepository.FilterJobExchangesCollection().Select(j => j.Name));
    }

    static string AppResourceText(string key) =>
        ResumeManagerApp.Code.Resx.AppResource.ResourceManager.GetString(key, System.Globalization.CultureInfo.CurrentUICulture)!;
}
