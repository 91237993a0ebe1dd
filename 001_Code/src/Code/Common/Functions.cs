/*
 * Static helpers used across the app: they build localized picker lists (salary ranges,
 * salutations, month names), validate resume and address fields, derive a default country name
 * from the current culture and locate the documents folder. The methods share no state and need no
 * call order; RepairNumber is the only one that calls another, IsNumeric, once per character.
 */
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ResumeManagerApp.Code.Common
{
	public class Functions
	{
        /// <summary>
        /// Builds a placeholder followed by nine salary bands of 10,000 steps, each showing the
        /// current culture's currency symbol.
        /// </summary>
        public static List<string> GetResumeRanges()
        {
            var currencySymbol = NumberFormatInfo.CurrentInfo.CurrencySymbol;
            List<string> range = [
                AppResource.ChangeResumeSelect
            ];
            for (int i = 2; i < 11; i++)
            {
                int valueLow = i * 10000;
                int valueHigh = (i + 1) * 10000;
                // The "0,0" format inserts the culture's group separator; for i = 2 under en-US
                // the band reads "20,000 $ - 30,000 $", and the last band (i = 10) is 100,000 to
                // 110,000.
                string value = $"{valueLow:0,0} {currencySymbol} - {valueHigh:0,0} {currencySymbol}";
                range.Add(value);
            }

            return range;
        }

        /// <summary>
        /// Returns true only when every listed user field and every listed resume field is
        /// non-empty; a null user or rd reaches the caller as an exception.
        /// </summary>
        public static bool ValidateResumeBeforeSend(User user, ResumeDetails rd)
        {
            try
            {
                bool valid = !string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName) &&
                    !string.IsNullOrEmpty(user.Street) && !string.IsNullOrEmpty(user.HouseNumber) &&
                    !string.IsNullOrEmpty(user.City);

                if (valid)
                {
                    // The resume fields are checked only after all of the user's address fields
                    // have passed.
                    valid = !string.IsNullOrEmpty(rd.Site) && !string.IsNullOrEmpty(rd.Street) &&
                        !string.IsNullOrEmpty(rd.HouseNumber) && !string.IsNullOrEmpty(rd.PostalCode) &&
                        !string.IsNullOrEmpty(rd.City);
                }

                if (!valid)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }

        public static bool ValidateHouseNumber(string houseNumber)
        {
            // The pattern is not anchored, so it matches anywhere in the string: "12a" and "Main
            // 5" pass, while "1234" and "12ab" fail because the word boundary cannot be met.
            Regex regex = new(@"\b\d{1,3}[A-Za-z]?\b");

            return regex.IsMatch(houseNumber);
        }

        public static bool ValidateEMail(string mail)
        {
            if (!string.IsNullOrEmpty(mail))
            {
                var regex = new Regex(@"\S+@\S+\.\S+");
                return regex.Match(mail).Success;
            }
            else
                return false;
        }

        public static bool IsNumeric(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                // Anchored at both ends, so the whole string must be digits; .NET's \d also
                // accepts decimal digits from other scripts.
                var regex = new Regex(@"^\d+$");
                return regex.Match(value).Success;
            }
            else
                return false;
        }

        /// <summary>
        /// Keeps only the digit characters, for example "+49 (0) 123" becomes "490123"; null or
        /// empty input is returned unchanged.
        /// </summary>
        public static string RepairNumber(string number)
        {
            if (!string.IsNullOrEmpty(number))
            {
                string digits = string.Empty;

                foreach (char c in number)
                {
                    if (IsNumeric(c.ToString()))
                    {
                        digits += c;
                    }
                }

                return digits;
            }
            else
                return number;
        }

        public static List<string> GetSalutations()
        {
            // The placeholder sits at index 0, so picker index 0 means nothing chosen.
            List<string> salutations = [
                AppResource.ChangeResumeSelect,
                AppResource.SalutationFemale,
                AppResource.SalutationMale
            ];

            return salutations;
        }

        public static List<string> GetMonths()
        {
            // The culture is rebuilt from the two-letter language alone, so names follow that
            // language's default specific culture, not the user's region.
            var dtFormat = CultureInfo.CreateSpecificCulture(CultureInfo.CurrentCulture.TwoLetterISOLanguageName).DateTimeFormat;
            List<string> months = [];
            foreach (var month in dtFormat.MonthNames)
            {
                // MonthNames has 13 slots, and the last one is empty for 12-month calendars;
                // skipping empties leaves 12 names.
                if (!string.IsNullOrEmpty(month))
                {
                    months.Add(month);
                }
            }
            return months;
        }

        public static string InitCountry()
        {
            string country;
            // Matches the full culture name exactly; any culture not listed, including neutral or
            // invariant ones, yields an empty string.
            switch (CultureInfo.CurrentCulture.Name)
            {
                // German
                case "de-DE":
                    country = "Deutschland";
                    break;

                case "de-AT":
                    country = "Österreich";
                    break;

                case "de-CH":
                    country = "Schweiz";
                    break;

                // Italian
                case "it-CH":
                    country = "Svizzera";
                    break;

                case "it-IT":
                    country = "Italia";
                    break;

                // French
                case "fr-FR":
                    country = "France";
                    break;

                case "fr-BE":
                    country = "Belgique";
                    break;

                case "fr-CA":
                    country = "Canada";
                    break;

                case "fr-CH":
                    country = "Suisse";
                    break;

                case "fr-LU":
                    country = "Luxembourg";
                    break;

                case "fr-MC":
                    country = "Monaco";
                    break;

                //Spanish
                case "es-ES":
                    country = "España";
                    break;

                case "es-MX":
                    country = "Mexico";
                    break;

                case "es-CO":
                    country = "Colombia";
                    break;

                case "es-AR":
                    country = "Argentina";
                    break;

                case "es-PE":
                    country = "Peru";
                    break;

                case "es-VE":
                    country = "Venezuela";
                    break;

                case "es-EC":
                    country = "Ecuador";
                    break;

                case "es-GT":
                    country = "Guatemala";
                    break;

                // English
                case "en-GB":
                    country = "UK";
                    break;

                case "en-US":
                    country = "USA";
                    break;

                case "en-CA":
                    country = "Canada";
                    break;

                case "en-AU":
                    country = "Australia";
                    break;

                case "en-NZ":
                    country = "New Zealand";
                    break;

                case "en-IE":
                    country = "Ireland";
                    break;

                case "en-ZA":
                    country = "South Africa";
                    break;

                default:
                    country = string.Empty;
                    break;
            }

            return country;
        }

        public static string GetDocsDirectory()
        {
            string documentPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            if (!Directory.Exists(documentPath + "/Docs"))
            {
                Directory.CreateDirectory(documentPath + "/Docs");
            }
            // The Docs subfolder is created when missing, and the returned path ends with a slash
            // so callers can append a file name directly.
            return documentPath + "/Docs/";
        }

    }
}
