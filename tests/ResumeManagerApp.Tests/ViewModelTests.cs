/*
 * Builds the view models straight from seeded data, without any page. Each test first resets the
 * store with LogicTestData.FirstStart, then checks counts, search results, saved cover letters,
 * salary lists or the firms list. Several expectations compare German texts, such as month names
 * and status labels.
 */
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Tests;

/// <summary>The view models: statistics, search, the cover letter page, the wizard and the firms list.</summary>
public class ViewModelTests
{
    /// <summary>
    /// Read once when the class loads; every seeded date and the statistics year use it.
    /// </summary>
    static readonly int Year = DateTime.Now.Year;

    [Fact]
    public void StatisticsCountSentApplicationsPerCityAndPerMonth()
    {
        LogicTestData.FirstStart();
        LogicTestData.SaveSentOn(new DateTime(Year, 3, 2), "Alpha AG", "Berlin");
        LogicTestData.SaveSentOn(new DateTime(Year, 3, 20), "Beta GmbH", "Berlin", 9);
        LogicTestData.SaveSentOn(new DateTime(Year, 5, 5), "Gamma KG", "Hamburg", 12);
        LogicTestData.SaveSentOn(new DateTime(Year, 5, 6), "Delta SE", "Hamburg", 10);
        LogicTestData.SaveSentOn(new DateTime(Year - 1, 3, 1), "Epsilon AG", "Köln");

        VMStatisticsTabbedPage statistics = new(Year);

        // The per-city counts take only this year's applications, and one of the Hamburg pair
        // drops out by its state. Köln stays listed with 0, since its only application is from
        // last year.
        Assert.Equal(new[] { ("Berlin", 2), ("Hamburg", 1), ("Köln", 0) }, statistics.GetResumesPerCity().Select(a => (a.ResumeChartKind, a.Amount)));
        Assert.Equal(3, statistics.ResumesCount);
        List<ResumesAmount> perMonth = statistics.GetResumesPerMonth();
        // Per month yields all twelve months, with index 2 being March and index 4 May, and their
        // sum equals ResumesCount.
        Assert.Equal(12, perMonth.Count);
        Assert.Equal(("März", 2), (perMonth[2].ResumeChartKind, perMonth[2].Amount));
        Assert.Equal(("Mai", 1), (perMonth[4].ResumeChartKind, perMonth[4].Amount));
        Assert.Equal(3, perMonth.Sum(m => m.Amount));
    }

    [Fact]
    public void SearchFindsTheApplicationsOfAYearAndEndStateOrFirm()
    {
        LogicTestData.FirstStart();
        LogicTestData.SaveSentOn(new DateTime(Year, 1, 10), "Januar AG", "Berlin");
        LogicTestData.SaveSentOn(new DateTime(Year, 11, 5), "November AG", "Berlin", 9);
        LogicTestData.SaveSentOn(new DateTime(Year, 11, 1), "Allerheiligen AG", "Berlin", 12);
        LogicTestData.SaveSentOn(new DateTime(Year - 1, 11, 5), "Vorjahr AG", "Berlin", 9);

        // State 9 within the year finds only November AG; last year's state-9 application is
        // excluded.
        Assert.Equal(new[] { "November AG" }, new VMResumesPage(new DateTime(Year, 1, 1), true, 9).Resumes.Select(r => r.FirmName));
        // State 0 takes any state, giving all three applications of this year.
        Assert.Equal(3, new VMResumesPage(new DateTime(Year, 1, 1), true, 0).Resumes.Count());
        // The firm search for "Nov" matches only November AG.
        Assert.Equal(new[] { "November AG" }, new VMResumesPage("Nov").Resumes.Select(r => r.FirmName));
    }

