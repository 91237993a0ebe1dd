using System.Globalization;
using ResumeManagerApp.Code.Interfaces;
using ResumeManagerApp.Code.Mailers;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Tests;

/// <summary>The application e-mails in the five languages: cover letter and status inquiry.</summary>
public class MailerTests
{
    static IMailer MailerOf(string culture) => culture[..2] switch
    {
        "de" => new MailerDE(),
        "it" => new MailerIT(),
        "fr" => new MailerFR(),
        "es" => new MailerES(),
        _ => new MailerEN(),
    };

    static ResumeDetails Application(string salutation)
    {
        ResumeDetails rd = LogicTestData.Application("Muster GmbH", "Berlin", "Müller", salutation);
        rd.DateResume = DateTime.Now.ToShortDateString();
        rd.Salary = $"{55000:0,0} {NumberFormatInfo.CurrentInfo.CurrencySymbol}";
        return rd;
    }

    /// <summary>What <paramref name="action"/> prints, i.e. what would leave the phone.</summary>
    internal static string Captured(Action action)
    {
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
    [InlineData("de-DE", "Frau", "Sehr geehrte Frau Müller,", "am {0} fand ich Ihr Stellenangebot unter stepstone.de.")]
    [InlineData("en-GB", "Mrs", "Dear Mrs. Müller,", "I am writing in response to your advertisement posted on {0} at stepstone.de.")]
    [InlineData("it-IT", "Signora", "Gentilissima Sig.ra Müller,", "il {0} ho trovato la Sua offerta di lavoro sotto stepstone.de.")]
    [InlineData("fr-FR", "Monsieur", "Cher Monsieur Müller,", "le {0} j'ai trouvé votre offre d'emploi sous stepstone.de.")]
    [InlineData("es-ES", "Señora", "Querida señora Müller,", "el {0} encontré su oferta de trabajo en stepstone.de.")]
    public void CoverLetterIsWrittenInTheUsersLanguage(string culture, string salutation, string greeting, string foundLine)
    {
        LogicTestData.FirstStart(culture);
        LogicTestData.SaveUser();

        string letter = MailerOf(culture).GenerateCoverLetter(Application(salutation), "Mein eigener Text.");

        string[] lines = letter.Split(Environment.NewLine);
        Assert.Equal("Max Mustermann", lines[0]);
        Assert.Contains("Muster GmbH", lines);
        Assert.Contains(greeting, lines);
        Assert.Contains(string.Format(foundLine, DateTime.Now.ToShortDateString()), lines);
        Assert.Contains("Mein eigener Text.", lines);
        Assert.Contains(lines, l => l.Contains($"{55000:0,0}"));
        Assert.Equal("Max Mustermann", lines[^2]);
    }

    [Theory]
    [InlineData("de-DE", "Frau", "beworben.")]
    [InlineData("en-GB", "Mrs", "'.")]
    [InlineData("it-IT", "Signora", "'.")]
    [InlineData("fr-FR", "Madame", "'.")]
    [InlineData("es-ES", "Señora", "'.")]
    public void StatusInquiryIsMailedToTheFirm(string culture, string salutation, string sentenceEnd)
    {
        LogicTestData.FirstStart(culture);
        LogicTestData.SaveUser();
        ResumeDetails rd = Application(salutation);
        rd.ReferenceNumber = string.Empty;
        rd.StateId = 11;

        string printed = Captured(() => MailerOf(culture).VacancyCheck(rd));

        Assert.Contains("[Email] To: hr@muster.de", printed);
        Assert.Contains("[Email] Subject: Bewerbung als Entwickler", printed);
        Assert.Contains(printed.Split(Environment.NewLine), l => l.Contains("'Bewerbung als Entwickler'") && l.EndsWith(sentenceEnd));
    }

    [Theory]
    [InlineData("de-DE", 12)]
    [InlineData("en-GB", 12)]
    [InlineData("it-IT", 9)]
    [InlineData("fr-FR", 9)]
    [InlineData("es-ES", 9)]
    public void NoStatusInquiryIsMailedOnceTheApplicationIsDecided(string culture, int stateId)
    {
        LogicTestData.FirstStart(culture);
        LogicTestData.SaveUser();
        ResumeDetails rd = Application(string.Empty);
        rd.StateId = stateId;

        string printed = Captured(() => MailerOf(culture).VacancyCheck(rd));

        Assert.DoesNotContain("[Email]", printed);
    }
}
