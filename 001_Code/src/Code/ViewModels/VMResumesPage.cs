/*
 * Loads resumes for the list page, filtered by the user's start-view setting, by a firm search, or
 * by a period and state. Three sort methods reorder them through the Resumes property, whose
 * setter tells the view to refresh. Each sort wraps the sequence left by the previous one, so the
 * newest sort sets the main order. CreateMessage is static and separate: it builds a weekly
 * reminder text from the database and records that it ran today.
 */
using System.Collections.ObjectModel;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.Models;
using System.Globalization;
using ResumeManagerApp.Code.Helper;

namespace ResumeManagerApp.Code.ViewModels
{
    public class VMResumesPage : BaseViewModel
	{
        /// <summary>
        /// Starting sort state is company descending, with date and status unset; the sort methods
        /// here neither read nor change it.
        /// </summary>
        public SortStatesResumes SortStatesProp = new()
        {
            SortOrderCompany = SortOrder.Desc,
            SortOrderDate = SortOrder.NotDefined,
            SortOrderStatus = SortOrder.NotDefined
        };

        private IEnumerable<ResumeDetails> resumes;
        public VMResumesPage() {
            // Any setting value not matched below falls back to loading all resumes.
            Resumes = Convert.ToInt32(App.UserSetting.StartView) switch
            {
                (int)SettingsStartView.All => DBSelect<object>.SelectResumes(),
                (int)SettingsStartView.LastYear => DBSelect<object>.SelectResumes().Where(r => Convert.ToDateTime(r.DateResume) <= DateTime.Now && Convert.ToDateTime(r.DateResume) > DateTime.Now.Date.AddYears(-1)),
                (int)SettingsStartView.Opened => DBSelect<object>.SelectResumes().Where(r => r.StateId == (int)DBEnums.EnumResumeState.posjet_instituciji),
                (int)SettingsStartView.Refused => DBSelect<object>.SelectResumes().Where(r => r.StateId == (int)DBEnums.EnumResumeState.nisam_primljen),
                _ => DBSelect<object>.SelectResumes(),
            };
        }

        /// <summary>
        /// A null or empty search string leaves Resumes unassigned, so it stays null and no change
        /// is raised.
        /// </summary>
        public VMResumesPage(string firmSearchString)
        {
            if (!string.IsNullOrEmpty(firmSearchString))
                Resumes = DBSelect<object>.SelectResumes(firmSearchString);            
        }
        public VMResumesPage(DateTime start, bool entireYear, int stateId)
        {
            Resumes = DBSelect<object>.SelectResumes(start, entireYear);
            // A stateId of zero or less means no state filter, which keeps every resume in the
            // period.
            if (stateId > 0)
                Resumes = Resumes.Where(r => r.StateId == stateId);
        }

