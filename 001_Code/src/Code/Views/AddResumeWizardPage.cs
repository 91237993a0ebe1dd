/*
 * Runs a three-step wizard for entering a new resume: resume details, then firm and contact
 * details, then a review frame with a save button. FrameIndex records the visible step, and the
 * forward toolbar command passes it to MoveNext. MoveNext checks that step's fields, marks the
 * first failing label red and stays put, or else swaps the visible frame and advances the index.
 * The review step's edit and back buttons set the index and frame visibility back and restore the
 * forward arrow that MoveNext removed. Saving stores the resume, then either returns to the shell
 * or opens a cover letter page with the chosen attachments, and back navigation always asks before
 * discarding input.
 */
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.Controls;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Interfaces;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.ViewModels;
using Fenlemex.Api.Code;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Microsoft.Maui.ApplicationModel.Communication;

namespace ResumeManagerApp.Code.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AddResumeWizardPage : ContentPage
{
    #region EnableBackButtonOverride 
    /// <summary>
    /// Assigned in InitCommands to the same discard prompt that OnBackButtonPressed shows.
    /// </summary>
    public Action CustomBackButtonAction { get; set; }
    public bool EnableBackButtonOverride
    {
        get => (bool)GetValue(EnableBackButtonOverrideProperty);
        set => SetValue(EnableBackButtonOverrideProperty, value);
    }
    /// <summary>
    /// BindingContext is set to the page, not to this view model, so bindings reach resume fields
    /// through this property.
    /// </summary>
    public VMAddResumeWizardPage ViewModel { get; set; }
    public string SalaryTemp { get; set; }
    /// <summary>
    /// 1 shows FrameResumeInfos, 2 shows FrameFirmInfos and 3 shows FrameCheckResume; MoveNext only
    /// advances from 1 or 2.
    /// </summary>
    public int FrameIndex { get; set; } = 1;
    public ICommand ForwardsCommand { get; private set; }
    #endregion

    public AddResumeWizardPage()
    {
        InitializeComponent();
        ViewModel = new VMAddResumeWizardPage();
        InitCommands();

        ViewModel.Resume.Country = Functions.InitCountry();

        // When the user has a default title, it fills both the placeholder and ResumeTitle, so
        // step 1 passes without typing; otherwise the title stays empty and the generic
        // placeholder is shown.
        if (string.IsNullOrWhiteSpace(ViewModel.Resume.Url))
        {
            TxtJobURL.Placeholder = "https://www.";
            var subject = App.User.DefaultAppTitle;
            TxtResumeTitle.Placeholder = !string.IsNullOrEmpty(subject) ? subject : AppResource.AddResumeSubjectPlaceholder;
            ViewModel.Resume.ResumeTitle = !string.IsNullOrEmpty(subject) ? subject : string.Empty;
        }

        // Sends the Shell back arrow through OnBackButtonPressed, so it shows the same discard
        // prompt as the hardware back button.
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior { Command = new Command(() => OnBackButtonPressed()) });

        LoadAttachmentsPanel();

        BindingContext = this;

        TbForwards.Command = ForwardsCommand;

        PickerStartTerm.ItemsSource = VMAddResumeWizardPage.StartTerms;
        PickerStartTerm.SelectedIndex = 0;

        PickerSalutation.ItemsSource = Functions.GetSalutations();

        PickerBenchmark.SelectedIndex = ViewModel.BenchmarkIndex;
        PickerSalary.SelectedIndex = 0;

        // Dates are kept as current-culture short date strings; MoveNext reads DateStart back with
        // Convert.ToDateTime, which also uses the current culture, so both sides must agree.
        ViewModel.Resume.DateResume = DateTime.Now.ToShortDateString();
        // The start date can be picked from today up to one year ahead.
        PickerStart.MinimumDate = DateTime.Now;
        PickerStart.MaximumDate = DateTime.Now.AddYears(1);

