using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.Common;


namespace ResumeManagerApp.Code.ViewModels
{
    public class VMSettingsPage : BaseViewModel
    {
        private List<string> startViews;
		private List<string> salariesBenchmark;
		private string salaryRange;
		private int benchmarkIndex;
        
        public VMSettingsPage()
        {
            AppUser = App.User;
            AppSettings = App.UserSetting;
            SalariesBenchmark = Functions.GetResumeRanges();
            BenchmarkIndex = Convert.ToInt32(App.UserSetting.SalaryBenchmark);
            StartViews = [AppResource.SettingsStartViewAll, AppResource.SettingsStartViewLastYear, AppResource.SettingsStartViewOpened, AppResource.SettingsStartViewRejected];
        }

        public ResumeDetails ResumeDetailsProp { get; set; }
        public User AppUser { get; set; }
        public UserSetting AppSettings { get; set; }
        public List<string> SalariesBenchmark
        {
            get => salariesBenchmark;
            set
            {
                salariesBenchmark = value;
                OnPropertyChanged("SalariesBenchmark");
            }
        }
        public int BenchmarkIndex
        {
            get => benchmarkIndex;
            set
            {
                benchmarkIndex = value;
                OnPropertyChanged(nameof(BenchmarkIndex));
            }
        }
        public string SalaryRange
        {
            get => salaryRange;
            set
            {
                salaryRange = value;
                OnPropertyChanged("SalaryRange");
            }
        }
        public List<string> StartViews
        {
            get => startViews;
            set
            {
                startViews = value;
                OnPropertyChanged("StartViews");
            }
        }
    }
}
