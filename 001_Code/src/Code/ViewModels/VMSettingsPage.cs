/*
 * Holds the settings page's data: the user, the user settings, the salary range choices with the
 * selected index, and the start-view choices. The constructor copies the app-wide user objects.
 * Retrieve reloads both from the database into the app-wide fields and this model, then raises
 * change notices, because AppUser and AppSettings are auto-properties whose setters do not notify.
 */
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;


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
            // The stored benchmark setting is converted to an int and used as the selected
            // position in SalariesBenchmark.
            BenchmarkIndex = Convert.ToInt32(App.UserSetting.SalaryBenchmark);
            // Listed in the same order as the All, LastYear, Opened and Refused cases that the
            // resumes page switches on.
            StartViews = [AppResource.SettingsStartViewAll, AppResource.SettingsStartViewLastYear, AppResource.SettingsStartViewOpened, AppResource.SettingsStartViewRejected];
        }

        /// <summary>
        /// Reads the user's data and settings again, each time the settings page appears
        /// </summary>
        public void Retrieve()
        {
            // The chained assignment updates the app-wide user so other pages that read App.User
            // see the reloaded data.
            AppUser = App.User = DBSelect<object>.SelectUser();
            AppSettings = App.UserSetting = DBSelect<object>.SelectUserSettings();
            // Needed because the auto-property setters above raise no change notice.
            OnPropertyChanged(nameof(AppUser));
            OnPropertyChanged(nameof(AppSettings));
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
