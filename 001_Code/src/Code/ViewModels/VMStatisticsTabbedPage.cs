/*
 * Computes chart data for the statistics tabs: resume counts per city and per month for the
 * selected Year, leaving out resumes in state poslan. Both methods reload all resumes, set
 * ResumesCount to that year's total, and return null if a resume date cannot be parsed. Header is
 * built from Year once, in the constructor.
 */
using System.Globalization;

using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;


namespace ResumeManagerApp.Code.ViewModels
{
    public class VMStatisticsTabbedPage : BaseViewModel
    {
        List<ResumesAmount> data;
        private int year;
        public string PerMonthAdUnitId { get; set; } = "YOUR_ADMOB_AD_UNIT_ID";

        public VMStatisticsTabbedPage()
        {
            Year = DateTime.Now.Year;
            // Header is not rebuilt when Year changes later, so it keeps the year given at
            // construction.
            Header = AppResource.StatisticsTabbedPageHeader + " " + Year;
        }

        public VMStatisticsTabbedPage(int year)
        {
            Year = year;
            Header = AppResource.StatisticsTabbedPageHeader + " " + Year;
        }

        public List<ResumesAmount> Data
        {
            get => data;
            set
            {
                data = value;
                OnPropertyChanged(nameof(Data));
            }
        }
        public string Header { get; set; }
        public int Year
        {
            get => year;
            set
            {
                year = value;
                OnPropertyChanged(nameof(Year));
            }
        }
        public int ResumesCount { get; set; }
        /// <summary>
        /// Only the exact value "asc" sorts cities ascending; any other value sorts them
        /// descending.
        /// </summary>
        public List<ResumesAmount> GetResumesPerCity(string sortOrder = "asc")
        {
            List<ResumesAmount> resumesPerCity = [];
            List<ResumeDetails> resumes = [];
            IEnumerable<string> citiesDistinct = null;

            try
            {
                var jobResumes = DBSelect<object>.SelectResumes();

                if (sortOrder.Equals("asc"))
                    citiesDistinct = jobResumes.OrderBy(r => r.City).Select(r => r.City).Distinct();
                else
                    citiesDistinct = jobResumes.OrderByDescending(r => r.City).Select(r => r.City).Distinct();

                // Each date is formatted as a short date in the current culture and parsed back,
                // so only the calendar year is compared.
                ResumesCount = jobResumes.Where(r => Convert.ToDateTime(string.Format(CultureInfo.CurrentCulture, "{0:d}", r.DateResume)).Year == Year && r.StateId != (int)DBEnums.EnumResumeState.poslan).ToList().Count();

                int amount = 0;
                // The city list comes from all resumes, so a city with none in Year still appears
                // with Amount 0.
                foreach (var city in citiesDistinct)
                {
                    resumes = jobResumes.Where(r => (r.City.Equals(city) && (Convert.ToDateTime(string.Format(CultureInfo.CurrentCulture, "{0:d}", r.DateResume)).Year == Year) && (r.StateId != (int)DBEnums.EnumResumeState.poslan))).ToList();
                    amount = resumes == null ? 0 : resumes.Count;
                    resumesPerCity.Add(new ResumesAmount {Amount = amount, ResumeChartKind = city });
                }
            }
            catch (FormatException)
            {
                return null;
            }

            return resumesPerCity;
        }
        
        public List<ResumesAmount> GetResumesPerMonth()
        {
            List<ResumesAmount> resumes = [];
            List<ResumeDetails> dbResumes = [];
            
            try
            {
                DateTime start;
                DateTime end;

                var jobResumes = DBSelect<object>.SelectResumes();
                List<string> months = Functions.GetMonths();
                int amount = DateTime.Now.Month;
                int selectedYear = Year;

                ResumesCount = jobResumes.Where(r => Convert.ToDateTime(string.Format(CultureInfo.CurrentCulture, "{0:d}", r.DateResume)).Year == Year && r.StateId != (int)DBEnums.EnumResumeState.poslan).Count();


                // Each month gets a half-open range [start, end). For i = 0 that is the 1st of
                // month 1 up to the 1st of month 2. The last pass (i = 11) runs from the 1st of
                // December up to the 1st of January of the next year, because month 13 would
                // throw.
                for (var i = 0; i <= months.Count - 1; i++)
                {
                    if (i < 11) {
                        start = new DateTime(selectedYear, i + 1, 1);
                        end = new DateTime(selectedYear, i + 2, 1);
                    }
                    else {
                        start = new DateTime(selectedYear, 12, 1);
                        end = new DateTime(selectedYear + 1, 1, 1);
                    }
                    dbResumes = jobResumes.Where(r => Convert.ToDateTime(string.Format(CultureInfo.CurrentCulture, "{0:d}", r.DateResume)) >= start
                                                   && Convert.ToDateTime(string.Format(CultureInfo.CurrentCulture, "{0:d}", r.DateResume)) < end
                                                   && r.StateId != (int)DBEnums.EnumResumeState.poslan).ToList();
                    amount = dbResumes == null ? 0 : dbResumes.Count;
                    // The month label comes from Functions.GetMonths at the same index, and each
                    // month is added even when its count is 0.
                    resumes.Add(new ResumesAmount { Amount = amount, ResumeChartKind = months[i] });
                }
            }
            catch (FormatException)
            {
                return null;
            }

            return resumes;
        }
        
    }
}
