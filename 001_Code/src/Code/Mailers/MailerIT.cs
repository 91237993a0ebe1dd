/*
 * Builds Italian-language application texts from a ResumeDetails plus the sender data in App.User,
 * and hands e-mails to the platform composer. GenerateCoverLetter returns a whole letter, while
 * GenerateCLHeader, GenerateCLBody and GenerateCLFooter return its header, placeholder body and
 * closing separately, with slightly different spacing. VacancyCheck writes a status-inquiry letter
 * and passes it to SendMailResume. The letter and footer builders share the salary and start-date
 * logic and write back to rd.DateStart, so the caller's ResumeDetails can change.
 */
using System.Globalization;
using Microsoft.Maui.ApplicationModel.Communication;
using ResumeManagerApp.Code.Models;
using static ResumeManagerApp.Code.Models.ResumeDetails;

namespace ResumeManagerApp.Code.Mailers;

internal class MailerIT : Interfaces.IMailer
{
    /// <summary>
    /// Symbol of the current culture, stripped from Salary before parsing; e.g. "45000 €" under a
    /// euro culture becomes "45000 ", which decimal.TryParse accepts because trailing white space
    /// is allowed.
    /// </summary>
    public static string CurrencySymbol => System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;

    /// <summary>
    /// async void: callers can't await or observe the composer, and all exceptions are swallowed.
    /// Nothing happens unless composing is supported and the resume has a non-blank e-mail address,
    /// which becomes the only recipient; the subject is the resume title.
    /// </summary>
    public async void SendMailResume(string body, ResumeDetails resumeDetails, List<EmailAttachment> attachments = null)
    {
        if (Email.Default.IsComposeSupported && resumeDetails != null && !string.IsNullOrWhiteSpace(resumeDetails.EMail))
        {
            try
            {
                EmailMessage email = new()
                {
                    Subject = resumeDetails.ResumeTitle,
                    Body = body,
                    To = new List<string>() { resumeDetails.EMail },
                    Attachments = attachments
                };
                await Email.Default.ComposeAsync(email);
            }
            catch (FeatureNotSupportedException)
            {
            }
            catch (Exception)
            {
            }
        }
    }

