/*
 * Prepares the search page's pickers: the years that have resumes, the month names with a leading
 * prompt, and a short list of final resume states. Setting Years also rebuilds Months from the
 * Year value, and in the current year it keeps only months up to the current one.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.Resx;
using System.Globalization;

namespace ResumeManagerApp.Code.ViewModels
{
    public class VMResumesSearchPage : BaseViewModel 
   {
      private List<string> months = [];
      private List<string> years = [];
      public int Month { get; set; } = DateTime.Now.Month;
      public int Year { get; set; } = DateTime.Now.Year;
      public VMResumesSearchPage() {
         Years = DBSelect<object>.SelectResumesYears();
         States = GetApplicationEndStates();
      }              
        public List<string> Months {
         get => months;
         set
         {
                months = value;
                OnPropertyChanged(nameof(Months));
            }
      }
      public List<string> Years
      {
         get => years;
         set
         {
            years = value;
            // Year is compared when Years is assigned. The constructor assigns Years while Year is
            // still the current year, so at that point the else branch runs.
            if (Year != DateTime.Now.Year)
            {
               Months = Functions.GetMonths();              
               Months.Insert(0, AppResource.ResumesSearchPicker1Item);
               // The list was changed by Insert, which raises no notice, so it is copied into a
               // new list and assigned again to refresh the binding.
               Months = [.. Months];
            }
            else
            {
               Months = Functions.GetMonths();
               Months.Insert(0, AppResource.ResumesSearchPicker1Item);
               // Take(Month + 1) keeps the prompt plus the first Month entries; in month 3 that
               // gives four items.
               Months = [.. Months.Take(Month + 1)];
            }
            OnPropertyChanged(nameof(Years));
         }
      }
      public List<string>? States { get; set; }
      private static List<string>? GetApplicationEndStates()
      {
            // A fixed dash entry comes first, then the names of izabran, nisam_primljen and
            // odustao in the current UI culture.
            List<string> list = [
               "-----",
               DBSelect<object>.SelectResumeStateName((int)DBEnums.EnumResumeState.izabran, CultureInfo.CurrentCulture),
               DBSelect<object>.SelectResumeStateName((int)DBEnums.EnumResumeState.nisam_primljen, CultureInfo.CurrentCulture),
               DBSelect<object>.SelectResumeStateName((int)DBEnums.EnumResumeState.odustao, CultureInfo.CurrentCulture)
            ];

            return list;
      }
   }
}
