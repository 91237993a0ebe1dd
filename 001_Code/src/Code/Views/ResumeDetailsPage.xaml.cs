/*
 * Shows the details of one resume, chosen by id, and lets the user act on it. The constructor
 * builds the view model from that id, then fills the state history and attachment panels and sets
 * the Send button's visibility from the resume's state. The page is its own binding context, so
 * the XAML binds through ViewModel and IsValidForSending. Clicking Send checks the resume, gathers
 * the chosen attachment files and opens the cover letter page; other handlers calculate a route or
 * open a browser.
 */
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Graphics;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Controls;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Helper;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.ViewModels;
using Fenlemex.Api.Code;
using System.Globalization;

namespace ResumeManagerApp.Code.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ResumeDetailsPage: ContentPage
{
    #region <<< LOAD >>>
    public ResumeDetailsPage(int id)
    {
        try
        {
            InitializeComponent();

            // InitializeComponent must run first because both loaders use named controls, and the
            // view model must exist before them because they read ViewModel.Resume.
            ViewModel = new VMResumeDetailsPage(id);
            LoadResumeState();
            LoadAttachmentsPanel();

            BindingContext = this;
        }
        catch (Exception)
        {

        }
    }
    #endregion

    #region <<< PROPERTIES >>>
    public VMResumeDetailsPage ViewModel { get; set; }
    /// <summary>
    /// Recomputed on every read from the current App.User and the resume, so it reflects edits made
    /// after the page loads.
    /// </summary>
    public bool IsValidForSending => Functions.ValidateResumeBeforeSend(App.User, ViewModel.Resume);

    private void LoadResumeState()
    {
        // Numbers only the states that get a label: with Draft, Pending and AwaitingInterview in
        // the list, the labels read 1 and 2, and the third state is skipped.
        int count = 1;
        // No history is listed for FollowedUp or Favorite resumes.
        if (ViewModel.StatesOptions.Count > 0 && ViewModel.Resume.StateId != (int)ResumeStateEnum.FollowedUp && ViewModel.Resume.StateId != (int)ResumeStateEnum.Favorite)
        {
            foreach (Code.Models.ResumeState item in ViewModel.StatesOptions)
            {
                if (item.StateId < (int)ResumeStateEnum.AwaitingInterview)
                {
                    Label label = new()
                    {
                        Text = $"\t{count++} - {DBSelect<object>.SelectResumeStateName(item.StateId, CultureInfo.CurrentCulture)} {item.Date:d}",
                        Style = new Style(typeof(Label)) { BaseResourceKey = "styleLabel" },
                        MaxLines = 2
                    };
                    PanelStateOptions.Children.Add(label);
                }
            }
        }

        switch (ViewModel.Resume.StateId)
        {
            // Other states keep whatever IsSendVisible the view model already holds.
            default:
                break;
            case (int)ResumeStateEnum.Draft:
            case (int)ResumeStateEnum.Pending:
                ViewModel.IsSendVisible = false;
                break;
            case (int)ResumeStateEnum.ToBeSent:
            case (int)ResumeStateEnum.Send:
                ViewModel.IsSendVisible = true;
                break;
            case (int)ResumeStateEnum.Favorite:
                BtnCalculateRoute.Margin = new Thickness(5, 15, 0, 0);
                ViewModel.IsSendVisible = false;
                break;
        }
    }

    private void LoadAttachmentsPanel()
    {
        // One attachment picker is added only when the resume is in the Send state and passes
        // validation; otherwise the panel is left as it is.
        if (ViewModel.Resume.StateId == (int)ResumeStateEnum.Send && IsValidForSending)
        {
            PanelAttachments.IsVisible = true;
            PanelAttachments.Children.Add(new AddAttachmentView());
            BtnSend.Margin = new Thickness(5, 15, 0, 0);
            BtnCalculateRoute.Margin = new Thickness(5, 15, 0, 0);
        }
    }

    #endregion

    #region <<< BUTTON >>>

    private async void BtnSend_Clicked(object sender, EventArgs e)
    {
        if (IsValidForSending is false)
        {
            // The alert's only button closes the popup, and the method returns without navigating.
            Alert popup = new();
            popup.WithOneButton(new Command(() => popup.Popup.IsOpen = false), AppResource.ResumeDetailsAlertCaption, AppResource.ResumeDetailsAlertMessage, "OK");
            return;
        }

        List<EmailAttachment> attachments = new();
        if (PanelAttachments.Children.Count > 0)
        {
            // Only AddAttachmentView children with a non-empty FilePath become attachments, so an
            // unused picker adds nothing.
            for (int idx = 0; idx < PanelAttachments.Children.Count; idx++)
                if (PanelAttachments.Children[idx] is AddAttachmentView item)
                    if (!string.IsNullOrEmpty(item.FilePath))
                        attachments.Add(new EmailAttachment(item.FilePath));
        }

        await Navigation.PushAsync(new CoverLetterPage(ViewModel.Resume, attachments));
    }

    private void BtnCalculateRoute_Clicked(object sender, EventArgs e)
    {
        Code.Models.Address from = App.User.GetAddress();
        Code.Models.Address to = ViewModel.Resume.GetAddress();
        new Route(from, to).CalculateRoute();
    }

    /// <summary>
    /// Escapes the firm name as a search query; the OpenAsync task started inside the background
    /// task is not awaited.
    /// </summary>
    private async void TapCompany_Tapped(object sender, TappedEventArgs e) => await Task.Factory.StartNew(() => { if (!string.IsNullOrEmpty(ViewModel.Resume.FirmName)) Browser.OpenAsync("https://www.google.com/search?q=" + Uri.EscapeDataString(ViewModel.Resume.FirmName)); });

    /// <summary>
    /// Opens the offer only when Url is set and the placeholder is not "----".
    /// </summary>
    private async void TapOfferUrl_Tapped(object sender, TappedEventArgs e) => await Task.Factory.StartNew(() => { if (!string.IsNullOrEmpty(ViewModel.Resume.Url) && !ViewModel.UrlPlaceholder.Equals("----")) Browser.OpenAsync(ViewModel.Resume.Url); });

    #endregion

}
