/*
 * Checks the database layer directly, with no app running: each test starts from an empty database
 * through LogicTestData.FirstStart or a culture switch, writes applications or settings, and reads
 * them back through DBSelect. The status-rule tests show that the term only changes a state once
 * the rule is switched on.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;

namespace ResumeManagerApp.Tests;

/// <summary>The app's database: the terms of the status rules, job exchanges, test data.</summary>
public class DatabaseTests
{
    [Fact]
    public void SentApplicationWithoutAnswerIsRejectedAfterTheTermOnlyWhenSwitchedOn()
    {
        LogicTestData.FirstStart();
        // With the term set to 30 days, the application of 40 days ago is past the term and the
        // one of 10 days ago is not.
        int old = LogicTestData.SaveSentOn(DateTime.Now.AddDays(-40), "Alt AG", "Berlin");
        int recent = LogicTestData.SaveSentOn(DateTime.Now.AddDays(-10), "Neu AG", "Berlin");
        DBUpdate<object>.UpdateUserSettings("ResumeTerm", "30");

        // The term is set but the rule is not switched on yet, so every application still reads
        // back with StateId 11.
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

        // The term is the whole days since 1 January. On 10 March, for example, that is 68, so the
        // 1 January application sits right on the term and the 31 December one lies ahead of
        // today.
        DBUpdate<object>.UpdateResumeStateRejectAll((DateTime.Now - newYear).Days);

        // This rule gives StateId 9, not the 8 of the term rule above.
        Assert.Equal(9, DBSelect<int>.SelectResume(old)!.StateId);
        Assert.Equal(11, DBSelect<int>.SelectResume(recent)!.StateId);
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
        // The oldest generated date is 94 days back. Comparing short date strings drops the time
        // of day.
        Assert.Equal(DateTime.Now.AddDays(-94).ToShortDateString(), saved.Min(r => DateTime.Parse(r.DateResume)).ToShortDateString());
    }

    [Fact]
    public void JobExchangesAreThoseOfTheUsersCountry()
    {
        LogicTestData.SetCulture("de-CH");
        Assert.Contains("jobs.ch", JobExchangeRepository.FilterJobExchangesCollection().Select(j => j.Name));
        LogicTestData.SetCulture("en-GB");
        // Equal also checks order, so en-GB must yield exactly these four, sorted.
        Assert.Equal(new[] { "linkedin.com", "monster.com", "talent.com", "xing.com" }, JobExchangeRepository.FilterJobExchangesCollection().Select(j => j.Name));
    }
}
