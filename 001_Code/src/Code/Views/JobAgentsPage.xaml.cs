/*
 * Shows the stored job agents in a list and reloads them from JobAgentRepository each time the
 * page appears and after a delete. The toolbar add button opens AddJobAgentPage. Tapping a URL
 * opens the selected agent's link in the system browser. Delete asks for confirmation through a
 * two-button Alert before removing the selected agent.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using Fenlemex.Api.Code;

namespace ResumeManagerApp.Code.Views;

public partial class JobAgentsPage : ContentPage
{
    private List<JobAgent> jobAgents;

    public JobAgentsPage()
	{
        InitializeComponent();
    }

    public List<JobAgent> JobAgents
    {
        get { return this.jobAgents; }
        // Raises change notification so bindings on this page, which is its own BindingContext,
        // refresh when the list is replaced.
        set { this.jobAgents = value; OnPropertyChanged("JobAgents"); }
    }

    protected override void OnAppearing()
    {
        try
        {
            base.OnAppearing();
            // Runs on every appearance, so agents saved on AddJobAgentPage show up after
            // navigating back.
            JobAgents = JobAgentRepository.GetJobAgents();

            ListViewJobAgents.ItemsSource = JobAgents;
            BindingContext = this;
        }
        catch (Exception)
        {

        }
    }

    private void ToolBarItemAdd_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new AddJobAgentPage());
    }

    private async void TapJeUrl_Tapped(object sender, TappedEventArgs e)
    {
        // Opens a URL only when a row is selected.
        var selectedJobAgent = ListViewJobAgents.SelectedItem as JobAgent;
        if (selectedJobAgent != null)
        {
            await Browser.Default.OpenAsync(selectedJobAgent.Url, BrowserLaunchMode.SystemPreferred);
        }
    }

    void BtnDelete_Clicked(System.Object sender, System.EventArgs e)
    {
        if (ListViewJobAgents.SelectedItem != null)
        {
            Alert alert = new Alert();
            // The first command only closes the popup; the second deletes the selected agent,
            // reloads the list and closes the popup.
            alert.WithTwoButtons(
                new Command(() =>
                {
                    alert.Popup.IsOpen = false;
                }),
                new Command(() =>
                {
                    var selectedJobAgent = ListViewJobAgents.SelectedItem as JobAgent;
                    if (selectedJobAgent != null)
                    {
                        new JobAgentRepository().DeleteJobAgent(selectedJobAgent.Id);
                        JobAgents = JobAgentRepository.GetJobAgents();
                        ListViewJobAgents.ItemsSource = JobAgents;
                        BindingContext = this;
                    }
                    // Clears the selection, so the next delete needs a fresh choice.
                    ListViewJobAgents.SelectedItem = null;
                    alert.Popup.IsOpen = false;
                })
                , AppResource.JobExchangesPageAlertTitle, AppResource.JobExchangesPageAlertMessage,
                 AppResource.JobExchangesPageAlertNo, AppResource.JobExchangesPageAlertYes);
        }
    }
}
