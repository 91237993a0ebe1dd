/*
 * Builds English application letters and status-inquiry mails as plain text from a ResumeDetails
 * record and the sender's details, and opens the device mail composer with them. The structure
 * matches MailerDE. GenerateCoverLetter produces a complete letter, while GenerateCLHeader,
 * GenerateCLBody and GenerateCLFooter return its head, placeholder and closing separately.
 * VacancyCheck builds an inquiry and hands it to SendMailResume. Salutations match "Mr" and "Mrs",
 * the currency symbol precedes the amount, and GenerateCLHeader takes the sender block from
 * User.GetPostENAddress instead of App.User.
 */
using System.Globalization;
using ResumeManagerApp.Code.Interfaces;
using ResumeManagerApp.Code.Models;

using Microsoft.Maui.ApplicationModel.Communication;

namespace ResumeManagerApp.Code.Mailers
{
    /// <summary>
    /// MailerEN
    /// </summary>
    class MailerEN : IMailer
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
            // its EMail is not blank. Otherwise the method returns silently, and because it is
            // async void its caller cannot await it.
            if (Email.Default.IsComposeSupported && resumeDetails != null)
            {
                if (!string.IsNullOrWhiteSpace(resumeDetails.EMail))
                {
                    try
                    {
                        // The subject is the resume title, with a single recipient. Attachments
                        // may be null when the caller leaves them out.
                        var message = new EmailMessage
                        {
                            Subject = resumeDetails.ResumeTitle,
                            Body = body,
                            To = new List<string> { resumeDetails.EMail },
                            Attachments = attachments
                        };
                        // Exceptions from the composer are caught below and dropped without any
                        // signal.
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
            // App.User provides the sender name and address and the signature, and it is read
            // without a null check.
            User user = App.User;
            decimal salary = 0;

            // This stays false unless the salary parses. Together with rd.DateStart it selects one
            // of the four closing sentences.
            bool resultTryParse = false;
            string cr = Environment.NewLine;   // Carriage return

            #region RecipientsAddress
            // The sender block is name, then street with house number, then postal code with city,
            // followed by three line breaks.
            string coverLetter = user.FirstName + " " + user.LastName + cr + user.Street + " " + user.HouseNumber + cr + user.PostalCode + " " + user.City;
            for (int i = 0; i < 3; i++)
                coverLetter += cr;

            string addressContactPerson = ResumeDetails.GetContactPersonFullName(rd);
            // Unlike in GenerateCLHeader, the name gets no line break of its own, and the next
            // statement always adds one. An empty contact name therefore leaves an empty first
            // line in the recipient block.
            addressContactPerson = string.IsNullOrEmpty(addressContactPerson) ? string.Empty : addressContactPerson;

            coverLetter += addressContactPerson // Personalsachbearbeiter / Sachbearbeiter personalbeschaffung
            + cr + rd.FirmName + cr   // Empfänger      
            + ResumeDetails.GetFirmsFullAddress(rd);
            #endregion

            // Six line breaks separate the recipient block from the subject.
            for (int i = 0; i < 6; i++)
                coverLetter += cr;

            // The subject is the title and the reference number on one line, separated by " / ".
            // For example, title "Developer" and number "42" give "Developer / 42", and an empty
            // number leaves a trailing " / ".
            coverLetter += rd.ResumeTitle + " / " + rd.ReferenceNumber + cr;     // Betreff
            coverLetter += cr + cr;

            #region DearMrMrs
            // The default greeting is followed by a blank line, but "Mr" and "Mrs" get only one
            // line break. Any other value produces no greeting.
            switch (rd.Salutation)
            {
                case "":
                case null:
                    coverLetter += "Dear Sir / Madam," + cr + cr;
                    break;
                case "Mr":
                    coverLetter += "Dear Mr. " + rd.ContactPersonLastName + "," + cr;
                    break;
                case "Mrs":
                    coverLetter += "Dear Mrs. " + rd.ContactPersonLastName + "," + cr;
                    break;
            }

            #endregion

            #region Body
            // Body

            coverLetter += "I am writing in response to your advertisement posted on " + Convert.ToDateTime(String.Format(new CultureInfo("en"), "{0:d}", rd.DateResume)).ToShortDateString() + " at " + rd.Site + "." + cr + cr;
            // When no body text is given, a placeholder block is inserted: lines of one to four
            // arrows, a labelled line that starts with five, then four down to one. Otherwise
            // newCoverLetter is appended with one line break.
            if (string.IsNullOrEmpty(newCoverLetter))
            {
                for (int j = 1; j < 5; j++)
                {
                    for (int i = 1; i <= j; i++)
                    {
                        coverLetter += "->";
                    }
                    coverLetter += cr;
                }
                coverLetter += "->->->->->YOUR COVERING LETTER" + cr;
                for (int j = 1; j < 5; j++)
                {
                    // i counts down from 4 to j, which gives 5 − j arrows per line.
                    for (int i = 4; i >= j; i--)
                    {
                        coverLetter += "->";
                    }
                    coverLetter += cr;
                }
            }
            else
                coverLetter += newCoverLetter + cr;

            #region CurrencyMonth
            // The current culture's currency symbol is stripped, then the rest is parsed with the
            // current culture. For example, "$55,000" under en-US parses to 55000, and any other
            // text leaves resultTryParse false.
            if (!string.IsNullOrEmpty(rd.Salary))
                resultTryParse = Decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
            #endregion

            #region Date
            if (!string.IsNullOrEmpty(rd.DateStart))
            {
                // DateStart is a string, so "{0:d}" leaves it unchanged and Convert.ToDateTime
                // parses it with the current culture. Unreadable text throws FormatException.
                // Today or an earlier date clears the caller's rd.DateStart, which leads to the
                // "immediate" wording.
                if (Convert.ToDateTime(String.Format(new CultureInfo("en"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                    rd.DateStart = string.Empty;
            }
            #endregion

            // The symbol is placed before the amount. Convert.ToInt32 rounds to the nearest whole
            // number, and "{0:0,0}" groups thousands and pads to two digits, so 55000 becomes "$
            // 55,000" under en-US. A value beyond the Int32 range throws OverflowException.
            if (resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "My salary expectation is " + CurrencySymbol + " " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " gross per year and a starting date is immediate." + cr;
            if (!resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "My starting date will be done immediately." + cr;
            // Both date branches of this method reparse the stored start date and print it through
            // ToShortDateString.
            if (!resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "My starting date is on " + Convert.ToDateTime(String.Format(new CultureInfo("en"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + cr;
            if (resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                coverLetter += "My gross salary is " + CurrencySymbol + " " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " per year and a starting date is " + Convert.ToDateTime(String.Format(new CultureInfo("en"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + cr;

            // A thank-you sentence, the closing and the user's name end the letter.
            coverLetter += "Thank you for your time and consideration. I look forward to the opportunity to personally discuss why I am particularly suited to this position." + cr + cr;
            coverLetter += "Yours sincerely," + cr + cr;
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
            // The sender block is built first. A null rd, or a state equal to izabran, returns
            // only this block and sends nothing.
            User user = App.User;
            string cr = Environment.NewLine;   // Carriage return

            #region RecipientsAddress
            string vacancyCheckMail = user.FirstName + " " + user.LastName + cr + user.Street + " " + user.HouseNumber + cr + user.PostalCode + " " + user.City;            
            #endregion

            if (rd != null)
            {
                // Exceptions raised while building the text are swallowed, and the partial text is
                // returned.
                try
                {
                    if (rd.StateId != (int)DB.DBEnums.EnumResumeState.izabran)
                    {
                        for (int i = 0; i < 3; i++)
                            vacancyCheckMail += cr;

                        #region RecipientsAddress
                        // A line break follows the contact name even when it is empty, which
                        // leaves a blank line before the firm address.
                        vacancyCheckMail += rd.FirmName + cr // Empfänger
                        + ResumeDetails.GetContactPersonFullName(rd) + cr
                        + ResumeDetails.GetFirmsFullAddress(rd);
                        #endregion

                        for (int i = 0; i < 5; i++)
                            vacancyCheckMail += cr;

                        #region DearMrMrs
                        // Every greeting here ends with a single line break, so the first sentence
                        // follows it directly.
                        switch (rd.Salutation)
                        {
                            case "":
                            case null:
                                vacancyCheckMail += "Dear Sir / Madam," + cr;
                                break;
                            case "Mr":
                                vacancyCheckMail += "Dear Mr. " + rd.ContactPersonLastName + "," + cr;
                                break;
                            case "Mrs":
                                vacancyCheckMail += "Dear Mrs. " + rd.ContactPersonLastName + "," + cr;
                                break;
                        }

                        #endregion

                        #region Body
                        // Body

                        vacancyCheckMail += "on " + Convert.ToDateTime(String.Format(new CultureInfo("en"), "{0:d}", rd.DateResume)).ToShortDateString() + " I applied for the position '" + rd.ResumeTitle + "'";
                        // The reference number is added in parentheses only when it is present.
                        if (!string.IsNullOrEmpty(rd.ReferenceNumber))
                            vacancyCheckMail += " (reference number: " + rd.ReferenceNumber + ")";

                        vacancyCheckMail += "." + cr;
                        vacancyCheckMail += "I would like to inquire about the current status of my application." + cr + cr;
                        vacancyCheckMail += "Many Thanks." + cr + cr;
                        vacancyCheckMail += "Yours sincerely," + cr + cr;
                        vacancyCheckMail += user.FirstName + " " + user.LastName + cr;
                        #endregion
                        // The text goes to SendMailResume without being awaited, and it is
                        // returned whether or not a composer opens.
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
            User user = new User();
            string cr = Environment.NewLine;   // Carriage return

            #region RecipientsAddress
            // The sender block comes from User.GetPostENAddress rather than from App.User. Two
            // line breaks follow it before the recipient block.
            string coverLetter = User.GetPostENAddress();
            for (int i = 0; i < 2; i++)
                coverLetter += cr;

            string addressContactPerson = ResumeDetails.GetContactPersonFullName(rd);
            // Here the contact name carries its own line break, so an empty name leaves no blank
            // line.
            addressContactPerson = string.IsNullOrEmpty(addressContactPerson) ? string.Empty : addressContactPerson + cr;

            coverLetter += addressContactPerson // Personalsachbearbeiter / Sachbearbeiter personalbeschaffung
            + rd.FirmName + cr   // Empfänger
            + ResumeDetails.GetFirmsFullAddress(rd);
            #endregion

            // Only three line breaks come before the subject, against six in GenerateCoverLetter.
            for (int i = 0; i < 3; i++)
                coverLetter += cr;

            coverLetter += rd.ResumeTitle + " / " + rd.ReferenceNumber + cr;     // Betreff
            coverLetter += cr;

            #region DearMrMrs
            // In this variant every greeting, including "Mr" and "Mrs", is followed by a blank
            // line.
            switch (rd.Salutation)
            {
                case "":
                case null:
                    coverLetter += "Dear Sir / Madam," + cr + cr;
                    break;
                case "Mr":
                    coverLetter += "Dear Mr. " + rd.ContactPersonLastName + "," + cr + cr;
                    break;
                case "Mrs":
                    coverLetter += "Dear Mrs. " + rd.ContactPersonLastName + "," + cr + cr;
                    break;
            }

            #endregion

            #region Body
            // Body

            coverLetter += "I am writing in response to your advertisement posted on " + Convert.ToDateTime(String.Format(new CultureInfo("en"), "{0:d}", rd.DateResume)).ToShortDateString() + " at " + rd.Site + "." + cr + cr;

            #endregion
            return coverLetter;
        }

        /// <summary>
        /// GenerateCLBody
        /// </summary>
        /// <returns></returns>
        public string GenerateCLBody()
        {
            // GenerateCLBody returns the same four-step arrow placeholder as GenerateCoverLetter,
            // built the same way, and it reads no record or user.
            string cr = Environment.NewLine;   // Carriage return

            #region Body
            // Body
            string coverLetter = string.Empty;

            for (int j = 1; j < 5; j++)
            {
                for (int i = 1; i <= j; i++)
                {
                    coverLetter += "->";
                }
                coverLetter += cr;
            }
            coverLetter += "->->->->->YOUR COVERING LETTER" + cr;
            for (int j = 1; j < 5; j++)
            {
                for (int i = 4; i >= j; i--)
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
            // GenerateCLFooter repeats the closing logic of GenerateCoverLetter and clears
            // rd.DateStart on the caller's record when that date is not in the future.
            User user = App.User;
            string cr = Environment.NewLine;   // Carriage return

            decimal salary = 0;
            string email = string.Empty;

            bool resultTryParse = false;

            #region CurrencyMonth
            // The salary is parsed exactly as in GenerateCoverLetter. A parse failure removes the
            // amount from the sentence.
            if (!string.IsNullOrEmpty(rd.Salary))
                resultTryParse = Decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
            #endregion

            #region Date
            if (!string.IsNullOrEmpty(rd.DateStart))
            {
                if (Convert.ToDateTime(String.Format(new CultureInfo("en"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                    rd.DateStart = string.Empty;
            }
            #endregion

            if (resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                email += "My salary expectation is " + CurrencySymbol + " " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " gross per year and a starting date is immediate." + cr;
            if (!resultTryParse && string.IsNullOrEmpty(rd.DateStart))
                email += "My starting date will be done immediately." + cr;
            // Unlike GenerateCoverLetter, both date branches here print rd.DateStart as stored,
            // without reparsing it.
            if (!resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                email += "My starting date is on " + rd.DateStart + "." + cr;
            if (resultTryParse && !string.IsNullOrEmpty(rd.DateStart))
                email += "My gross salary is " + CurrencySymbol + " " + String.Format("{0:0,0}", Convert.ToInt32(salary)) + " per year and a starting date is " + rd.DateStart + "." + cr;

            // The footer ends with the thank-you sentence, the closing and the signature taken
            // from App.User.
            email += "Thank you for your time and consideration. I look forward to the opportunity to personally discuss why I am particularly suited to this position." + cr + cr;
            email += "Yours sincerely," + cr + cr;
            email += user.FirstName + " " + user.LastName + cr;
            return email;
        }

    }
}
