using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.ViewModels
{
    /// <summary>
    /// View model of the firms list: each firm with the number of applications made to it
    /// </summary>
    public class VMFirmsListPage : BaseViewModel
    {
        /// <summary>
        /// Loads the firms of the applications
        /// </summary>
        public VMFirmsListPage()
        {
            FirmsList = [.. DBSelect<object>.SelectResumes()
                .GroupBy(r => r.FirmId)
                .Select(firm =>
                {
                    string comment = DBSelect<int>.SelectFirmComment(firm.Key);
                    return new FirmsAmount
                    {
                        FirmId = firm.Key,
                        FirmName = firm.First().FirmName,
                        Amount = firm.Count().ToString(),
                        FirmComment = comment,
                        IsHaveComments = !string.IsNullOrEmpty(comment),
                        FirmApplications = [.. firm.Select(r => new FirmApplication { FirmId = firm.Key, AppDate = r.DateResume, SubjectLine = r.ResumeTitle, AppStatus = r.ResumeState })]
                    };
                })
                .OrderBy(f => f.FirmName)];
        }

        /// <summary>
        /// The firms
        /// </summary>
        public List<FirmsAmount> FirmsList { get; set; }
    }
}