        /// <summary>
        /// Every assignment, including each sort, raises a change notice so bound lists redraw.
        /// </summary>
        public IEnumerable<ResumeDetails> Resumes{
            get => resumes;
            set {
                 resumes = value;
                 OnPropertyChanged(nameof(Resumes));
            }           
        }    
        /// <summary>
        /// Dates are stored as text and parsed with Convert.ToDateTime under the current culture,
        /// so the order follows the parsed dates and not the text.
        /// </summary>
        public void SortResumesByDateDesc(bool isDesc = true) {
            if (isDesc)
                Resumes = Resumes.OrderByDescending(r => Convert.ToDateTime(r.DateResume));
            else
                Resumes = Resumes.OrderBy(r => Convert.ToDateTime(r.DateResume));
        }
        public void SortResumesByCompanyDesc(bool isDesc = true) {
            if (isDesc)
                Resumes = Resumes.OrderByDescending(r => r.FirmName);
             else
                 Resumes = Resumes.OrderBy(r => r.FirmName);
        }
        /// <summary>
        /// Orders by the localized state name, which is looked up in the database for each resume
        /// every time the deferred sequence is enumerated.
        /// </summary>
        public void SortResumesByStatusDesc(bool isDesc = true) {
            if (isDesc)
                Resumes = Resumes.OrderByDescending(r => DBSelect<object>.SelectResumeStateName(r.StateId, CultureInfo.CurrentCulture));
            else
                 Resumes = Resumes.OrderBy(r => DBSelect<object>.SelectResumeStateName(r.StateId, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Returns an empty string on any day but Sunday, and on a Sunday after the first call. The
        /// first call stores today's date as the pop-up date, even when it produced no text.
        /// </summary>
        public static string CreateMessage() 
        {
            string newLine = Environment.NewLine;
            string message = string.Empty;
            int notSentCount = 0;
            int interviewCount = 0;
            if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            {
                if (DBSelect<object>.SelectPopUpMessageDate() != DateTime.Now.Date) 
                {
                    ObservableCollection<ResumeDetails> resumes = DBSelect<object>.SelectResumes();
                    // Resumes still in state poslan are counted once, and that count heads the
                    // message.
                    notSentCount = resumes.Where(r => r.StateId == (int)DBEnums.EnumResumeState.poslan).Count();
                    if (notSentCount > 0)
                        message += string.Format(Resx.AppResource.ResumesPopUpStrNotSended, notSentCount) + newLine + newLine;
                    foreach (ResumeDetails resume in resumes)
                    {
                        if (resume.StateId == (int)DBEnums.EnumResumeState.posjet_instituciji) {
                            // Takes the first telefonski_razgovor entry in the resume's state
                            // history; later entries of that kind are ignored.
                            ResumeState? telInterview = DBSelect<object>.SelectResumeStatesOptions(resume.ID).Where(s => s.StateId == (int)DBEnums.EnumResumeState.telefonski_razgovor).FirstOrDefault();
                            if (telInterview != null) {
                                DateTime dateTelInterview = Convert.ToDateTime(telInterview.Date);
                                // An interview is reported only if it is after now and no more
                                // than 7 days ahead, so one set exactly 7 days from now is still
                                // included.
                                if (dateTelInterview > DateTime.Now)
                                    if (DateTime.Now.AddDays(7) >= dateTelInterview) {
                                        // Picks the template: variant 1 whenever some resumes are
                                        // unsent, otherwise variant 2 for the first interview line
                                        // and variant 3 after that. With no unsent resumes and two
                                        // interviews, the lines use variants 2 and 3.
                                        if (notSentCount > 0)
                                            message += string.Format(Resx.AppResource.ResumesPopUpStrTelInterview1, dateTelInterview.ToLongDateString(), resume.FirmName) + newLine;
                                        else if (interviewCount == 0)
                                            message += string.Format(Resx.AppResource.ResumesPopUpStrTelInterview2, dateTelInterview.ToLongDateString(), resume.FirmName) + newLine;
                                        else
                                            message += string.Format(Resx.AppResource.ResumesPopUpStrTelInterview3, dateTelInterview.ToLongDateString(), resume.FirmName) + newLine;
                                        interviewCount++;
                                    }
                            }
                            // Same check for the razgovor entry. It shares interviewCount with the
                            // phone interviews, so a resume with both counts twice.
                            ResumeState? persInterview = DBSelect<object>.SelectResumeStatesOptions(resume.ID).Where(s => s.StateId == (int)DBEnums.EnumResumeState.razgovor).FirstOrDefault();
                            if (persInterview != null) {
                                DateTime datePersInterview = Convert.ToDateTime(persInterview.Date);
                                if (datePersInterview > DateTime.Now)
                                    if (DateTime.Now.AddDays(7) >= datePersInterview) {
                                        if (notSentCount > 0)
                                            message += string.Format(Resx.AppResource.ResumesPopUpStrPersInterview1, datePersInterview.ToLongDateString(), resume.FirmName) + newLine;
                                        else if (interviewCount == 0)
                                            message += string.Format(Resx.AppResource.ResumesPopUpStrPersInterview2, datePersInterview.ToLongDateString(), resume.FirmName) + newLine;
                                        else
                                            message += string.Format(Resx.AppResource.ResumesPopUpStrPersInterview3, datePersInterview.ToLongDateString(), resume.FirmName) + newLine;
                                        interviewCount++;
                                    }
                            }
                        }
                    }
                    // The greeting with the user's first name is added only when the message has
                    // content and a first name exists.
                    if (notSentCount > 0 || interviewCount > 0) {
                        Models.User appUser = App.User;
                        if (!string.IsNullOrEmpty(appUser.FirstName))
                            message = message.Insert(0, appUser.FirstName + "," + newLine);
                    }
                    DBUpdate<object>.UpdatePopUpMessageDate();
                }
            }
            return message;
        }
    }
}
