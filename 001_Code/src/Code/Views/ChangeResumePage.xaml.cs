/*
 * Drives a MAUI page for editing one resume. The constructor builds a view model for the given id,
 * fills the salutation and state pickers, restores the saved salutation, salary and start date,
 * and routes the Shell back button through OnBackButtonPressed. LoadDocuments rebuilds the
 * document list from files present on disk and appends an add-button entry. Unfocus handlers turn
 * field labels red when a required value is empty or invalid. Back handling pops the page only
 * when the title, firm name and e-mail are all set.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Controls;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;
using Fenlemex.Api.Code;
using _Path = System.IO.Path;
namespace ResumeManagerApp.Code.Views;
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ChangeResumePage : ContentPage
{
    /// <summary>
    /// Captured once at construction from the resume and used only to preselect the salutation
    /// picker.
    /// </summary>
    private readonly string salutation;

    public int ResumeId { get; set; }

    public VMChangeResumePage ViewModel { get; set; }

    public ChangeResumePage(int id)
    {
        InitializeComponent();
        ViewModel = new VMChangeResumePage(id);
        ResumeId = id;
        salutation = ViewModel.Resume.Salutation;
        PickerSalutation.ItemsSource = Functions.GetSalutations();
        PickerState.ItemsSource = ViewModel.States;
        PickerState.ItemDisplayBinding = new Binding("Name");
        // The cast expects GetSalutations to return a List<string>, and the saved value is
        // selected only when the list holds it.
        if (!string.IsNullOrEmpty(salutation) && ((List<string>)PickerSalutation.ItemsSource).Contains(salutation))
        {
            PickerSalutation.SelectedItem = salutation;
        }
        // Sends the Shell back button through the same required-field check as the system back
        // button.
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior
        {
            Command = new Command(() =>
            {
                OnBackButtonPressed();
            })
        });
        if (string.IsNullOrEmpty(ViewModel.Resume.Salary))
        {
            PickerSalary.SelectedIndex = 0;
        }
        if (!string.IsNullOrEmpty(ViewModel.Resume.DateStart))
        {
            // Convert.ToDateTime parses with the current culture, matching the ToShortDateString
            // format written in PickerStart_DateSelected.
            PickerStart.Date = Convert.ToDateTime(ViewModel.Resume.DateStart);
        }
        // Subscribing after the saved date is set means the restore itself does not fire the
        // handler.
        PickerStart.DateSelected += PickerStart_DateSelected;
        LoadDocuments();
        // The page is its own binding context, so XAML reaches data through the ViewModel
        // property.
        BindingContext = this;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (ViewModel != null)
        {
            // Clears the count text each time the page shows, including on return from the states
            // options page.
            ViewModel.ResumeStateOptionsCount = string.Empty;
        }
    }

    protected override bool OnBackButtonPressed()
    {
        // With any required field empty it returns false without calling PopAsync; otherwise it
        // pops the page itself.
        if (string.IsNullOrEmpty(ViewModel.Resume.ResumeTitle) || string.IsNullOrEmpty(ViewModel.Resume.FirmName) || string.IsNullOrEmpty(ViewModel.Resume.EMail))
        {
            return false;
        }
        Navigation.PopAsync();
        return base.OnBackButtonPressed();
    }

    public void LoadDocuments()
    {
        List<Document> list = ViewModel.LoadDocuments();
        StackDocuments.Children.Clear();
        if (list.Count > 0)
        {
            foreach (Document item in list)
            {
                // A document is shown only if its file exists under the docs directory, in a
                // folder named by the resume ID.
                if (File.Exists(_Path.Combine(Functions.GetDocsDirectory(), ViewModel.Resume.ID.ToString(), item.FileName)))
                {
                    StackDocuments.Children.Add(new AppDocumentView(item));
                }
            }
        }
        // This placeholder has an empty file name and shows only the add button. It is always
        // appended, so the stack holds at least one entry.
        StackDocuments.Children.Add(new AppDocumentView(new Document
        {
            ResumeId = ViewModel.Resume.ID,
            FileName = string.Empty,
            IsControlVisible = false,
            IsAddButtonVisible = true
        }));
        App.ChangeResumePage = this;
    }

    private void BtnStateOptions_Clicked(object sender, EventArgs e)
    {
        Navigation.PushAsync(new ResumeStatesOptionsPage(ViewModel.Resume.ID));
    }

    private void PickerSalary_Focused(object sender, FocusEventArgs e)
    {
        // A SalaryIndex of -1 triggers a one-button alert whose command closes the popup.
        if (ViewModel.SalaryIndex == -1)
        {
            Alert alert = new Alert();
            alert.WithOneButton(new Command(() =>
            {
                alert.Popup.IsOpen = false;
            }), null, Resx.AppResource.ChangeResumeAlertMessage, "OK");
        }
    }

    private void PickerStart_DateSelected(object sender, DateChangedEventArgs e)
    {
        // Stored as a culture-dependent short date string.
        ViewModel.Resume.DateStart = e.NewDate.ToShortDateString();
    }

    public void ExpDocsTapped(object sender, EventArgs e)
    {
        // Reloads the documents before expanding so the section reflects the current files.
        LoadDocuments();
        ViewModel.IsThirdExpExpanded = true;
    }

    private void TxtResumeTitle_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrEmpty((sender as Entry).Text))
        {
            // A filled value restores the theme color (#212121 in light theme, white in dark); an
            // empty one turns the label red.
            LblResumeTitle.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#212121"), Colors.White);
        }
        else
        {
            LblResumeTitle.TextColor = Color.Parse("Red");
        }
    }

    private void TxtFirmName_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrEmpty((sender as Entry).Text))
        {
            LblFirmName.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#212121"), Colors.White);
        }
        else
        {
            LblFirmName.TextColor = Color.Parse("Red");
        }
    }

    private void TxtEmail_Unfocused(object sender, FocusEventArgs e)
    {
        // Validates the bound ViewModel.Resume.EMail, not the entry's Text.
        if (Functions.ValidateEMail(ViewModel.Resume.EMail))
        {
            LblEmail.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#212121"), Colors.White);
        }
        else
        {
            LblEmail.TextColor = Color.Parse("Red");
        }
    }

    private void BtnAddComment_Clicked(object sender, EventArgs e)
    {
        VMFirmsListPage firmsListViewModel = new VMFirmsListPage();
        // Finds the firm summary for the resume's FirmId in a freshly built list, then loads its
        // comment from the database before pushing the details page.
        FirmsAmount firmsAmount = firmsListViewModel.FirmsList.Where(f => f.FirmId == ViewModel.Resume.FirmId).FirstOrDefault();
        List<FirmApplication> firmApplications = firmsAmount.FirmApplications;
        firmsAmount.FirmComment = DBSelect<int>.SelectFirmComment(firmsAmount.FirmId);
        Navigation.PushAsync(new FirmsListDetailsPage(firmApplications, firmsAmount.FirmName, firmsAmount.FirmComment));
    }
}
