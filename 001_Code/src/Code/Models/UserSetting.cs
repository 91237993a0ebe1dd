/*
 * Holds the user's app settings as bindable values, and each setter stores the value and calls
 * OnPropertyChanged. Every setting except InterstitialOn is a string, including those whose names
 * end in On, so readers compare text rather than booleans. None of the setters validates or saves
 * anything, so a changed value lives only in this object until other code stores it.
 */
namespace ResumeManagerApp.Code.Models;

public class UserSetting : Code.ViewModels.BaseViewModel
{
    private string checkJobOfferTerm;
    private string resumeTerm;
    private string calculateRouteOn;
    private string checkJobOfferOn;
    private string resumeTermOn;
    private string salaryBenchmark;
    private string startView;
    private bool interstitialOn;

    public string CheckJobOfferTerm
    {
        get
        {
            return checkJobOfferTerm;
        }

        set
        {
            checkJobOfferTerm = value;
            OnPropertyChanged(nameof(CheckJobOfferTerm));
        }
    }

    public string ResumeTerm
    {
        get
        {
            return resumeTerm;
        }

        set
        {
            resumeTerm = value;
            OnPropertyChanged(nameof(ResumeTerm));
        }
    }

    public string CalculateRouteOn
    {
        get
        {
            return calculateRouteOn;
        }

        set
        {
            calculateRouteOn = value;
            OnPropertyChanged(nameof(CalculateRouteOn));
        }
    }

    public string CheckJobOfferOn
    {
        get
        {
            return checkJobOfferOn;
        }

        set
        {
            checkJobOfferOn = value;
            OnPropertyChanged(nameof(CheckJobOfferOn));
        }
    }

    public string ResumeTermOn
    {
        get
        {
            return resumeTermOn;
        }

        set
        {
            resumeTermOn = value;
            OnPropertyChanged(nameof(ResumeTermOn));
        }
    }

    public string SalaryBenchmark
    {
        get
        {
            return salaryBenchmark;
        }

        set
        {
            salaryBenchmark = value;
            OnPropertyChanged(nameof(SalaryBenchmark));
        }
    }

    /// <summary>
    /// Kept as free text; nothing here limits it to a known set of views.
    /// </summary>
    public string StartView
    {
        get
        {
            return startView;
        }

        set
        {
            startView = value;
            OnPropertyChanged(nameof(StartView));
        }
    }

    /// <summary>
    /// Whether interstitial ads may show (kept in Preferences, not in the database)
    /// </summary>
    public bool InterstitialOn
    {
        get
        {
            return interstitialOn;
        }

        set
        {
            interstitialOn = value;
            OnPropertyChanged(nameof(InterstitialOn));
        }
    }
}