    [Fact]
    public void CoverLetterPageSavesLoadsAndSendsTheLetter()
    {
        LogicTestData.FirstStart();
        LogicTestData.SaveUser();
        int id = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));
        // Clearing the cover letter folder makes the first LoadLastFile find nothing, so the
        // picker stays hidden.
        foreach (string old in Directory.GetFiles(VMCoverLetterPage.CoverLettersDirectory))
        {
            File.Delete(old);
        }

        string attachment = Path.Combine(FileSystem.Current.AppDataDirectory, "Lebenslauf.pdf");
        File.WriteAllText(attachment, "%PDF");
        VMCoverLetterPage page = new(DBSelect<int>.SelectResume(id)!, [new EmailAttachment(attachment)]);

        page.LoadLastFile();
        Assert.False(page.IsPickerVisible);
        // SaveFile writes a letter, and the next load takes its body and selects index 0.
        VMCoverLetterPage.SaveFile("Entwickler", "Ich entwickle gern.").Wait();
        page.LoadLastFile();
        Assert.Equal(("Ich entwickle gern.", 0), (page.CoverLetterBody, page.SelectedIndex));

        // Sending mails the letter with the attachment to the firm's address and sets the
        // application's state id to 11.
        string printed = MailerTests.Captured(() => page.SendResume().Wait());

        Assert.Contains("[Email] To: hr@muster.de", printed);
        Assert.Contains("[Email] Attachment: " + attachment, printed);
        Assert.Contains("Ich entwickle gern.", printed);
        Assert.Equal(11, DBSelect<int>.SelectResume(id)!.StateId);
        page.CoverLetterBody = "Getippt.";
        // LoadLastFile keeps a body that was already typed instead of replacing it.
        page.LoadLastFile();
        Assert.Equal("Getippt.", page.CoverLetterBody);
    }

    [Fact]
    public void WizardOffersTheSalariesOfTheChosenRange()
    {
        LogicTestData.FirstStart();
        // The benchmark setting "3" is read when the wizard is built and becomes BenchmarkIndex.
        DBUpdate<object>.UpdateUserSettings("SalaryBenchmark", "3");
        VMAddResumeWizardPage wizard = new();

        wizard.GetSalaries(wizard.SalariesBenchmark[wizard.BenchmarkIndex]);

        Assert.Equal(12, wizard.Salaries.Count);
        // That range gives twelve entries, the second being 40.000 € and the last 50.000 €;
        // benchmark 0 gives a single entry.
        Assert.Equal(new[] { "40.000 €", "50.000 €" }, new[] { wizard.Salaries[1], wizard.Salaries[^1] });
        wizard.GetSalaries(wizard.SalariesBenchmark[0]);
        Assert.Single(wizard.Salaries);
    }

    [Fact]
    public void SecondApplicationToAFirmKeepsTheFirmWithItsOwnContactPersonAndTheFirmsListCountsBoth()
    {
        LogicTestData.FirstStart();
        int first = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin"));
        int second = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin", "Schmidt", "Herr"));
        int other = LogicTestData.Save(LogicTestData.Application("Beispiel AG", "Köln"));
        DBUpdate<object>.UpdateFirmComment(DBSelect<int>.SelectResume(other)!.FirmId, "Nettes Team");

        // Firms are listed by name with their counts as strings, and the comment shows only for
        // the firm it was saved on.
        List<FirmsAmount> firms = new VMFirmsListPage().FirmsList;

        Assert.Equal(new[] { ("Beispiel AG", "1", "Nettes Team"), ("Muster GmbH", "2", "") }, firms.Select(f => (f.FirmName, f.Amount, f.FirmComment)));
        // Both applications of the firm are unsent.
        Assert.All(firms[1].FirmApplications, a => Assert.Equal("Nicht gesendet", a.AppStatus));
        // The second application to the same firm keeps its own contact person instead of taking
        // the first one's.
        Assert.Equal(new[] { "Frau Anna Müller", "Herr Anna Schmidt" }, new[] { first, second }.Select(id => DBSelect<int>.SelectResume(id)!.ContactPersonFullName));
    }
}
