/*
 * Backs a resume detail page: the constructor loads one resume by id from the database and derives
 * a short host-based label for its URL. State name and state options are queried again on every
 * read, so they reflect the current database and culture. Two commands open the browser, one for
 * the resume URL and one for a web search on a firm name.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Views;
using System.Windows.Input;

namespace ResumeManagerApp.Code.ViewModels;

public class VMResumeDetailsPage:BaseViewModel
{
    public ResumeDetails ResumeCheckScreen { get; set; } = new ResumeDetails();
    private ResumeDetails resume;

    public VMResumeDetailsPage(int id) { 
        
        Resume = DBSelect<int>.SelectResume(id);

        if (!String.IsNullOrEmpty(Resume.Url))
        {
            try
            {
                UrlPlaceholder = new Uri(Resume.Url)?.Host + "/...";
            }
            catch (Exception)
            {
                UrlPlaceholder = "----";
            }
        }
    }
    public ResumeDetails Resume
    {
        get { return resume; }
        set
        {
            resume = value;
            OnPropertyChanged(nameof(Resume));
        }
    }
    public string UrlPlaceholder { get; set; }
    public bool IsCalcRouteVisible
    {
        get { return Convert.ToBoolean(App.UserSetting.CalculateRouteOn); }
    }

    private bool isSendVisible;
    public bool IsSendVisible
    {
        get { return isSendVisible; }
        set
        {
            isSendVisible = value;
            OnPropertyChanged(nameof(IsSendVisible));
        }
    }

    public string ResumeState {
        // Queried on each read with the current UI culture, so a culture change shows up on the
        // next binding refresh.
        get { return DBSelect<object>.SelectResumeStateName(Resume.StateId, System.Globalization.CultureInfo.CurrentCulture); }
    }
    public List<ResumeManagerApp.Code.Models.ResumeState> StatesOptions
    {
        get { return DBSelect<object>.SelectResumeStatesOptions(Resume.ID); }
    }

    public ICommand ClickCommand
    {
        get
        {
            // A new command instance is built on every get.
            return new Command<string>(async (url) =>
            {
                try
                {
                    await Task.Factory.StartNew(() =>
                    {
                        // "----" marks a URL the constructor could not parse, so the browser is
                        // only opened for URLs that parsed.
                        if (!string.IsNullOrEmpty(url) && !UrlPlaceholder.Equals("----"))
                        {
                            Microsoft.Maui.ApplicationModel.Browser.OpenAsync(url);
                        }
                    });
                }
                catch (Exception)
                {
                }
            });
        }
    }

    public static ICommand ClickCommandFirm
    {
        get
        {
            return new Command<string>(async (firm) =>
            {
                try
                {
                    await Task.Factory.StartNew(() =>
                    {
                        if (!string.IsNullOrEmpty(firm))
                        {
                            // Escaping keeps spaces and symbols in the name inside the query, e.g.
                            // "A & B" becomes "A%20%26%20B".
                            Microsoft.Maui.ApplicationModel.Browser.OpenAsync("https://www.google.com/search?q=" + Uri.EscapeDataString(firm));
                        }
                    });
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
