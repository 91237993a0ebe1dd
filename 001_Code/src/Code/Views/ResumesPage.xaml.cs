/*
 * Lists applications and sends taps on rows and buttons to the details page, the editor and the
 * new-application wizard. The parameterless constructor marks the page as the start view. A start
 * view reloads its list each time it appears, then shows at most one popup, checked in this order:
 * the first-start welcome, the weekly statistics, then the rating request. A page built from a
 * given view model, such as a search result, keeps that model and skips this sequence. The sort
 * buttons flip the direction stored in the view model's sort states.
 */
using Mopups.Services;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;
using ResumeManagerApp.Code.Views.PopUps;

namespace ResumeManagerApp.Code.Views;

/// <summary>
/// The list of applications: opens their details, their editor and the wizard for a new one.
/// </summary>
public partial class ResumesPage : ContentPage
{
    /// <summary>
    /// Set in the parameterless constructor's body, which runs after the chained constructor, so it
    /// is true only for the start view.
    /// </summary>
    private readonly bool isStartView;
    private VMResumesPage viewModel;

    /// <summary>
    /// Shows the applications that the start view of the user settings selects.
    /// </summary>
    public ResumesPage() : this(new VMResumesPage())
    {
        isStartView = true;
    }

    /// <summary>
    /// Shows the applications of the given view model, e.g. a search result.
    /// </summary>
    /// <param name="viewModel">The view model holding the applications.</param>
    public ResumesPage(VMResumesPage viewModel)
    {
        InitializeComponent();
        ViewModel = viewModel;
        // Binding to the page itself means that replacing ViewModel, which raises PropertyChanged,
        // refreshes every binding that goes through it.
        BindingContext = this;
    }

    /// <summary>
    /// Gets or sets the view model holding the listed applications.
    /// </summary>
    public VMResumesPage ViewModel
    {
        get => viewModel;
        set
        {
            viewModel = value;
            OnPropertyChanged(nameof(ViewModel));
        }
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();

        if (!isStartView)
        {
            return;
        }

        // Reloads so that applications added or changed on pushed pages show when the user comes
        // back.
        ViewModel = new VMResumesPage();

        // This static flag limits the first-start check to one appearance per app run.
        if (!App.firstAppStartViewDisplayed)
        {
            App.firstAppStartViewDisplayed = true;
            AppSetting firstStart = DBSelect<object>.SelectAppSetting("IsAppFirstStart");
            if (firstStart != null && Convert.ToBoolean(firstStart.Value))
            {
                // The setting is cleared before the popup opens, so the welcome appears only once.
                // The return skips the other popups this time.
                DBUpdate<object>.UpdateAppSettings(new AppSetting { Name = "IsAppFirstStart", Value = false });
                await MopupService.Instance.PushAsync(new DisplayFirstAppStartPopUpPage());
                return;
            }
        }

        string message = VMResumesPage.CreateMessage();
        if (!string.IsNullOrEmpty(message))
        {
            await MopupService.Instance.PushAsync(new DisplayWeeklyStatisticsPopUpPage(message));
            return;
        }

        // With AppReviewDays at 30, the prompt needs two things: no earlier prompt, or one at
        // least 30 days old, and a listed application dated 30 or more days back. Dates that fail
        // to parse are skipped. A value of 0 turns the prompt off.
        AppSetting reviewDays = DBSelect<object>.SelectAppSetting("AppReviewDays");
        if (reviewDays != null && Convert.ToInt32(reviewDays.Value) is int days && days > 0
            && Preferences.Default.Get("AppReviewAsked", DateTime.MinValue).AddDays(days) <= DateTime.Now
            && ViewModel.Resumes.Any(r => DateTime.TryParse(r.DateResume, out DateTime date) && date.AddDays(days) <= DateTime.Now))
        {
            // The time is saved before the push, so appearances within the next days do not ask
            // again.
            Preferences.Default.Set("AppReviewAsked", DateTime.Now);
            await MopupService.Instance.PushAsync(new AppRatingPopUpPage());
        }
    }

    private async void TbAddResume_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new AddResumeWizardPage());
    }

    private async void ListViewResumes_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
        if (e.SelectedItem is ResumeDetails resume)
        {
            // Clearing the selection lets the same row be chosen again. The null selection this
            // raises fails the pattern check and is ignored.
            ListViewResumes.SelectedItem = null;
            await Navigation.PushAsync(new ResumeDetailsPage(resume.ID));
        }
    }

    private async void BtnEdit_Clicked(object sender, EventArgs e)
    {
        // Buttons in a row get that row's ResumeDetails as their BindingContext.
        if ((sender as BindableObject)?.BindingContext is ResumeDetails resume)
        {
            await Navigation.PushAsync(new ChangeResumePage(resume.ID));
        }
    }

    private void BtnCheck_Clicked(object sender, EventArgs e)
    {
        if ((sender as BindableObject)?.BindingContext is ResumeDetails resume)
        {
            VMCoverLetterPage.MailerOfUserLanguage().VacancyCheck(resume);
            DBInsert<object>.InsertResumeRemainderSent(resume.ID, resume.FirmId);
            ViewModel = new VMResumesPage();
        }
    }

    private void BtnSortDate_Clicked(object sender, EventArgs e)
    {
        // Any state other than Desc sorts descending and stores Desc. Desc sorts ascending and
        // stores Esc.
        bool isDesc = ViewModel.SortStatesProp.SortOrderDate != SortOrder.Desc;
        ViewModel.SortResumesByDateDesc(isDesc);
        ViewModel.SortStatesProp.SortOrderDate = isDesc ? SortOrder.Desc : SortOrder.Esc;
    }

    private void BtnSortCompany_Clicked(object sender, EventArgs e)
    {
        bool isDesc = ViewModel.SortStatesProp.SortOrderCompany != SortOrder.Desc;
        ViewModel.SortResumesByCompanyDesc(isDesc);
        ViewModel.SortStatesProp.SortOrderCompany = isDesc ? SortOrder.Desc : SortOrder.Esc;
    }

    private void BtnSortStatus_Clicked(object sender, EventArgs e)
    {
        bool isDesc = ViewModel.SortStatesProp.SortOrderStatus != SortOrder.Desc;
        ViewModel.SortResumesByStatusDesc(isDesc);
        ViewModel.SortStatesProp.SortOrderStatus = isDesc ? SortOrder.Desc : SortOrder.Esc;
    }
}
