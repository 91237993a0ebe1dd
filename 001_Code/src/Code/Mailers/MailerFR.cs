using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Mailers
{
    class MailerFR : Interfaces.IMailer
    {
        public static string CurrencySymbol =>
                        System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;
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
            decimal salary;
            salary = default;
            bool isSalary = false;
            string NewLine = Environment.NewLine;
            string header = user.FirstName + " " + user.LastName + NewLine + user.HouseNumber + " " + user.Street + NewLine + user.PostalCode + " " + user.City;
            for (int i = 0; i < 3; i++)
            {
                header += NewLine;
            }
            string ContactPersonFullName = ResumeDetails.GetContactPersonFullName(rd);
            ContactPersonFullName = (string.IsNullOrEmpty(ContactPersonFullName) ? string.Empty :
                ContactPersonFullName + NewLine);
            header += (rd.FirmName + NewLine + ContactPersonFullName + ResumeDetails.GetFirmsFullAddress(rd));
            for (int i = 0; i < 6; i++)
            {
                header += NewLine;
            }
            header += rd.ResumeTitle + Environment.NewLine + Resx.AppResource.ControlTitleRefNumber + ": " + rd.ReferenceNumber + NewLine;
            header += (NewLine + NewLine);
            switch (rd.Salutation)
            {
                case null:
                case "":
                    header += ("Chers mesdames et messieurs," + NewLine + NewLine);
                    break;
                case "Monsieur":
                    header += ("Cher Monsieur " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                case "Madame":
                    header += ("Chère Madame " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                default:
                    break;
            }
            header += ("le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateResume)).ToShortDateString() + " j'ai trouvé votre offre d'emploi sous " + rd.Site + "." + NewLine + NewLine);
            if (string.IsNullOrEmpty(newCoverLetter))
            {
                for (int i = 1; i < 6; i++)
                {
                    for (int j = 1; j <= i; j++)
                    {
                        header += "->";
                    }
                    header += NewLine;
                }
                header += ("->->->->->->VOTRE LETTRE DE MOTIVATION" + NewLine);
                for (int i = 1; i < 6; i++)
                {
                    for (int j = 5; j >= i; j--)
                    {
                        header += "->";
                    }
                    header += NewLine;
                }
            }
            else
            {
                header += newCoverLetter + NewLine;
            }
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
            if ((isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et une date de début est immédiate." + NewLine);
            }
            if ((!isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Ma date de début se fera immédiatement." + NewLine);
            }
            if ((!isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Ma date de début est le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + NewLine);
            }
            if ((isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et je débuterai le " + rd.DateStart + "." + NewLine);
            }
            header += ("Je me réjouis à une invitation à un entretien personnel." + NewLine + NewLine);
            header += ("Bien à vous" + NewLine);
            header += (user.FirstName + " " + user.LastName + NewLine);
            return header;
        }

        public string VacancyCheck(ResumeDetails rd)
        {
            User user = App.User;
            string NewLine = Environment.NewLine;
            string header = user.FirstName + " " + user.LastName + NewLine + user.HouseNumber + " " + user.Street + NewLine + user.PostalCode + " " + user.City;
            if (rd != null)
            {
                try
                {
                    if (rd.StateId != (int)DB.DBEnums.EnumResumeState.nisam_primljen)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            header += NewLine;
                        }
                        header += rd.FirmName + NewLine + ResumeDetails.GetContactPersonFullName(rd) + NewLine + ResumeDetails.GetFirmsFullAddress(rd);
                        for (int i = 0; i < 5; i++)
                        {
                            header += NewLine;
                        }
                        switch (rd.Salutation)
                        {
                            case null:
                            case "":
                                header += ("Chers mesdames et messieurs," + NewLine + NewLine);
                                break;
                            case "Monsieur":
                                header += ("Cher Monsieur " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                                break;
                            case "Madame":
                                header += ("Chère Madame " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                                break;
                            default:
                                break;
                        }
                        header += ("le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateResume)).ToShortDateString() + " j'ai postulé pour le poste '" + rd.ResumeTitle + "' ");
                        if (!string.IsNullOrEmpty(rd.ReferenceNumber))
                        {
                            header += ("(Numéro de réference: " + rd.ReferenceNumber + ")");
                        }
                        header = header.TrimEnd() + "." + NewLine;
                        header += ("Je souhaite me renseigner sur l'état actuel de ma candidature." + NewLine + NewLine);
                        header += ("Merci beaucoup." + NewLine + NewLine);
                        header += ("Bien à vous" + NewLine);
                        header += (user.FirstName + " " + user.LastName + NewLine);
                        SendMailResume(header, rd);
                    }
                }
                catch (Exception) { }
            }
            return header;
        }

        public string GenerateCLHeader(ResumeDetails rd)
        {
            User user = App.User;
            string NewLine = Environment.NewLine;
            string header = user.FirstName + " " + user.LastName + NewLine + user.HouseNumber + " " + user.Street + NewLine + user.PostalCode + " " + user.City;
            for (int i = 0; i < 2; i++)
            {
                header += NewLine;
            }
            string ContactPersonFullName = ResumeDetails.GetContactPersonFullName(rd);
            ContactPersonFullName = (string.IsNullOrEmpty(ContactPersonFullName) ? string.Empty :
                ContactPersonFullName + NewLine);
            header += (rd.FirmName + NewLine + ContactPersonFullName + ResumeDetails.GetFirmsFullAddress(rd));
            for (int i = 0; i < 7; i++)
            {
                header += NewLine;
            }
            header += rd.ResumeTitle + " / " + rd.ReferenceNumber + NewLine;
            header += (NewLine);
            switch (rd.Salutation)
            {
                case null:
                case "":
                    header += ("Chers mesdames et messieurs," + NewLine + NewLine);
                    break;
                case "Monsieur":
                    header += ("Cher Monsieur " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                case "Madame":
                    header += ("Chère Madame " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                default:
                    break;
            }
            header += ("le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateResume)).ToShortDateString() + " j'ai trouvé votre offre d'emploi sous " + rd.Site + "." + NewLine + NewLine);
            return header;
        }

        public string GenerateCLBody()
        {
            string NewLine = Environment.NewLine;
            string emptyBody = string.Empty;
            for (int i = 1; i < 6; i++)
            {
                for (int j = 1; j <= i; j++)
                {
                    emptyBody += "->";
                }
                emptyBody += NewLine;
            }
            emptyBody += ("->->->->->->VOTRE LETTRE DE MOTIVATION" + NewLine);
            for (int i = 1; i < 6; i++)
            {
                for (int j = 5; j >= i; j--)
                {
                    emptyBody += "->";
                }
                emptyBody += NewLine;
            }
            return emptyBody;
        }

        public string GenerateCLFooter(ResumeDetails rd)
        {
            User user = App.User;
            string NewLine = Environment.NewLine;
            decimal salary;
            salary = default;
            bool isSalary = false;
            string body = string.Empty;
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
            if ((isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et une date de début est immédiate." + NewLine);
            }
            if ((!isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Ma date de début se fera immédiatement." + NewLine);
            }
            if ((!isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Ma date de début est le " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("fr"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + NewLine);
            }
            if ((isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Mon attente salariale est de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brut par an et je débuterai le " + rd.DateStart + "." + NewLine);
            }
            body += ("Je me réjouis à une invitation à un entretien personnel." + NewLine + NewLine);
            body += ("Bien à vous" + NewLine);
            body += (user.FirstName + " " + user.LastName + NewLine);
            return body;
        }
    }
}