        TxtINetPage.ItemsSource = JobExchangeRepository.FilterJobExchangesCollection();
    }

    protected override bool OnBackButtonPressed()
    {
        MoveBackAlertMessage();
        // Returning true cancels the default back navigation, so the page is left only through the
        // prompt's discard button.
        return true;
    }

    /// <summary>
    /// BtnSave_Clicked casts every child of PanelAttachments to AddAttachmentView, so only that
    /// view type may be added here.
    /// </summary>
    private void LoadAttachmentsPanel()
    {
        PanelAttachments.IsVisible = true;
        PanelAttachments.Children.Add(new AddAttachmentView());
    }
    /// <summary>
    /// Rebuilds the arrow that MoveNext cleared on reaching step 3; the Count check keeps repeated
    /// edit or back clicks from adding duplicates.
    /// </summary>
    private void AddForwardArrow()
    {
        var tbForwards = new ToolbarItem
        {
            Command = ForwardsCommand
        };
        tbForwards.IconImageSource = "baseline_arrow_forward_black_24dp.png";

        if (ToolbarItems.Count == 0)
        {
            ToolbarItems.Add(tbForwards);
        }
    }
    /// <summary>
    /// On a failed check, only a label turns red and FrameIndex stays the same, so the next forward
    /// press checks the same step again. Any frame value other than 1 or 2 does nothing.
    /// </summary>
    private void MoveNext(int frame)
    {
        switch (frame)
        {
            case 1:
                if (string.IsNullOrEmpty(ViewModel.Resume.ResumeTitle))
                {
                    LblResumeTitle.TextColor = Colors.Red;
                }
                else
                {
                    FrameResumeInfos.IsVisible = false;
                    FrameFirmInfos.IsVisible = true;
                    // The site is read from the entry's text at the moment step 1 is left, not
                    // while the user types.
                    ViewModel.Resume.Site = TxtINetPage.Text;
                    FrameIndex = 2;
                }
                break;
            // The firm name, then the email format, then the house number are checked in that
            // order, and only the first failure is marked.
            case 2:
                if (string.IsNullOrEmpty(ViewModel.Resume.FirmName))
                {
                    LblFirmName.TextColor = Colors.Red;
                }
                else if (!Functions.ValidateEMail(ViewModel.Resume.EMail))
                {
                    LblEmail.TextColor = Colors.Red;
                }
                else
                {
                    // A salary choice whose first character is not numeric is cleared. The [..1]
                    // slice is reached only for non-empty strings.
                    if (!string.IsNullOrEmpty(ViewModel.SelectedSalary) && !Functions.IsNumeric(ViewModel.SelectedSalary[..1]))
                    {
                        ViewModel.SelectedSalary = string.Empty;
                    }

                    // The house number is optional and is validated only when one was entered.
                    if (!string.IsNullOrEmpty(ViewModel.Resume.HouseNumber) && !Functions.ValidateHouseNumber(ViewModel.Resume.HouseNumber))
                    {
                        LblHouseNumber.TextColor = Colors.Red;
                    }
                    else
                    {
                        // A start date equal to today is rewritten in the "{0:d}" current-culture
                        // format, and an empty one defaults to today. A string that cannot be
                        // parsed makes Convert.ToDateTime throw.
                        if (!string.IsNullOrEmpty(ViewModel.Resume.DateStart))
                        {
                            var dt = Convert.ToDateTime(ViewModel.Resume.DateStart);
                            if (dt.Year == DateTime.Now.Year)
                            {
                                if (dt.Month == DateTime.Now.Month)
                                {
                                    if (dt.Day == DateTime.Now.Day)
                                    {
                                        ViewModel.Resume.DateStart = string.Format(CultureInfo.CurrentCulture, "{0:d}", DateTime.Now);
                                    }
                                }
                            }
                        }
                        else
                        {
                            ViewModel.Resume.DateStart = string.Format(CultureInfo.CurrentCulture, "{0:d}", DateTime.Now);
                        }

                        FrameFirmInfos.IsVisible = false;
                        FrameCheckResume.IsVisible = true;

                        // Removes the forward arrow, because step 3 moves on only through BtnSave
                        // or the edit and back buttons.
                        ToolbarItems.Clear();

                        FrameIndex = 3;
                    }
                }
                break;
        }
    }
    private void InitCommands()
    {
        // canExecute always returns true, so the button is never disabled; all checks happen
        // inside MoveNext.
        ForwardsCommand = new Command
        (
          execute: () =>
          {
              MoveNext(FrameIndex);
          },
          canExecute: () =>
          {
              return true;
          }
        );
        CustomBackButtonAction = () => MoveBackAlertMessage();
    }

    /// <summary>
    /// Decline only closes the popup. Accept replaces MainPage with a new AppShell, which drops the
    /// wizard and all unsaved input.
    /// </summary>
    private static void MoveBackAlertMessage()
    {
        var alert = new Alert();
        alert.WithTwoButtons
        (
             declineCommand: new Command(() =>
             {
                 alert.Popup.IsOpen = false;
             }),
             acceptCommand: new Command(() =>
             {
                 alert.Popup.IsOpen = false;
                 Application.Current.MainPage = new AppShell { IsVisible = true };
             }),
             title: AppResource.AddResumeWizardAlertCaption3,
             message: AppResource.AddResumeWizardAlertMessage3,
             buttonDeclineText: AppResource.AddResumeWizardContinue,
             buttonAcceptText: AppResource.AddResumeWizardDiscard
        );
    }

    #region Clicked_Or_ValueChanged
    /// <summary>
    /// Fills defaults, stores the resume and keeps the returned ID, then checks whether the resume
    /// can be sent before offering the cover letter step.
    /// </summary>
    private void BtnSave_Clicked(object sender, EventArgs e)
    {
        var alert = new Alert();
        if (ViewModel.Resume != null)
        {
            // details refers to the same object as ViewModel.Resume, so the defaults set below are
            // stored with the insert.
            var details = ViewModel.Resume;
            if (string.IsNullOrEmpty(details.DateStart))
            {
                details.DateStart = DateTime.Now.ToShortDateString();
            }

            // Salary index 0 leaves Salary unchanged; any higher index copies the selected salary
            // text.
            if (ViewModel.SalaryIndex > 0)
            {
                details.Salary = ViewModel.SelectedSalary;
            }

            ViewModel.Resume.ID = DBInsert<object>.InsertResumeDetails(ref details);

            MessageAndroid.LongAlert(AppResource.AddResumeWizardMessage);

            if (!Functions.ValidateResumeBeforeSend(App.User, ViewModel.Resume))
            {
                alert.WithOneButton
                (
                    title: AppResource.AddResumeWizardAlertCaption1,
                    message: AppResource.AddResumeWizardAlertMessage1,
                    buttonDeclineText: "OK",
                    declineCommand: new Command(() =>
                    {
                        alert.Popup.IsOpen = false;
                    })
                );
                // MainPage is replaced right after the alert is opened, not from its OK command.
                Application.Current.MainPage = new AppShell { IsVisible = true };
            }
            else
            {
                // Disabling save keeps a second click from inserting the same resume again while
                // the prompt is open.
                BtnSave.IsEnabled = false;
                alert.WithTwoButtons
                (
                    declineCommand: new Command(() =>
                    {
                        alert.Popup.IsOpen = false;
                        Application.Current.MainPage = new AppShell { IsVisible = true };
                    }),
                    acceptCommand: new Command(async () =>
                    {
                        alert.Popup.IsOpen = false;

                        // Only attachment views with a non-empty FilePath become email
                        // attachments, so the list can be empty.
                        List<EmailAttachment> attList = [];

                        if (PanelAttachments.Children.Count > 0)
                        {
                            foreach (var item in PanelAttachments.Children.Cast<AddAttachmentView>())
                            {
                                if (!string.IsNullOrEmpty(item.FilePath))
                                {
                                    attList.Add(new EmailAttachment(item.FilePath));
                                }
                            }
                        }
                        await Navigation.PushAsync(new CoverLetterPage(ViewModel.Resume, attList));
                    }),

                    title: AppResource.AddResumeWizardAlertCaption2,
                    message: AppResource.AddResumeWizardAlertMessage2,
                    buttonDeclineText: AppResource.AddResumeWizardNo,
                    buttonAcceptText: AppResource.AddResumeWizardYes
                );
            }
        }
    }
    /// <summary>
    /// Expects a selected benchmark, because ToString is called on SelectedItem. The salary items
    /// are rebuilt from ViewModel.Salaries and the selection is reset to the first entry.
    /// </summary>
    private void PickerBenchmark_SelectedIndexChanged(object sender, EventArgs e)
    {
        string selectedItem = PickerBenchmark.SelectedItem.ToString();
        ViewModel.GetSalaries(selectedItem);
        PickerSalary.Items.Clear();
        foreach (string item in ViewModel.Salaries)
        {
            PickerSalary.Items.Add(item);
        }
        ViewModel.SalaryIndex = 0;
    }
    /// <summary>
    /// Returns from review to step 2; the arrow is re-added so MoveNext can check step 2 again.
    /// </summary>
    private void BtnGoBack1_Clicked(object sender, EventArgs e)
    {
        FrameIndex = 2;
        FrameCheckResume.IsVisible = false;
        FrameFirmInfos.IsVisible = true;

        AddForwardArrow();
    }
    private void BtnEdit1Frame_Clicked(object sender, EventArgs e)
    {
        FrameIndex = 2;
        FrameFirmInfos.IsVisible = true;
        FrameCheckResume.IsVisible = false;

        AddForwardArrow();
    }
    /// <summary>
    /// Returns straight to step 1. Going forward from there passes through step 2 and its checks
    /// again.
    /// </summary>
    private void BtnEdit2Frame_Clicked(object sender, EventArgs e)
    {
        FrameIndex = 1;
        FrameResumeInfos.IsVisible = true;
        FrameCheckResume.IsVisible = false;

        AddForwardArrow();
    }
    private void PickerStart_DateSelected(object sender, DateChangedEventArgs e)
    {
        var dp = sender as DatePicker;
        var date = dp.Date;
        // Drops the time part and stores only the short date string.
        ViewModel.Resume.DateStart = new DateTime(date.Year, date.Month, date.Day).ToShortDateString();
    }
    private void PickerSalutation_SelectedIndexChanged(object sender, EventArgs e)
    {
        var picker = sender as Picker;
        // Index 0 of the salutation list means no salutation, so an empty string is stored.
        if (picker.SelectedIndex == 0)
        {
            ViewModel.Resume.Salutation = string.Empty;
            return;
        }
        ViewModel.Resume.Salutation = PickerSalutation.SelectedItem as string;
    }
    /// <summary>
    /// Non-empty text restores the theme color, which is dark text on a light theme and white on a
    /// dark one; empty text turns the label red.
    /// </summary>
    private void TxtFirmName_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrEmpty((sender as Entry).Text))
        {
            LblFirmName.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#212121"), Colors.White);
            return;
        }

        LblFirmName.TextColor = Color.Parse("Red");
    }
    private void TxtResumeTitle_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrEmpty((sender as Entry).Text))
        {
            LblResumeTitle.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#212121"), Colors.White);
            return;
        }

        LblResumeTitle.TextColor = Color.Parse("Red");
    }
    /// <summary>
    /// Only emptiness is checked here; the email format is checked in MoveNext.
    /// </summary>
    private void TxtEmail_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrEmpty((sender as Entry).Text))
        {
            LblEmail.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#212121"), Colors.White);
            return;
        }

        LblEmail.TextColor = Color.Parse("Red");
    }
    /// <summary>
    /// Like the other entries, this only tests for empty text; the format is checked by
    /// ValidateHouseNumber in MoveNext.
    /// </summary>
    private void TxtHouseNumber_Unfocused(object sender, FocusEventArgs e)
    {
        if (!string.IsNullOrEmpty((sender as Entry).Text))
        {
            LblHouseNumber.SetAppThemeColor(Label.TextColorProperty, Color.FromArgb("#212121"), Colors.White);
            return;
        }

        LblHouseNumber.TextColor = Color.Parse("Red");
    }
    #endregion
    /// <summary>
    /// Start term index 0 sets the start date to today, syncs the date picker and hides it; any
    /// other term shows the picker so a date can be chosen.
    /// </summary>
    private void PickerStartTerm_SelectedIndexChanged(object sender, EventArgs e)
    {
        var picker = sender as Picker;
        if (picker.SelectedIndex == 0)
        {
            var date = DateTime.Now;
            ViewModel.Resume.DateStart = new DateTime(date.Year, date.Month, date.Day).ToShortDateString();
            PickerStart.Date = new DateTime(date.Year, date.Month, date.Day);
            ViewModel.IsStartDatePickerVisible = false;
            return;
        }

        ViewModel.IsStartDatePickerVisible = true;
    }
}
