using System.Collections.ObjectModel;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;

namespace ResumeManagerApp.Code.ViewModels
{
    /// <summary>
    /// View model of the page that changes an application; each change of Resume is saved at once
    /// </summary>
    public class VMChangeResumePage : BaseViewModel
    {
        private string resumeStateOptionsCount;
        private bool isThirdExpExpanded;
        private int salaryIndex;

        /// <summary>
        /// Loads the application
        /// </summary>
        /// <param name="id">Application id</param>
        public VMChangeResumePage(int id)
        {
            Resume = DBSelect<int>.SelectResume(id);
            States = DBSelect<object>.SelectResumeStates(false);
            // SalaryBenchmark is used as an index into the ranges. Null gives 0; a non-number or
            // an out-of-range value throws.
            Salaries = VMAddResumeWizardPage.GetSalariesOfRange(Functions.GetResumeRanges()[Convert.ToInt32(App.UserSetting.SalaryBenchmark)]);
            // An empty salary selects item 0. A salary missing from the list gives -1.
            salaryIndex = string.IsNullOrEmpty(Resume.Salary) ? 0 : Salaries.IndexOf(Resume.Salary);
            // Must come after Resume is loaded, since the setter reads Resume.ID. The value passed
            // is ignored.
            ResumeStateOptionsCount = string.Empty;
            Resume.IsUpdate = true;
        }

        /// <summary>
        /// The application
        /// </summary>
        public ResumeDetails Resume { get; set; }

        /// <summary>
        /// The states an application can take (not sent, sent, rejection...)
        /// </summary>
        public ObservableCollection<ResumeState> States { get; set; }

        /// <summary>
        /// The application's state; choosing one saves it
        /// </summary>
        public ResumeState SelectedState
        {
            // Null when no state has the application's StateId.
            get => States.FirstOrDefault(s => s.Id == Resume.StateId);
            set
            {
                // Null and the already selected state are ignored, so nothing changes and no
                // notification is raised.
                if (value is not null && value.Id != Resume.StateId)
                {
                    Resume.StateId = value.Id;
                    Resume.ResumeState = value.Name;
                    OnPropertyChanged(nameof(SelectedState));
                }
            }
        }

        /// <summary>
        /// Salaries of the user's salary range; item 0 chooses none
        /// </summary>
        public List<string> Salaries { get; set; }

        /// <summary>
        /// Index of the application's salary in Salaries, -1 when it lies outside the user's range; choosing one saves it
        /// </summary>
        public int SalaryIndex
        {
            get => salaryIndex;
            set
            {
                // The index is stored even when out of range, e.g. -1. Resume.Salary changes only
                // for a valid index, and 0 clears it.
                salaryIndex = value;
                if (value >= 0 && value < Salaries.Count)
                {
                    Resume.Salary = value == 0 ? string.Empty : Salaries[value];
                }

                OnPropertyChanged(nameof(SalaryIndex));
            }
        }

        /// <summary>
        /// Caption of the state options button with their number; any value set counts them again
        /// </summary>
        public string ResumeStateOptionsCount
        {
            get => resumeStateOptionsCount;
            set
            {
                resumeStateOptionsCount = $"{AppResource.ResumesStateOptionsLabel} ({DBSelect<int>.SelectCountResumeStatesOptions(Resume.ID)})";
                OnPropertyChanged(nameof(ResumeStateOptionsCount));
            }
        }

        /// <summary>
        /// Whether the documents section is expanded
        /// </summary>
        public bool IsThirdExpExpanded
        {
            get => isThirdExpExpanded;
            set
            {
                isThirdExpExpanded = value;
                OnPropertyChanged(nameof(IsThirdExpExpanded));
            }
        }

        /// <summary>
        /// The application's documents
        /// </summary>
        public List<Document> LoadDocuments() => DBSelect<object>.SelectResumeDocuments(Resume.ID);
    }
}
