/*
 * Tests the application e-mails against a freshly reset database. LogicTestData.FirstStart and
 * SaveUser prepare the data, an application is saved, and it is read back with DBSelect and handed
 * to the view model or mailer under test. Mailer output is read through Captured, which sends
 * Console.Out into a StringWriter for one action, so the assertions check printed text and not a
 * sent message.
 */
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Mailers;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Tests;

/// <summary>The application e-mails: the cover letter page in the five languages, and the rules of the status inquiry.</summary>
public class MailerTests
{
    /// <summary>What <paramref name="action"/> prints, i.e. what would leave the phone.</summary>
    internal static string Captured(Action action)
    {
        // The previous writer is kept and put back in the finally block even when the action
        // throws; without that, later output would go to a disposed StringWriter.
        TextWriter console = Console.Out;
        using StringWriter output = new();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }

        return output.ToString();
    }

    [Theory]
    [InlineData("de-DE", "Sehr geehrte Frau Müller,", "Mit freundlichen Grüßen")]
    [InlineData("en-GB", "Dear Mrs. Müller,", "Yours sincerely,")]
    [InlineData("it-IT", "Gentilissima Sig.ra Müller,", "Cordialmente,")]
    [InlineData("fr-FR", "Chère Madame Müller,", "Bien à vous")]
    [InlineData("es-ES", "Querida señora Müller,", "Saludos cordiales")]
    public void CoverLetterPageGreetsAndClosesInTheUsersLanguage(string culture, string greeting, string closing)
    {
        // FirstStart sets the culture before App's database start, so the seeded data and the
        // AppResource strings read below use the culture of each case.
        LogicTestData.FirstStart(culture);
        LogicTestData.SaveUser();
        // AppResource.SalutationFemale is read after the culture is set, so it resolves in the
        // language of the case.
        int id = LogicTestData.Save(LogicTestData.Application("Muster GmbH", "Berlin", "Müller", AppResource.SalutationFemale));

        VMCoverLetterPage page = new(DBSelect<int>.SelectResume(id)!, []);

        // Splitting on NewLine makes Contains compare whole lines, so the greeting must stand on a
        // line of its own.
        Assert.Contains(greeting, page.CoverLetterHeader.Split(Environment.NewLine));
        Assert.Contains(closing, page.CoverLetterFooter.Split(Environment.NewLine));
        // The footer ends with the user's name from SaveUser and one line break.
        Assert.EndsWith("Max Mustermann" + Environment.NewLine, page.CoverLetterFooter);
    }

    [Fact]
    public void StatusInquiryWithoutReferenceNumberLeavesItOut()
    {
        LogicTestData.FirstStart();
        LogicTestData.SaveUser();
        // SaveSentOn dates the application 20 days back with the default state 11; the reference
        // number is cleared only on the copy handed to the mailer.
        ResumeDetails rd = DBSelect<int>.SelectResume(LogicTestData.SaveSentOn(DateTime.Now.AddDays(-20), "Muster GmbH", "Berlin"))!;
        rd.ReferenceNumber = string.Empty;

        string printed = Captured(() => new MailerDE().VacancyCheck(rd));

        Assert.Contains(printed.Split(Environment.NewLine), l => l.EndsWith("hatte ich um die Stelle 'Bewerbung als Entwickler' beworben."));
    }

    [Fact]
    public void NoStatusInquiryIsMailedForAHiredApplication()
    {
        LogicTestData.FirstStart();
        LogicTestData.SaveUser();
        // State 12 is passed instead of the default 11, and nothing marked "[Email]" may be
        // printed for it.
        ResumeDetails rd = DBSelect<int>.SelectResume(LogicTestData.SaveSentOn(DateTime.Now.AddDays(-20), "Muster GmbH", "Berlin", 12))!;

        string printed = Captured(() => new MailerDE().VacancyCheck(rd));

        Assert.DoesNotContain("[Email]", printed);
    }
}
