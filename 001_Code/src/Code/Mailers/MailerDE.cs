/*
 * Builds German application letters and status-inquiry mails as plain text, using the signed-in
 * user in App.User and a ResumeDetails record, and opens the device mail composer with them.
 * GenerateCoverLetter builds a whole letter in one pass. GenerateCLHeader, GenerateCLBody and
 * GenerateCLFooter build the same letter in three separate pieces: the address blocks, subject,
 * salutation and opening sentence; an arrow placeholder block; and the salary, start-date and
 * closing lines. VacancyCheck builds an inquiry about an existing application and passes it
 * straight to SendMailResume. GenerateCoverLetter and GenerateCLFooter may clear rd.DateStart on
 * the object the caller passed in, so the caller sees that change afterwards.
 */
using System.Globalization;
using ResumeManagerApp.Code.Interfaces;
using ResumeManagerApp.Code.Models;

using Microsoft.Maui.ApplicationModel.Communication;

namespace ResumeManagerApp.Code.Mailers
{
    /// <summary>
    /// MailerDE
    /// </summary>
    class MailerDE : IMailer
    {
        /// <summary>
        /// CurrencySymbol
        /// </summary>
        public static string CurrencySymbol { get { return NumberFormatInfo.CurrentInfo.CurrencySymbol; } }
        
        /// <summary>
        /// SendMailResume
        /// </summary>
        /// <param name="body"></param>
        /// <param name="resumeDetails"></param>
        public async void SendMailResume(string body, ResumeDetails resumeDetails, List<EmailAttachment> attachments = null)
        {
            // The composer opens only when the platform supports composing, a record is given and
            // that record has a non-blank address. In every other case the method returns without
            // any signal. Because it is async void, callers such as VacancyCheck cannot await it
            // or find out whether the composer opened.
            if (Email.Default.IsComposeSupported && resumeDetails != null)
            {
                if (!string.IsNullOrWhiteSpace(resumeDetails.EMail))
                {
                    try
                    {
                        // The subject is the resume title and the only recipient is the record's
                        // EMail. Attachments are passed on as given, including null when the
                        // caller leaves them out.
                        var message = new EmailMessage
                        {
                            Subject = resumeDetails.ResumeTitle,
                            Body = body,
                            To = new List<string> { resumeDetails.EMail },
                            Attachments = attachments
                        };
                        // Any exception from the composer is caught below and dropped, so a failed
                        // open is silent.
                        await Email.Default.ComposeAsync(message);
                    }
                    catch (FeatureNotSupportedException)
                    {
                        // Email is not supported on this device
                    }
                    catch (Exception)
                    {
                        // Some other exception occurred
                    }
                }
            }
        }

