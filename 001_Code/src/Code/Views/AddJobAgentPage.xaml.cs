/*
 * Runs a two-step form that creates a job agent, with Next and Go Back switching between two
 * frames. The agent gets its id when the page is built. OK completes the entered URL, takes its
 * host as the exchange name and loads it in the web view. Each later navigation overwrites the
 * agent's URL with the page reached. Saving stores the agent and moves to the job agents page.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;

namespace ResumeManagerApp.Code.Views;

public partial class AddJobAgentPage
{
    private bool isValid;

    public AddJobAgentPage()
    {
        InitializeComponent();
        TxtUrl.ItemsSource = JobExchangeRepository.FilterJobExchangesCollection();
        BindingContext = this;

        Shell.SetBackButtonBehavior(this, new BackButtonBehavior
        {
            Command = new Command(() =>
            {
                OnBackButtonPressed();
            }),
        });
    }

    /// <summary>
    /// Raises a change notification so bindings against this page, its own binding context,
    /// refresh.
    /// </summary>
    public bool IsValid
    {
        get => isValid;
        set
        {
            isValid = value;
            OnPropertyChanged();
        }
    }

    /// <summary>
    /// The id is computed once, when the page is created.
    /// </summary>
    public JobAgent JobAgent { get; set; } = new JobAgent
    {
        Id = GetNextId()
    };

    public Uri Uri { get; set; }


    protected override bool OnBackButtonPressed()
    {
        Navigation.RemovePage(this);
        return base.OnBackButtonPressed();
    }

    /// <summary>
    /// One above the highest stored id, so ids 1, 4, 2 give 5 and gaps are not reused; with no
    /// agents the result is 1.
    /// </summary>
    private static int GetNextId()
    {
        var jobAgents = JobAgentRepository.GetJobAgents();

        int newId;

        if (jobAgents.Count == 0)
        {
            newId = 1;
        }
        else
        {
            newId = jobAgents.Max(x => x.Id) + 1;
        }

        return newId;
    }

    private void BtnGoBack_Clicked(object sender, EventArgs e)
    {
        Frame1.IsVisible = true;
        Frame2.IsVisible = false;
    }

    private void BtnNext_Clicked(object sender, EventArgs e)
    {
        Frame1.IsVisible = false;
        Frame2.IsVisible = true;
    }

    private void BtnOK_Clicked(object sender, EventArgs e)
    {


        if (!string.IsNullOrEmpty(JobAgent.Url))
        {
            if (!JobAgent.Url.Contains("http"))
            {
                JobAgent.Url = $"https://{JobAgent.Url}";
            }

            // If parsing fails, uri stays null and the exchange name is not set, but the browser
            // still loads the URL.
            Uri.TryCreate(JobAgent.Url, new UriCreationOptions { DangerousDisablePathAndQueryCanonicalization = true },
                out Uri uri);

            if (uri != null)
            {
                JobAgent.JobsExchange.Name = uri.Host;
            }

            WebViewBrowser.Source = JobAgent.Url;
            BtnNext.IsEnabled = true;
        }
    }

    private void WebViewBrowser_Navigated(object sender, WebNavigatedEventArgs e)
    {
        // Runs on every navigation, so the saved URL is the last page the browser reached.
        Uri = new Uri(e.Url);
        if (Uri != null)
        {
            LblUrlForm.Text = Uri.AbsoluteUri;
            JobAgent.Url = Uri.AbsoluteUri;
        }
    }

    private void BtnSave_Clicked(object sender, EventArgs e)
    {
        var jobAgentRepository = new JobAgentRepository();
        jobAgentRepository.AddJobAgent(JobAgent);

        Navigation.RemovePage(this);
        Shell.Current.GoToAsync($"//JobAgentsPage");
    }

    private void EntryDescription_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (!string.IsNullOrEmpty(JobAgent.Description))
        {
            // Null or empty text gives false; "ab" gives false and "abc" gives true.
            IsValid = JobAgent.Description.Length >= 3;
        }
        else
        {
            IsValid = false;
        }
    }
}
