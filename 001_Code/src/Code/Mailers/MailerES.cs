using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Mailers
{
    class MailerES : Interfaces.IMailer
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
            string header = user.FirstName + " " + user.LastName + NewLine + user.Street + " " + user.HouseNumber + NewLine + user.PostalCode + " " + user.City;
            for (int i = 0; i < 3; i++)
            {
                header += NewLine;
            }
            string ContactPersonFullName = ResumeDetails.GetContactPersonFullName(rd);
            ContactPersonFullName = (string.IsNullOrEmpty(ContactPersonFullName) ? string.Empty :
                ContactPersonFullName + NewLine);
            header += (rd.FirmName + NewLine + ContactPersonFullName + ResumeDetails.GetFirmsFullAddress(rd));
            for (int i = 0; i < 5; i++)
            {
                header += NewLine;
            }
            header += rd.ResumeTitle + Environment.NewLine + Resx.AppResource.ControlTitleRefNumber + ": " + rd.ReferenceNumber + NewLine;
            header += (NewLine + NewLine);
            switch (rd.Salutation)
            {
                case null:
                case "":
                    header += ("Estimados señoras y señores," + NewLine + NewLine);
                    break;
                case "Señor":
                    header += ("Querido señor " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                case "Señora":
                    header += ("Querida señora " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                default:
                    break;
            }
            header += ("el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateResume)).ToShortDateString() + " encontré su oferta de trabajo en " + rd.Site + "." + NewLine + NewLine);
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
                header += ("->->->->->->TU CARTA DE PRESENTACIÓN" + NewLine);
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
                if (Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                {
                    rd.DateStart = string.Empty;
                }
            }
            if ((isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Mi expectativa salarial es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos por año y la fecha de inicio es inmediata." + NewLine);
            }
            if ((!isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Mi fecha de inicio se hará de inmediato." + NewLine);
            }
            if ((!isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Mi fecha de inicio es el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + NewLine);
            }
            if ((isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                header += ("Mi expectativa de salario es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos al año y comenzaré el " + rd.DateStart + "." +
                 NewLine);
            }
            header += ("Estoy mirando adelante a una invitación a una entrevista personal." + NewLine + NewLine);
            header += ("Saludos cordiales" + NewLine);
            header += (user.FirstName + " " + user.LastName + NewLine);
            return header;
        }

        public string VacancyCheck(ResumeDetails rd)
        {
            User user = App.User;
            string NewLine = Environment.NewLine;
            string header = user.FirstName + " " + user.LastName + NewLine + user.Street + " " + user.HouseNumber + NewLine + user.PostalCode + " " + user.City;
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
                                header += ("Estimados señoras y señores," + NewLine + NewLine);
                                break;
                            case "Señor":
                                header += ("Querido señor " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                                break;
                            case "Señora":
                                header += ("Querida señora " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                                break;
                            default:
                                break;
                        }
                        header += ("el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateResume)).ToShortDateString() + " solicité la posición '" + rd.ResumeTitle + "' ");
                        if (!string.IsNullOrEmpty(rd.ReferenceNumber))
                        {
                            header += ("(Número de referencia: " + rd.ReferenceNumber + ")");
                        }
                        header = header.TrimEnd() + "." + NewLine;
                        header += ("Me gustaría preguntar sobre el estado actual de mi solicitud." + NewLine + NewLine);
                        header += ("Muchas gracias." + NewLine + NewLine);
                        header += ("Saludos cordiales" + NewLine);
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
            string header = user.FirstName + " " + user.LastName + NewLine + user.Street + " " + user.HouseNumber + NewLine + user.PostalCode + " " + user.City;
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
                    header += ("Estimados señoras y señores," + NewLine + NewLine);
                    break;
                case "Señor":
                    header += ("Querido señor " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                case "Señora":
                    header += ("Querida señora " + rd.ContactPersonLastName + "," + NewLine + NewLine);
                    break;
                default:
                    break;
            }
            header += ("el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateResume)).ToShortDateString() + " encontré su oferta de trabajo en " + rd.Site + "." + NewLine + NewLine);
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
            emptyBody += ("->->->->->->TU CARTA DE PRESENTACIÓN" + NewLine);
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
                if (Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)) <= DateTime.Now.Date)
                {
                    rd.DateStart = string.Empty;
                }
            }
            if ((isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Mi expectativa salarial es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos por año y la fecha de inicio es inmediata." + NewLine);
            }
            if ((!isSalary) && (string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Mi fecha de inicio se hará de inmediato." + NewLine);
            }
            if ((!isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Mi fecha de inicio es el " + Convert.ToDateTime(string.Format(new System.Globalization.CultureInfo("es"), "{0:d}", rd.DateStart)).ToShortDateString() + "." + NewLine);
            }
            if ((isSalary) && (!string.IsNullOrEmpty(rd.DateStart)))
            {
                body += ("Mi expectativa de salario es de " + $"{Convert.ToInt32(salary):0,0}" + " " + CurrencySymbol + " brutos al año y comenzaré el " + rd.DateStart + "." +
                 NewLine);
            }
            body += ("Estoy mirando adelante a una invitación a una entrevista personal." + NewLine + NewLine);
            body += ("Saludos cordiales" + NewLine);
            body += (user.FirstName + " " + user.LastName + NewLine);
            return body;
        }
    }
}