        /// <summary>
        /// GenerateCoverLetter
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public string GenerateCoverLetter(ResumeDetails rd, string newCoverLetter)
        {
            // App.User supplies the sender name and address for the letter head and the signature.
            // It is read without a null check.
            User user = App.User;
            decimal salary = 0;

            // This stays false unless a non-empty salary string parses. Together with rd.DateStart
            // it selects one of the four closing sentences below.
            bool resultTryParse = false;
            string cr = Environment.NewLine;   // Carriage return

            #region RecipientsAddress
            // The sender block holds name, then street with house number, then postal code with
            // city. Three line breaks follow before the recipient block.
            string coverLetter = user.FirstName + " " + user.LastName + cr + user.Street + " " + user.HouseNumber + cr + user.PostalCode + " " + user.City;
            for (int i = 0; i < 3; i++)
                coverLetter += cr;

            string addressContactPerson = ResumeDetails.GetContactPersonFullName(rd);
            // An empty contact name adds nothing, so the firm name is followed directly by the
            // firm address with no blank line. A non-empty name gets its own line.
            addressContactPerson = string.IsNullOrEmpty(addressContactPerson) ? string.Empty : addressContactPerson + cr;

            coverLetter += rd.FirmName + cr // Empfänger
            + addressContactPerson          // Personalsachbearbeiter / Sachbearbeiter personalbeschaffung
            + ResumeDetails.GetFirmsFullAddress(rd);
            #endregion

            // Five line breaks separate the address block from the subject.
            for (int i = 0; i < 5; i++)
                coverLetter += cr;

            // The subject is the resume title, followed on the next line by the localized
            // reference label, a colon and the reference number. This line is written even when
            // the number is empty.
            coverLetter += rd.ResumeTitle + Environment.NewLine + Resx.AppResource.ControlTitleRefNumber + ": " + rd.ReferenceNumber + cr;     // Betreff
            coverLetter += cr + cr;

            #region DearMrMrs
            // Only "", null, "Herr" and "Frau" produce a greeting. Any other salutation leaves the
            // letter without one, and the body sentence follows directly.
            switch (rd.Salutation)
            {
                case "":
                case null:
                    coverLetter += "Sehr geehrte Damen und Herren," + cr + cr;
                    break;
                case "Herr":
                    coverLetter += "Sehr geehrter Herr " + rd.ContactPersonLastName + "," + cr + cr;
                    break;
                case "Frau":
                    coverLetter += "Sehr geehrte Frau " + rd.ContactPersonLastName + "," + cr + cr;
                    break;
            }

            #endregion

            #region Body
            // Body

            coverLetter += "am " + Convert.ToDateTime(String.Format(new CultureInfo("de"), "{0:d}", rd.DateResume)).ToShortDateString() + " fand ich Ihr Stellenangebot unter " + rd.Site + "." + cr + cr; //Stelleninserat bezugnehmend

            // When no body text is given, a placeholder block is inserted. Otherwise
            // newCoverLetter is appended unchanged with one trailing line break.
            if (string.IsNullOrEmpty(newCoverLetter))
            {
                // j runs from 1 to 5 and each line gets j arrows, so the block grows from "->" to
                // five arrows. The labelled line then starts with six arrows.
                for (int j = 1; j < 6; j++)
                {
                    for (int i = 1; i <= j; i++)
                    {
                        coverLetter += "->";
                    }
                    coverLetter += cr;
                }
                coverLetter += "->->->->->->IHRE ANSCHREIBEN" + cr;
                for (int j = 1; j < 6; j++)
                {
                    // i counts down from 5 to j, which gives 6 − j arrows: five on the first line
                    // and one on the last.
                    for (int i = 5; i >= j; i--)
                    {
                        coverLetter += "->";
                    }
                    coverLetter += cr;
                }
            }
            else
                coverLetter += newCoverLetter + cr;

            #region CurrencyMonth
            // The current culture's currency symbol is removed and the rest is parsed with the
            // current culture. For example, "50.000 €" under a German culture becomes "50.000 "
            // and parses to 50000. Text with another symbol or with words fails to parse, which
            // drops the salary from the sentence.
            if (!string.IsNullOrEmpty(rd.Salary))
                resultTryParse = Decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
            #endregion

            #region Date
            // DateStart is a string, so formatting it with "{0:d}" returns it unchanged.
            // Convert.ToDateTime then parses it with the current culture and throws
            // FormatException on text it cannot read.
            if (!string.IsNullOrEmpty(rd.DateStart))
            {
                // A start date of today or earlier is cleared on the caller's record, so the
                // letter then states an immediate start. Only future dates are printed.
                if (Convert.ToDateTime(String.Format(new CultureInfo("de"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                    rd.DateStart = string.Empty;
            }
            #endregion

            // Exactly one of the four branches applies, chosen by whether the salary parsed and
            // whether a future start date remains. Convert.ToInt32 rounds to the nearest whole
            // number, with ties going to the even number. "{0:0,0}" groups thousands with the
            // current separator and pads to at least two digits: 55000 becomes "55.000" under
            // German culture, and 5 becomes "05". A parsed value beyond the Int32 range throws
            // OverflowException here.
            if (resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "Meine Gehaltsvorstellung liegt bei " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " " + CurrencySymbol + " brutto im Jahr und ein Eintrittstermin sofort erfolgen." + cr;
            if (!resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "Mein Eintrittstermin sofort erfolgen." + cr;
            // This branch reparses the start date and prints it through ToShortDateString. The
            // combined branch below prints rd.DateStart exactly as stored.
            if (!resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "Mein Eintrittstermin ist zum " + Convert.ToDateTime(String.Format(new CultureInfo("de"), "{0:d}", rd.DateStart)).ToShortDateString() + " erfolgen." + cr;
            if (resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "Meine Gehaltsvorstellung liegt bei " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " " + CurrencySymbol + " brutto im Jahr und ein Eintrittstermin zum " + rd.DateStart + " erfolgen." + cr;

            // An invitation sentence, the closing greeting and the user's full name as signature
            // end the letter.
            coverLetter += "Ich freue mich über eine Einladung zu einem persönlichen Vorstellungsgespräch." + cr + cr;
            coverLetter += "Mit freundlichen Grüßen" + cr;
            coverLetter += user.FirstName + " " + user.LastName + cr;
            #endregion
            return coverLetter;
        }

        /// <summary>
        /// VacancyCheck
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public string VacancyCheck(ResumeDetails rd)
        {
            // The sender block is always built first. If rd is null, or its state equals izabran,
            // only this block is returned and nothing is sent.
            User user = App.User;
            string cr = Environment.NewLine;   // Carriage return

            #region RecipientsAddress
            string vacancyCheckMail = user.FirstName + " " + user.LastName + cr + user.Street + " " + user.HouseNumber + cr + user.PostalCode + " " + user.City;            
            #endregion

            if (rd != null)
            {
                // Any exception raised while building the text is swallowed, and the text built up
                // to that point is returned.
                try
                {
                    if (rd.StateId != (int)DB.DBEnums.EnumResumeState.izabran)
                    {
                        for (int i = 0; i < 3; i++)
                            vacancyCheckMail += cr;

                        #region RecipientsAddress
                        // Unlike in the cover letter, a line break follows the contact name even
                        // when it is empty, so an empty name leaves a blank line before the firm
                        // address.
                        vacancyCheckMail += rd.FirmName + cr // Empfänger
                        + ResumeDetails.GetContactPersonFullName(rd) + cr
                        + ResumeDetails.GetFirmsFullAddress(rd);
                        #endregion

                        for (int i = 0; i < 5; i++)
                            vacancyCheckMail += cr;

                        #region DearMrMrs
                        switch (rd.Salutation)
                        {
                            case "":
                            case null:
                                vacancyCheckMail += "Sehr geehrte Damen und Herren," + cr + cr;
                                break;
                            case "Herr":
                                vacancyCheckMail += "Sehr geehrter Herr " + rd.ContactPersonLastName + "," + cr + cr;
                                break;
                            case "Frau":
                                vacancyCheckMail += "Sehr geehrte Frau " + rd.ContactPersonLastName + "," + cr + cr;
                                break;
                        }

                        #endregion

                        #region Body
                        // Body

                        vacancyCheckMail += "am " + Convert.ToDateTime(String.Format(new CultureInfo("de"), "{0:d}", rd.DateResume)).ToShortDateString() + " hatte ich um die Stelle '" + rd.ResumeTitle + "' ";
                        // The reference number appears in parentheses only when it is present.
                        // Otherwise the sentence goes straight on to "beworben.".
                        if (!string.IsNullOrEmpty(rd.ReferenceNumber))
                            vacancyCheckMail += "(Referenznummer: " + rd.ReferenceNumber + ") ";

                        vacancyCheckMail += "beworben." + cr;
                        vacancyCheckMail += "Ich möchte mich über den aktuellen Stand meiner Bewerbung erkundigen." + cr + cr;
                        vacancyCheckMail += "Vielen Dank." + cr + cr;
                        vacancyCheckMail += "Mit freundlichen Grüßen" + cr;
                        vacancyCheckMail += user.FirstName + " " + user.LastName + cr;

                        #endregion
                        // The finished text is handed to SendMailResume without awaiting it. The
                        // composer opens only if rd.EMail is set, and the text is returned either
                        // way.
                        SendMailResume(vacancyCheckMail, rd);
                    }
                }
                catch (Exception) { }
            }
            return vacancyCheckMail;
        }

        /// <summary>
        /// GenerateCLHeader
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public string GenerateCLHeader(ResumeDetails rd)
        {
            // GenerateCLHeader repeats the opening of GenerateCoverLetter up to the first body
            // sentence, so changes to the letter head must be made in both places.
            User user = App.User;
            string cr = Environment.NewLine;   // Carriage return

            #region RecipientsAddress
            string coverLetter = user.FirstName + " " + user.LastName + cr + user.Street + " " + user.HouseNumber + cr + user.PostalCode + " " + user.City;
            for (int i = 0; i < 3; i++)
                coverLetter += cr;

            string addressContactPerson = ResumeDetails.GetContactPersonFullName(rd);
            addressContactPerson = string.IsNullOrEmpty(addressContactPerson) ? string.Empty : addressContactPerson + cr;

            coverLetter += rd.FirmName + cr // Empfänger
            + addressContactPerson          // Personalsachbearbeiter / Sachbearbeiter personalbeschaffung
            + ResumeDetails.GetFirmsFullAddress(rd);
            #endregion

            for (int i = 0; i < 5; i++)
                coverLetter += cr;

            coverLetter += rd.ResumeTitle + Environment.NewLine + Resx.AppResource.ControlTitleRefNumber + ": " + rd.ReferenceNumber + cr;     // Betreff
            // Only one line break is added here, against two in GenerateCoverLetter, so this
            // variant has one blank line less before the salutation.
            coverLetter += cr;

            #region DearMrMrs
            switch (rd.Salutation)
            {
                case "":
                case null:
                    coverLetter += "Sehr geehrte Damen und Herren," + cr + cr;
                    break;
                case "Herr":
                    coverLetter += "Sehr geehrter Herr " + rd.ContactPersonLastName + "," + cr + cr;
                    break;
                case "Frau":
                    coverLetter += "Sehr geehrte Frau " + rd.ContactPersonLastName + "," + cr + cr;
                    break;
            }

            #endregion

            #region Body
            // Body

            coverLetter += "am " + Convert.ToDateTime(String.Format(new CultureInfo("de"), "{0:d}", rd.DateResume)).ToShortDateString() + " fand ich Ihr Stellenangebot unter " + rd.Site + "." + cr + cr; //Stelleninserat bezugnehmend
            #endregion
            return coverLetter;
        }

        /// <summary>
        /// GenerateCLBody
        /// </summary>
        /// <returns></returns>
        public string GenerateCLBody()
        {
            // GenerateCLBody returns the same arrow placeholder that GenerateCoverLetter uses when
            // no body is given. It has lines of one to five arrows, the labelled line with six,
            // then five down to one. It reads no record or user.
            string cr = Environment.NewLine;   // Carriage return

            #region Body
            // Body
            string coverLetter = string.Empty;

            for (int j = 1; j < 6; j++)
            {
                for (int i = 1; i <= j; i++)
                {
                    coverLetter += "->";
                }
                coverLetter += cr;
            }
            coverLetter += "->->->->->->IHRE ANSCHREIBEN" + cr;
            for (int j = 1; j < 6; j++)
            {
                for (int i = 5; i >= j; i--)
                {
                    coverLetter += "->";
                }
                coverLetter += cr;
            }

            #endregion
            return coverLetter;
        }

        /// <summary>
        /// GenerateCLFooter
        /// </summary>
        /// <param name="rd"></param>
        /// <returns></returns>
        public string GenerateCLFooter(ResumeDetails rd)
        {
            // GenerateCLFooter repeats the salary and start-date logic of GenerateCoverLetter. It
            // also clears rd.DateStart on the caller's record when that date is not in the future.
            User user = App.User;
            string cr = Environment.NewLine;   // Carriage return

            decimal salary = 0;
            string email = string.Empty;

            bool resultTryParse = false;

            #region CurrencyMonth
            // As in GenerateCoverLetter, the current culture's currency symbol is stripped before
            // parsing, and a failed parse leaves resultTryParse false.
            if (!string.IsNullOrEmpty(rd.Salary))
                resultTryParse = Decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
            #endregion

            #region Date
            if (!string.IsNullOrEmpty(rd.DateStart))
            {
                if (Convert.ToDateTime(String.Format(new CultureInfo("de"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                    rd.DateStart = string.Empty;
            }
            #endregion

            if (resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                email += "Meine Gehaltsvorstellung liegt bei " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " " + CurrencySymbol + " brutto im Jahr und ein Eintrittstermin sofort erfolgen." + cr;
            if (!resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                email += "Mein Eintrittstermin sofort erfolgen." + cr;
            // Here the stored start date is printed unchanged, while the combined branch below
            // reparses it and prints it through ToShortDateString. GenerateCoverLetter does the
            // reverse.
            if (!resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                email += "Mein Eintrittstermin ist zum " + rd.DateStart + " erfolgen." + cr;
            if (resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                email += "Meine Gehaltsvorstellung liegt bei " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " " + CurrencySymbol + " brutto im Jahr und ein Eintrittstermin zum " + Convert.ToDateTime(String.Format(new CultureInfo("de"), "{0:d}", rd.DateStart)).ToShortDateString() + " erfolgen." + cr;

            // The footer ends with the invitation sentence, the closing greeting and the signature
            // taken from App.User.
            email += "Ich freue mich über eine Einladung zu einem persönlichen Vorstellungsgespräch." + cr + cr;
            email += "Mit freundlichen Grüßen" + cr;
            email += user.FirstName + " " + user.LastName + cr;

            return email;
        }

    }
}
