using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;

namespace ResumeManagerApp.Code.ViewModels
{
    /// <summary>
    /// View model of the wizard that adds a new application
    /// </summary>
    public class VMAddResumeWizardPage : BaseViewModel
    {
        private List<string> salaries = [];
        private string selectedSalary;
        private int salaryIndex;
        private bool isStartDatePickerVisible;

        /// <summary>
        /// A new application, with the user's salary benchmark
        /// </summary>
        public VMAddResumeWizardPage()
        {
            Resume = new ResumeDetails();
            SalariesBenchmark = Functions.GetResumeRanges();
            BenchmarkIndex = Convert.ToInt32(App.UserSetting.SalaryBenchmark);
        }

        /// <summary>
        /// Start terms: immediately (index 0) or from a date
        /// </summary>
        public static List<string> StartTerms => [AppResource.AddResumeWizardPickerStartTerm1, AppResource.AddResumeWizardPickerStartTerm2];

        /// <summary>
        /// The application being added
        /// </summary>
        public ResumeDetails Resume { get; set; }

        /// <summary>
        /// Salary ranges to choose from
        /// </summary>
        public List<string> SalariesBenchmark { get; set; }

        /// <summary>
        /// Index of the user's salary range
        /// </summary>
        public int BenchmarkIndex { get; set; }

        /// <summary>
        /// Salaries of the chosen range; item 0 chooses none
        /// </summary>
        public List<string> Salaries
        {
            get => salaries;
            set
            {
                salaries = value;
                OnPropertyChanged(nameof(Salaries));
            }
        }

        /// <summary>
        /// The chosen salary
        /// </summary>
        public string SelectedSalary
        {
            get => selectedSalary;
            set
            {
                selectedSalary = value;
                OnPropertyChanged(nameof(SelectedSalary));
            }
        }

        /// <summary>
        /// Index of the chosen salary (0: none)
        /// </summary>
        public int SalaryIndex
        {
            get => salaryIndex;
            set
            {
                salaryIndex = value;
                OnPropertyChanged(nameof(SalaryIndex));
            }
        }

        /// <summary>
        /// Whether the start date picker shows (start term "from a date")
        /// </summary>
        public bool IsStartDatePickerVisible
        {
            get => isStartDatePickerVisible;
            set
            {
                isStartDatePickerVisible = value;
                OnPropertyChanged(nameof(IsStartDatePickerVisible));
            }
        }

        /// <summary>
        /// Fills Salaries with the salaries of a range
        /// </summary>
        /// <param name="benchmarkRange">A range of Functions.GetResumeRanges()</param>
        public void GetSalaries(string benchmarkRange) => Salaries = GetSalariesOfRange(benchmarkRange);

        /// <summary>
        /// The salaries of a range "low - high" in steps of 1,000, after the item that chooses none
        /// </summary>
        /// <param name="benchmarkRange">A range of Functions.GetResumeRanges()</param>
        internal static List<string> GetSalariesOfRange(string benchmarkRange)
        {
            List<string> list = [AppResource.ChangeResumeSelect];
            string[] bounds = (benchmarkRange ?? string.Empty).Split(" - ");

            if (bounds.Length == 2 && Functions.IsNumeric(Functions.RepairNumber(bounds[0])) && Functions.IsNumeric(Functions.RepairNumber(bounds[1])))
            {
                string currencySymbol = System.Globalization.NumberFormatInfo.CurrentInfo.CurrencySymbol;
                for (int value = Convert.ToInt32(Functions.RepairNumber(bounds[0])); value <= Convert.ToInt32(Functions.RepairNumber(bounds[1])); value += 1000)
                {
                    list.Add($"{value:0,0} {currencySymbol}");
                }
            }

            return list;
        }
    }
}
