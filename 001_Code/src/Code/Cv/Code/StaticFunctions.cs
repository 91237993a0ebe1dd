using System.Globalization;

namespace ResumeManagerApp.Code.Cv.Code;

/// <summary>
/// Helpers of the CV editor.
/// </summary>
public static class StaticFunctions
{
    /// <summary>
    /// The title of a CV in the language of the phone, as the CV file is named.
    /// </summary>
    /// <returns>"Lebenslauf", "Curriculum Vitae", "CV" or "Resume".</returns>
    public static string LocalizeCVTitle() => CultureInfo.CurrentCulture.TwoLetterISOLanguageName switch
    {
        "de" => "Lebenslauf",
        "it" or "fr" => "Curriculum Vitae",
        "es" => "Curriculum",
        "en" => CultureInfo.CurrentUICulture.Name is "en-GB" or "en-IE" or "en-NZ" ? "CV" : "Resume",
        _ => "Resume"
    };

    /// <summary>
    /// Checks the period of a CV entry.
    /// </summary>
    /// <param name="first">The start (month/year).</param>
    /// <param name="second">The end (month/year), may be empty.</param>
    /// <returns>-1 when a date cannot be read or the end lies before the start, 1 when the start lies in the future,
    /// 2 when the end lies in the future, else 0.</returns>
    public static int ValidateDates(string first, string second)
    {
        if (!DateTime.TryParse(first, out DateTime start))
        {
            return -1;
        }

        if (string.IsNullOrEmpty(second))
        {
            return start > DateTime.Now ? 1 : 0;
        }

        if (!DateTime.TryParse(second, out DateTime end) || end < start)
        {
            return -1;
        }

        return start > DateTime.Now ? 1 : end > DateTime.Now ? 2 : 0;
    }
}
