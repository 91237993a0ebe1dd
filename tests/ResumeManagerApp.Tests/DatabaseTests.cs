using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Tests;

/// <summary>The app's database: first start, applications, the terms of the status rules, job exchanges, test data.</summary>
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
        // the rule keeps to this year's applications: the old one is of 1 January, the term the days since, the recent one of 31 December
        DateTime newYear = new(DateTime.Now.Year, 1, 1);
        int old = LogicTestData.SaveSentOn(newYear, "Alt AG", "Berlin");
        int recent = LogicTestData.SaveSentOn(new DateTime(newYear.Year, 12, 31), "Neu AG", "Berlin");

        DBUpdate<object>.UpdateResumeStateRejectAll((DateTime.Now - newYear).Days);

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
}