    public string GenerateCoverLetter(ResumeDetails rd, string newCoverLetter)
    {
        User user = App.User;
        decimal salary = 0;
        bool parsed = false;
        string nl = Environment.NewLine;
        string letterText = user.FirstName + " " + user.LastName + nl +
            user.Street + " " + user.HouseNumber + nl +
            user.PostalCode + " " + user.City;

        // Three line breaks leave two blank lines between the sender and recipient blocks.
        for (int i = 0; i < 3; i++)
            letterText += nl;

        // The contact-person line is left out entirely when the name is empty, rather than leaving
        // a blank line.
        string contactPerson = GetContactPersonFullName(rd);
        contactPerson = string.IsNullOrEmpty(contactPerson) ? string.Empty : contactPerson + nl;

        letterText += rd.FirmName + nl +
            contactPerson + GetFirmsFullAddress(rd);

        for (int i = 0; i < 3; i++)
            letterText += nl;

        letterText += rd.ResumeTitle + Environment.NewLine +
            Resx.AppResource.ControlTitleRefNumber + ": " + rd.ReferenceNumber + nl;

        letterText += nl + nl;

        // Any salutation other than null, empty, "Signor" or "Signora" adds no greeting at all.
        switch (rd.Salutation)
        {
            case null:
            case "":
                letterText += "Gentili Signore e Signori," + nl + nl;
                break;
            case "Signor":
                letterText += "Gentilissimo Sig. " + rd.ContactPersonLastName + "," + nl + nl;
                break;
            case "Signora":
                letterText += "Gentilissima Sig.ra " + rd.ContactPersonLastName + "," + nl + nl;
                break;
        }

        // If Convert.ToDateTime can't parse the formatted text it throws FormatException, which
        // this method doesn't catch.
        letterText += "il " +
            Convert.ToDateTime(string.Format(new CultureInfo("it"), "{0:d}", rd.DateResume)).ToShortDateString() +
            " ho trovato la Sua offerta di lavoro sotto " + rd.Site + "." + nl + nl;

        // Without caller text, a triangle of arrows marks where the letter body goes: lines with 1
        // to 5 arrows, a marker line with 6, then 5 down to 1.
        if (string.IsNullOrEmpty(newCoverLetter))
        {
            for (int i = 1; i < 6; i++)
            {
                for (int j = 1; j <= i; j++)
                    letterText += "->";

                letterText += nl;
            }

            letterText += "->->->->->->SCRIVERE A" + nl;

            for (int i = 1; i < 6; i++)
            {
                for (int j = 5; j >= i; j--)
                    letterText += "->";

                letterText += nl;
            }
        }
        else
        {
            letterText += newCoverLetter + nl;
        }

        // parsed stays false for an empty or non-numeric salary, which selects the salary-free
        // sentences below.
        if (!string.IsNullOrEmpty(rd.Salary))
        {
            parsed = decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
        }

        // A start date on or before today is cleared on rd itself, so the letter reads as an
        // immediate start and later readers of rd see the empty DateStart.
        if (!string.IsNullOrEmpty(rd.DateStart))
        {
            if (Convert.ToDateTime(string.Format(new CultureInfo("it"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
            {
                rd.DateStart = string.Empty;
            }
        }

        // Exactly one of the four branches runs, chosen by parsed and whether DateStart is empty.
        // Convert.ToInt32 rounds half to even, so 45000.5 prints as 45000, grouped with the
        // current culture's separator, e.g. 45,000 under an English culture.
        if (parsed && string.IsNullOrEmpty(rd.DateStart))
        {
            letterText += "La mia aspettativa di stipendio è di " + $"{Convert.ToInt32(salary):0,0}" +
            " " + CurrencySymbol + " lordi all'anno e la data di inizio è immediata." + nl;
        }

        if (!parsed && string.IsNullOrEmpty(rd.DateStart))
        {
            letterText += "La mia data di inizio è immediata." + nl;
        }

        if (!parsed && !string.IsNullOrEmpty(rd.DateStart))
        {
            letterText += "La mia data di inizio è il " + rd.DateStart + "." + nl;
        }

        if (parsed && !string.IsNullOrEmpty(rd.DateStart))
        {
            letterText += "La mia aspettativa di stipendio è di " + $"{Convert.ToInt32(salary):0,0}" +
                " " + CurrencySymbol + " lordi all'anno e la mia data di inizio è " + rd.DateStart + "." + nl;
        }

        letterText += "Ringraziandola anticipatamente per la considerazione e il tempo speso, " +
        "rimango a sua disposizione per un colloquio." + nl + nl;

        letterText += "Cordialmente," + nl;
        letterText += user.FirstName + " " + user.LastName + nl;

        return letterText;
    }

    /// <summary>
    /// Always returns at least the sender block; for a null rd, or when rd.StateId equals
    /// EnumResumeState.nisam_primljen, that is all it returns and no mail is opened. Any exception
    /// while building is swallowed, so the text built so far is returned.
    /// </summary>
    public string VacancyCheck(ResumeDetails rd)
    {
        User user = App.User;
        string nl = Environment.NewLine;
        var vacancyCheckMail = user.FirstName + " " + user.LastName + nl +
            user.Street + " " + user.HouseNumber + nl +
            user.PostalCode + " " + user.City;

        if (rd != null)
        {
            try
            {
                if (rd.StateId != (int)DB.DBEnums.EnumResumeState.nisam_primljen)
                {
                    for (int i = 0; i < 3; i++)
                        vacancyCheckMail += nl;

                    // Unlike the cover letter, the contact-person line is added even when empty,
                    // which leaves a blank line.
                    vacancyCheckMail += rd.FirmName + nl + GetContactPersonFullName(rd) + nl + GetFirmsFullAddress(rd);

                    for (int i = 0; i < 5; i++)
                        vacancyCheckMail += nl;

                    switch (rd.Salutation)
                    {
                        case null:
                        case "":
                            vacancyCheckMail += "Gentili Signore e Signori," + nl + nl;
                            break;
                        case "Signor":
                            vacancyCheckMail += "Gentilissimo Sig. " + rd.ContactPersonLastName + "," + nl + nl;
                            break;
                        case "Signora":
                            vacancyCheckMail += "Gentilissima Sig.ra " + rd.ContactPersonLastName + "," + nl + nl;
                            break;
                    }

                    vacancyCheckMail += "il " +
                        Convert.ToDateTime(string.Format(new CultureInfo("it"), "{0:d}", rd.DateResume)).ToShortDateString() +
                        " ho presentato domanda per la posizione '" + rd.ResumeTitle + "' ";

                    if (!string.IsNullOrEmpty(rd.ReferenceNumber))
                    {
                        vacancyCheckMail += "(numero di riferimento: " + rd.ReferenceNumber + ")";
                    }

                    // TrimEnd drops the space left after the title when there is no reference
                    // number, e.g. "'Title' " becomes "'Title'.".
                    vacancyCheckMail = vacancyCheckMail.TrimEnd() + "." + nl;

                    vacancyCheckMail += "Vorrei informarmi sullo stato attuale della mia domanda." + nl + nl;

                    vacancyCheckMail += "Grazie molto." + nl + nl;

                    vacancyCheckMail += "Cordialmente," + nl;
                    vacancyCheckMail += user.FirstName + " " + user.LastName + nl;

                    // Opens the composer for the finished text; since SendMailResume is async
                    // void, this returns before the user has sent anything.
                    SendMailResume(vacancyCheckMail, rd);
                }
            }
            catch (Exception)
            {
            }
        }

        return vacancyCheckMail;
    }

    /// <summary>
    /// Same opening as GenerateCoverLetter but with one blank line after the sender, six before the
    /// subject line, title and reference number joined by " / ", and ending after the sentence
    /// naming where the offer was found.
    /// </summary>
    public string GenerateCLHeader(ResumeDetails rd)
    {
        User user = App.User;
        string nl = Environment.NewLine;
        string header = user.FirstName + " " + user.LastName + nl +
            user.Street + " " + user.HouseNumber + nl +
            user.PostalCode + " " + user.City;

        for (int i = 0; i < 2; i++)
            header += nl;

        string contactPerson = GetContactPersonFullName(rd);
        contactPerson = string.IsNullOrEmpty(contactPerson) ? string.Empty : contactPerson + nl;

        header += rd.FirmName + nl +
            contactPerson + GetFirmsFullAddress(rd);

        for (int i = 0; i < 7; i++)
            header += nl;

        header += rd.ResumeTitle + " / " + rd.ReferenceNumber + nl + nl;

        header += nl;

        switch (rd.Salutation)
        {
            case null:
            case "":
                header += "Gentili Signore e Signori," + nl + nl;
                break;
            case "Signor":
                header += "Gentilissimo Sig. " + rd.ContactPersonLastName + "," + nl + nl;
                break;
            case "Signora":
                header += "Gentilissima Sig.ra " + rd.ContactPersonLastName + "," + nl + nl;
                break;
        }

        header += "il " +
            Convert.ToDateTime(string.Format(new CultureInfo("it"), "{0:d}", rd.DateResume)).ToShortDateString() +
            " ho trovato la Sua offerta di lavoro sotto " + rd.Site + "." + nl;

        return header;
    }

    /// <summary>
    /// Only the arrow placeholder that GenerateCoverLetter uses when no text is supplied.
    /// </summary>
    public string GenerateCLBody()
    {
        string nl = Environment.NewLine;
        string body = string.Empty;

        for (int i = 1; i < 6; i++)
        {
            for (int j = 1; j <= i; j++)
                body += "->";

            body += nl;
        }

        body += "->->->->->->SCRIVERE A" + nl;

        for (int i = 1; i < 6; i++)
        {
            for (int j = 5; j >= i; j--)
                body += "->";

            body += nl;
        }

        return body;
    }

    /// <summary>
    /// Closing part of the letter: the same salary and start-date choice as GenerateCoverLetter,
    /// including clearing a past rd.DateStart, then the thanks and signature.
    /// </summary>
    public string GenerateCLFooter(ResumeDetails rd)
    {
        User user = App.User;
        string nl = Environment.NewLine;
        decimal salary = 0;
        bool parsed = false;
        string footer = string.Empty;

        if (!string.IsNullOrEmpty(rd.Salary))
        {
            parsed = decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
        }

        if (!string.IsNullOrEmpty(rd.DateStart))
        {
            if (Convert.ToDateTime(string.Format(new CultureInfo("it"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
            {
                rd.DateStart = string.Empty;
            }
        }

        if (parsed && string.IsNullOrEmpty(rd.DateStart))
        {
            footer += "La mia aspettativa di stipendio è di " + $"{Convert.ToInt32(salary):0,0}" +
            " " + CurrencySymbol + " lordi all'anno e la data di inizio è immediata." + nl;
        }

        if (!parsed && string.IsNullOrEmpty(rd.DateStart))
        {
            footer += "La mia data di inizio è immediata." + nl;
        }

        if (!parsed && !string.IsNullOrEmpty(rd.DateStart))
        {
            footer += "La mia data di inizio è il " + rd.DateStart + "." + nl;
        }

        if (parsed && !string.IsNullOrEmpty(rd.DateStart))
        {
            footer += "La mia aspettativa di stipendio è di " + $"{Convert.ToInt32(salary):0,0}" +
                " " + CurrencySymbol + " lordi all'anno e la mia data di inizio è " + rd.DateStart + "." + nl;
        }

        footer += "Ringraziandola anticipatamente per la considerazione e il tempo speso, " +
        "rimango a sua disposizione per un colloquio." + nl + nl;

        footer += "Cordialmente," + nl;
        footer += user.FirstName + " " + user.LastName + nl;

        return footer;
    }
}
