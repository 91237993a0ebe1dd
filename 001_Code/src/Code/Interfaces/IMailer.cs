using Microsoft.Maui.ApplicationModel.Communication;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.Interfaces
{
    /// <summary>
    /// The cover letter is built from header, body and footer, then handed to the operating
    /// system's mail client for sending.
    /// </summary>
    public interface IMailer
    {
        /// <summary>
        /// Generate Cover-letter at viewmodel
        /// </summary>
        /// <param name="rd">rd-die aktuell zu versendende</param>
        /// <param name="newCoverLetter">neuer Anschreiben-Text</param>
        public string GenerateCoverLetter(ResumeDetails rd, string newCoverLetter);

        /// <summary>
        /// Versenden des aktuellen Anschreiben an den Eintrag des 1. Pivotelementes => Versand erfolgt am Betriebssystem
        /// </summary>
        /// <param name="coverLetter">das zu versendende Anschreiben</param>
        void SendMailResume(string coverLetter, ResumeDetails resumeDetails, List<EmailAttachment> list);

        /// <summary>
        /// Generate CoverLetter-Header
        /// </summary>
        /// <param name="rd">rd-die aktuell zu versendende</param>
        /// <returns>erstellter Anschreiben-Header</returns>
        string GenerateCLHeader(ResumeDetails rd);

        /// <summary>
        /// Generate CoverLetter-Body
        /// </summary>
        /// <returns>erstellter Anschreiben-Body</returns>
        string GenerateCLBody();

        /// <summary>
        /// Generate CoverLetter-Footer
        /// </summary>
        /// <param name="rd">rd-die aktuell zu versendende</param>
        /// <returns>erstellter Anschreiben-Footer</returns>
        string GenerateCLFooter(ResumeDetails rd);

        /// <summary>
        /// Check if current Stelle is already sent (status)
        /// </summary>
        /// <param name="rd">rd-die aktuell zu versendende</param>
        /// <returns>zugeordneter Statustext</returns>
        string VacancyCheck(ResumeDetails rd);
    }
}
