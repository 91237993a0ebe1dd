/*
 * Builds Spanish-language letter texts from the signed-in user's address (App.User) and one
 * ResumeDetails record, and hands them to the MAUI email composer. GenerateCoverLetter assembles a
 * whole letter in one pass: sender block, firm block, title and reference, greeting, the "found
 * your offer" line, caller text or an arrow placeholder, then a salary and start-date sentence and
 * the closing. GenerateCLHeader, GenerateCLBody and GenerateCLFooter return the same parts
 * separately, with different spacing in the header. VacancyCheck builds a status-inquiry letter
 * and passes it straight to SendMailResume. GenerateCoverLetter and GenerateCLFooter can clear
 * rd.DateStart, so later calls see the changed record.
 */
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Mailers
{
    class MailerES : Interfaces.IMailer
    {
        /// <summary>
        /// Read from the current culture on every access. The symbol stripped before a salary is
        /// parsed and the one printed after the amount therefore both follow the culture at call
        /// time. A salary stored with a different symbol fails to parse and is treated as absent.
        /// </summary>
        public static string CurrencySymbol =>
                        System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;
        /// <summary>
        /// Declared async void, so callers cannot await it and it returns at the first await,
        /// before the mail app opens. Nothing happens when composing is unsupported, resumeDetails
        /// is null or its EMail is blank. Any exception raised inside is swallowed, so the caller
        /// gets no sign of failure.
        /// </summary>
        public async void SendMailResume(string body, ResumeDetails resumeDetails, List<Microsoft.Maui.ApplicationModel.Communication.EmailAttachment> attachments = null)
        {
            if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported &&
                resumeDetails != null &&
                !string.IsNullOrWhiteSpace(resumeDetails.EMail))
            {
                try
                {
                    // The subject is the resume title and the only recipient is the record's
                    // EMail; the attachments argument, null by default, is assigned unchanged.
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
            // App.User and rd are both dereferenced without null checks, so both must be set
            // before the call.
            User user = App.User;
            decimal salary = 0;
            bool isSalary = false;
            string newLine = Environment.NewLine;
            // The sender block is name, street then house number, and postal code then city; the
            // three newlines that follow end the city line and leave two blank lines.
            string coverLetter = user.FirstName + " " + user.LastName + newLine + user.Street + " " + user.HouseNumber + newLine + user.PostalCode + " " + user.City;
            for (int i = 0; i < 3; i++)
            {
                coverLetter += newLine;
            }
            // An empty contact name adds no line at all, so the firm name is followed directly by
            // the firm address.
            string contactPerson = ResumeDetails.GetContactPersonFullName(rd);
            contactPerson = (string.IsNullOrEmpty(contactPerson) ? string.Empty :
                contactPerson + newLine);
            coverLetter += rd.FirmName + newLine + contactPerson + ResumeDetails.GetFirmsFullAddress(rd);
            for (int i = 0; i < 5; i++)
            {
                coverLetter += newLine;
            }
            // The label comes from the app resource file and follows the UI language, while the
            // surrounding text is fixed Spanish.
            coverLetter += rd.ResumeTitle + Environment.NewLine + Resx.AppResource.ControlTitleRefNumber + ": " + rd.ReferenceNumber + newLine;
            coverLetter += newLine + newLine;
            // Only an exact, case-sensitive match on Señor or Señora names the contact. Null or
            // empty gets the collective greeting, and any other value adds no greeting line.
            switch (rd.Salutation)
            {
                case null:
                case "":
                    coverLetter += "Estimados señoras y señores," + newLine + newLine;
                    break;
                case "Señor":
                    coverLetter += "Querido señor " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                case "Señora":
                    coverLetter += "Querida señora " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                default:
                    break;
            }
            // The value is formatted with the es culture, parsed back by Convert.ToDateTime under
            // the current culture, then printed in current short-date form. An unparseable value
            // throws FormatException, which this method does not catch.
            coverLetter += "el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateResume)).ToShortDateString() + " encontré su oferta de trabajo en " + rd.Site + "." + newLine + newLine;
            // A null or empty newCoverLetter yields the arrow placeholder that GenerateCLBody also
            // returns; otherwise the caller's text is inserted verbatim plus one newline.
            if (string.IsNullOrEmpty(newCoverLetter))
            {
                // This writes rows of one to five arrows, then a six-arrow row carrying the marker
                // text, then rows of five down to one.
                for (int i = 1; i < 6; i++)
                {
                    for (int j = 1; j <= i; j++)
                    {
                        coverLetter += "->";
                    }
                    coverLetter += newLine;
                }
                coverLetter += "->->->->->->TU CARTA DE PRESENTACIÓN" + newLine;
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
                // With € as the current symbol, "45000 €" becomes "45000 ", which TryParse accepts
                // because trailing white space is allowed. That gives 45000 and isSalary true,
                // while text without a number leaves isSalary false.
                isSalary = decimal.TryParse(rd.Salary.Replace(CurrencySymbol, string.Empty), out salary);
            }
            if (!string.IsNullOrEmpty(rd.DateStart))
            {
                // DateStart is a string, so the "d" format and the es culture leave it unchanged
                // and the current culture parses it. A start date of today or earlier is cleared
                // on rd itself, which makes it an immediate start here and for the caller's
                // record.
                if (Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                {
                    rd.DateStart = string.Empty;
                }
            }
            // The four conditions are mutually exclusive, so exactly one availability sentence is
            // added.
            if (isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                // Convert.ToInt32 rounds half to even, so 45000.5 prints as 45000, and it throws
                // OverflowException beyond the Int32 range. The 0,0 format inserts the current
                // culture's group separator.
                coverLetter += "Mi expectativa salarial es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos por año y la fecha de inicio es inmediata." + newLine;
            }
            if (!isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                coverLetter += "Mi fecha de inicio se hará de inmediato." + newLine;
            }
            if (!isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                coverLetter += "Mi fecha de inicio es el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + newLine;
            }
            if (isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                // Here the stored DateStart text is printed as is, whereas the date-only branch
                // reparses and reformats it.
                coverLetter += "Mi expectativa de salario es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos al año y comenzaré el " + rd.DateStart + "." +
                 newLine;
            }
            coverLetter += "Estoy mirando adelante a una invitación a una entrevista personal." + newLine + newLine;
            coverLetter += "Saludos cordiales" + newLine;
            coverLetter += user.FirstName + " " + user.LastName + newLine;
            return coverLetter;
        }

        /// <summary>
        /// The letter text is returned even when nothing is sent; with a null rd or a StateId equal
        /// to nisam_primljen, only the sender block comes back. SendMailResume is not awaited, so
        /// this returns before the composer opens.
        /// </summary>
        public string VacancyCheck(ResumeDetails rd)
        {
            User user = App.User;
            string newLine = Environment.NewLine;
            string vacancyCheckMail = user.FirstName + " " + user.LastName + newLine + user.Street + " " + user.HouseNumber + newLine + user.PostalCode + " " + user.City;
            if (rd != null)
            {
                // Any exception here, such as an unparseable DateResume, is swallowed; the partly
                // built text is returned and no mail is composed.
                try
                {
                    if (rd.StateId != (int)DB.DBEnums.EnumResumeState.nisam_primljen)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            vacancyCheckMail += newLine;
                        }
                        // Unlike GenerateCoverLetter, a newline always follows the contact name
                        // here, so an empty name leaves a blank line between the firm name and the
                        // address.
                        vacancyCheckMail += rd.FirmName + newLine + ResumeDetails.GetContactPersonFullName(rd) + newLine + ResumeDetails.GetFirmsFullAddress(rd);
                        for (int i = 0; i < 5; i++)
                        {
                            vacancyCheckMail += newLine;
                        }
                        switch (rd.Salutation)
                        {
                            case null:
                            case "":
                                vacancyCheckMail += "Estimados señoras y señores," + newLine + newLine;
                                break;
                            case "Señor":
                                vacancyCheckMail += "Querido señor " + rd.ContactPersonLastName + "," + newLine + newLine;
                                break;
                            case "Señora":
                                vacancyCheckMail += "Querida señora " + rd.ContactPersonLastName + "," + newLine + newLine;
                                break;
                            default:
                                break;
                        }
                        vacancyCheckMail += "el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateResume)).ToShortDateString() + " solicité la posición '" + rd.ResumeTitle + "' ";
                        if (!string.IsNullOrEmpty(rd.ReferenceNumber))
                        {
                            vacancyCheckMail += "(Número de referencia: " + rd.ReferenceNumber + ")";
                        }
                        // Without a reference number the text ends in the title's closing quote
                        // and a space, and TrimEnd removes that space before the period. With
                        // reference 42 it ends "(Número de referencia: 42).".
                        vacancyCheckMail = vacancyCheckMail.TrimEnd() + "." + newLine;
                        vacancyCheckMail += "Me gustaría preguntar sobre el estado actual de mi solicitud." + newLine + newLine;
                        vacancyCheckMail += "Muchas gracias." + newLine + newLine;
                        vacancyCheckMail += "Saludos cordiales" + newLine;
                        vacancyCheckMail += user.FirstName + " " + user.LastName + newLine;
                        SendMailResume(vacancyCheckMail, rd);
                    }
                }
                catch (Exception) { }
            }
            return vacancyCheckMail;
        }

        /// <summary>
        /// The spacing differs from GenerateCoverLetter: one blank line after the sender block and
        /// six after the firm address. Title and reference share one line joined by " / ", with one
        /// blank line before the greeting.
        /// </summary>
        public string GenerateCLHeader(ResumeDetails rd)
        {
            User user = App.User;
            string newLine = Environment.NewLine;
            string header = user.FirstName + " " + user.LastName + newLine + user.Street + " " + user.HouseNumber + newLine + user.PostalCode + " " + user.City;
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
                    header += "Estimados señoras y señores," + newLine + newLine;
                    break;
                case "Señor":
                    header += "Querido señor " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                case "Señora":
                    header += "Querida señora " + rd.ContactPersonLastName + "," + newLine + newLine;
                    break;
                default:
                    break;
            }
            header += "el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateResume)).ToShortDateString() + " encontré su oferta de trabajo en " + rd.Site + "." + newLine + newLine;
            return header;
        }

        /// <summary>
        /// Takes no record and returns only the arrow placeholder; every row ends in a newline, so
        /// a footer can be appended directly.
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
            emptyBody += "->->->->->->TU CARTA DE PRESENTACIÓN" + newLine;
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
        /// Returns the availability sentence, closing and signature under the same rules as the
        /// tail of GenerateCoverLetter, including clearing a current or past rd.DateStart.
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
                // An unparseable DateStart makes Convert.ToDateTime throw FormatException, which
                // reaches the caller.
                if (Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                {
                    rd.DateStart = string.Empty;
                }
            }
            if (isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Mi expectativa salarial es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos por año y la fecha de inicio es inmediata." + newLine;
            }
            if (!isSalary && string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Mi fecha de inicio se hará de inmediato." + newLine;
            }
            if (!isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Mi fecha de inicio es el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + newLine;
            }
            if (isSalary && !string.IsNullOrEmpty(rd.DateStart))
            {
                footer += "Mi expectativa de salario es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos al año y comenzaré el " + rd.DateStart + "." +
                 newLine;
            }
            footer += "Estoy mirando adelante a una invitación a una entrevista personal." + newLine + newLine;
            footer += "Saludos cordiales" + newLine;
            footer += user.FirstName + " " + user.LastName + newLine;
            return footer;
        }
    }
}
