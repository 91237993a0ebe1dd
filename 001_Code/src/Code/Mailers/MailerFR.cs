/*
 * Produces French-language versions of the letters in MailerES from App.User and one ResumeDetails
 * record, and opens them in the MAUI email composer. The address block puts the house number
 * before the street, the full cover letter leaves five blank lines after the firm address, and
 * dates are preformatted with the fr culture. GenerateCoverLetter builds the whole letter in one
 * pass, while GenerateCLHeader, GenerateCLBody and GenerateCLFooter return its parts with their
 * own spacing. VacancyCheck writes a status inquiry and passes it to SendMailResume.
 * GenerateCoverLetter and GenerateCLFooter may empty rd.DateStart on the caller's record.
 */
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Mailers
{
    class MailerFR : Interfaces.IMailer
    {
        /// <summary>
        /// This is looked up from the current culture each time it is read, not from fr. It is
        /// removed from the stored salary before parsing and appended after the printed amount.
        /// </summary>
        public static string CurrencySymbol =>
                        System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;
        /// <summary>
        /// Because it is async void, the caller cannot await completion and receives no exception;
        /// FeatureNotSupportedException and every other exception are caught and dropped. The
        /// composer opens only when composing is supported, resumeDetails is non-null and EMail
        /// holds non-white-space text.
        /// </summary>
        public async void SendMailResume(string body, ResumeDetails resumeDetails, List<Microsoft.Maui.ApplicationModel.Communication.EmailAttachment> attachments = null)
        {
            if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported &&
                resumeDetails != null &&
                !string.IsNullOrWhiteSpace(resumeDetails.EMail))
            {
                try
                {
                    Microsoft.Maui.ApplicationModel.Communication.EmailMessage message = new()
                    {
                        Subject = resumeDetails.ResumeTitle,
                        Body = body,
                        To = new List<string>(1) { resumeDetails.EMail },
                        Attachments = attachments,
                    };
                    await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
                }
                catch (Microsoft.Maui.ApplicationModel.FeatureNotSupportedException) { }
                catch (Exception) { }
            }
        }

        public string GenerateCoverLetter(ResumeDetails rd, string newCoverLetter)
        {
            User user = App.User;
            decimal salary = 0;
            bool isSalary = false;
            string newLine = Environment.NewLine;
            // The house number precedes the street here; three newlines end the city line and
            // leave two blank lines before the firm block.
            string coverLetter = user.FirstName + " " + user.LastName + newLine + user.HouseNumber + " " + user.Street + newLine + user.PostalCode + " " + user.City;
            for (int i = 0; i < 3; i++)
            {
                coverLetter += newLine;
            }
            string contactPerson = ResumeDetails.GetContactPersonFullName(rd);
            // When the contact name is empty it is skipped entirely, so no blank line appears
            // between the firm name and the address.
            contactPerson = (string.IsNullOrEmpty(contactPerson) ? string.Empty :
                contactPerson + newLine);
            coverLetter += rd.FirmName + newLine + contactPerson + ResumeDetails.GetFirmsFullAddress(rd);
            // Six newlines here leave five blank lines before the title.
            for (int i = 0; i < 6; i++)
            {
                coverLetter += newLine;
            }
            coverLetter += rd.ResumeTitle + Environment.NewLine + Resx.AppResource.ControlTitleRefNumber + ": " + rd.ReferenceNumber + newLine;
            coverLetter += newLine + newLine;
            // Monsieur or Madame, matched exactly and case-sensitively, greets the contact by last
            // name. Null or empty falls back to the collective greeting, and any other salutation
            // writes no greeting.
            switch (rd.Salutation)
            {
                case null:
                case "":
                    coverLetter += "Chers mesdames et messieurs," + newLine + newLine;
                    break;
                case "Monsieur":
                    coverLetter += "Cher Monsieur " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                case "Madame":
                    coverLetter += "Chère Madame " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                default:
                    break;
            }
            // The date is formatted with the fr culture, parsed back by Convert.ToDateTime under
            // the current culture and printed in current short-date form; parse errors are not
            // caught here.
            coverLetter += "le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateResume)).ToShortDateString() + " j'ai trouvé votre offre d'emploi sous " + rd.Site + "." + newLine + newLine;
            // With no caller text, the arrow placeholder that GenerateCLBody also produces is
            // inserted; otherwise the caller's text is placed verbatim, followed by one newline.
            if (string.IsNullOrEmpty(newCoverLetter))
            {
                for (int i = 1; i < 6; i++)
                {
                    for (int j = 1; j <= i; j++)
                    {
                        coverLetter += "->";
                    }
                    coverLetter += newLine;
                }
                coverLetter += "->->->->->->VOTRE LETTRE DE MOTIVATION" + newLine;
                for (int i = 1; i < 6; i++)
                {
                    for (int j = 5; j >= i; j--)
                    {
                        coverLetter += "->";
                    }
                    coverLetter += newLine;
                }
            }
            else
            {
                coverLetter += newCoverLetter + newLine;
            }
            if (!string.IsNullOrEmpty(rd.Salary))
            {
                // Parsing uses the current culture and allows surrounding white space. With € as
                // the symbol, "38000 €" yields 38000 and isSalary true, while a value with another
                // symbol or in words is treated as no salary.
                isSalary = decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
            }
            if (!string.IsNullOrEmpty(rd.DateStart))
            {
                // Because DateStart is a string, "{0:d}" and the fr culture do not change it, and
                // the current culture parses it. A start date not after today is erased on rd, so
                // it is reported as an immediate start and stays erased for the caller.
                if (Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                {
                    rd.DateStart = string.Empty;
                }
            }
            // Exactly one availability sentence is written, chosen by whether the salary parsed
            // and whether a future start date remains.
            if (isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                // Convert.ToInt32 rounds to even, so 38000.5 gives 38000, and it throws
                // OverflowException above Int32.MaxValue. The 0,0 format adds the current
                // culture's thousands separator.
                coverLetter += "Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et une date de début est immédiate." + newLine;
            }
            if (!isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                coverLetter += "Ma date de début se fera immédiatement." + newLine;
            }
            if (!isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                coverLetter += "Ma date de début est le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + newLine;
            }
            if (isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                // The stored DateStart text is printed unchanged in this branch.
                coverLetter += "Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et je débuterai le " + rd.DateStart + "." + newLine;
            }
            coverLetter += "Je me réjouis à une invitation à un entretien personnel." + newLine + newLine;
            coverLetter += "Bien à vous" + newLine;
            coverLetter += user.FirstName + " " + user.LastName + newLine;
            return coverLetter;
        }

        /// <summary>
        /// A letter is composed and sent only for a non-null rd whose StateId is not
        /// nisam_primljen; otherwise the returned string is just the sender block. SendMailResume
        /// runs without being awaited.
        /// </summary>
        public string VacancyCheck(ResumeDetails rd)
        {
            User user = App.User;
            string newLine = Environment.NewLine;
            string vacancyCheckMail = user.FirstName + " " + user.LastName + newLine + user.HouseNumber + " " + user.Street + newLine + user.PostalCode + " " + user.City;
            if (rd != null)
            {
                // A FormatException from the DateResume parse, or any other exception, is
                // swallowed; the text built so far is returned and nothing is sent.
                try
                {
                    if (rd.StateId != (int)DB.DBEnums.EnumResumeState.nisam_primljen)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            vacancyCheckMail += newLine;
                        }
                        // The contact name is always followed by a newline here, so an empty name
                        // leaves an empty line.
                        vacancyCheckMail += rd.FirmName + newLine + ResumeDetails.GetContactPersonFullName(rd) + newLine + ResumeDetails.GetFirmsFullAddress(rd);
                        for (int i = 0; i < 5; i++)
                        {
                            vacancyCheckMail += newLine;
                        }
                        switch (rd.Salutation)
                        {
                            case null:
                            case "":
                                vacancyCheckMail += "Chers mesdames et messieurs," + newLine + newLine;
                                break;
                            case "Monsieur":
                                vacancyCheckMail += "Cher Monsieur " + rd.ContactPersonLastName + "," + newLine + newLine;
                                break;
                            case "Madame":
                                vacancyCheckMail += "Chère Madame " + rd.ContactPersonLastName + "," + newLine + newLine;
                                break;
                            default:
                                break;
                        }
                        vacancyCheckMail += "le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateResume)).ToShortDateString() + " j'ai postulé pour le poste '" + rd.ResumeTitle + "' ";
                        if (!string.IsNullOrEmpty(rd.ReferenceNumber))
                        {
                            vacancyCheckMail += "(Numéro de réference: " + rd.ReferenceNumber + ")";
                        }
                        // Without a reference number the text ends in the title's closing quote
                        // and a space; TrimEnd removes that space before the period, giving
                        // "'Title'.".
                        vacancyCheckMail = vacancyCheckMail.TrimEnd() + "." + newLine;
                        vacancyCheckMail += "Je souhaite me renseigner sur l'état actuel de ma candidature." + newLine + newLine;
                        vacancyCheckMail += "Merci beaucoup." + newLine + newLine;
                        vacancyCheckMail += "Bien à vous" + newLine;
                        vacancyCheckMail += user.FirstName + " " + user.LastName + newLine;
                        SendMailResume(vacancyCheckMail, rd);
                    }
                }
                catch (Exception) { }
            }
            return vacancyCheckMail;
        }

        /// <summary>
        /// The header has one blank line after the sender block and six after the firm address.
        /// Title and reference are joined by " / ", followed by one blank line before the greeting.
        /// </summary>
        public string GenerateCLHeader(ResumeDetails rd)
        {
            User user = App.User;
            string newLine = Environment.NewLine;
            string header = user.FirstName + " " + user.LastName + newLine + user.HouseNumber + " " + user.Street + newLine + user.PostalCode + " " + user.City;
            for (int i = 0; i < 2; i++)
            {
                header += newLine;
            }
            string contactPerson = ResumeDetails.GetContactPersonFullName(rd);
            contactPerson = (string.IsNullOrEmpty(contactPerson) ? string.Empty :
                contactPerson + newLine);
            header += rd.FirmName + newLine + contactPerson + ResumeDetails.GetFirmsFullAddress(rd);
            for (int i = 0; i < 7; i++)
            {
                header += newLine;
            }
            header += rd.ResumeTitle + " / " + rd.ReferenceNumber + newLine;
            header += newLine;
            switch (rd.Salutation)
            {
                case null:
                case "":
                    header += "Chers mesdames et messieurs," + newLine + newLine;
                    break;
                case "Monsieur":
                    header += "Cher Monsieur " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                case "Madame":
                    header += "Chère Madame " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                default:
                    break;
            }
            header += "le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateResume)).ToShortDateString() + " j'ai trouvé votre offre d'emploi sous " + rd.Site + "." + newLine + newLine;
            return header;
        }

        /// <summary>
        /// Returns only the arrow placeholder: five growing rows, a six-arrow marker row, then five
        /// shrinking rows, each ending in a newline.
        /// </summary>
        public string GenerateCLBody()
        {
            string newLine = Environment.NewLine;
            string emptyBody = string.Empty;
            for (int i = 1; i < 6; i++)
            {
                for (int j = 1; j <= i; j++)
                {
                    emptyBody += "->";
                }
                emptyBody += newLine;
            }
            emptyBody += "->->->->->->VOTRE LETTRE DE MOTIVATION" + newLine;
            for (int i = 1; i < 6; i++)
            {
                for (int j = 5; j >= i; j--)
                {
                    emptyBody += "->";
                }
                emptyBody += newLine;
            }
            return emptyBody;
        }

        /// <summary>
        /// This shares the availability rules of GenerateCoverLetter and, like it, clears a start
        /// date of today or earlier on the passed rd. An unparseable DateStart throws
        /// FormatException to the caller.
        /// </summary>
        public string GenerateCLFooter(ResumeDetails rd)
        {
            User user = App.User;
            string newLine = Environment.NewLine;
            decimal salary = 0;
            bool isSalary = false;
            string footer = string.Empty;
            if (!string.IsNullOrEmpty(rd.Salary))
            {
                isSalary = decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
            }
            if (!string.IsNullOrEmpty(rd.DateStart))
            {
                if (Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                {
                    rd.DateStart = string.Empty;
                }
            }
            if (isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et une date de début est immédiate." + newLine;
            }
            if (!isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Ma date de début se fera immédiatement." + newLine;
            }
            if (!isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Ma date de début est le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + newLine;
            }
            if (isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et je débuterai le " + rd.DateStart + "." + newLine;
            }
            footer += "Je me réjouis à une invitation à un entretien personnel." + newLine + newLine;
            footer += "Bien à vous" + newLine;
            footer += user.FirstName + " " + user.LastName + newLine;
            return footer;
        }
    }
}
