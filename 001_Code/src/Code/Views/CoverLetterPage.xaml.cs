/*
 * Lets the user write, save, load and delete cover letters for one resume, send it, and export the
 * letter as a PDF. The page binds to itself, so XAML reaches data through the ViewModel property,
 * while the click handlers pass file work to VMCoverLetterPage. PDF export writes a file in the
 * docs directory and copies it into a folder named after the resume ID. It records a Document row
 * only the first time that file appears there, then opens the copy in the PDF viewer.
 */
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;
using ResumeManagerApp.Code.Pdf;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel.Communication;
using System.Collections.Generic;
using Document = ResumeManagerApp.Code.Models.Document;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.Interfaces;

namespace ResumeManagerApp.Code.Views;

public partial class CoverLetterPage : ContentPage
{
	public VMCoverLetterPage ViewModel { get; set; }       
	public CoverLetterPage(ResumeDetails rd, List<EmailAttachment> atts)
	{
		InitializeComponent();
        ViewModel = new VMCoverLetterPage(rd, atts);
        // Routing the shell back button through OnBackButtonPressed makes sure the page is removed
        // from the navigation stack.
        Shell.SetBackButtonBehavior(this, new BackButtonBehavior
        {
            Command = new Command(() => OnBackButtonPressed())
        });

        // The binding context is the page, not the view model, so bindings need the ViewModel
        // prefix.
        this.BindingContext = this;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

		// Runs on every appearance, so returning from the save popup reloads the last file.
		ViewModel.LoadLastFile();
    }

    protected override bool OnBackButtonPressed()
    {
        Navigation.RemovePage(this);

        return base.OnBackButtonPressed();
    }
   
    private async void BtnSend_Clicked(object sender, EventArgs e)
    {
        await ViewModel.SendResume();

        // Replacing MainPage with a new AppShell discards the whole navigation stack after
        // sending.
        Application.Current!.MainPage = new AppShell() { IsVisible = true };
    }
    private async void BtnSaveCL_Clicked(object sender, EventArgs e)
    {
        // An empty editor opens no save popup.
        if (!string.IsNullOrEmpty(editorCL.Text))
        {
            await Navigation.PushAsync(new PopUps.SaveCoverLetterPage(editorCL.Text));
        }
    }

    private async void BtnLoadCL_Clicked(object sender, EventArgs e)
    {
        if (PickerCoverLetters.SelectedItem != null)
        {
            await ViewModel.LoadFile(Convert.ToString(PickerCoverLetters.SelectedItem));
        }
    }

    private void BtnDeleteCL_Clicked(object sender, EventArgs e)
    {
        if (PickerCoverLetters.SelectedItem != null)
        {
            var alert = new Fenlemex.Api.Code.Alert();
            // The first command only closes the popup; the second closes it and then deletes the
            // picked file.
            alert.WithTwoButtons(
                new Command(() => alert.Popup.IsOpen = false),
                new Command(async () =>
                {
                    alert.Popup.IsOpen = false;
                    await ViewModel.DeleteFile(Convert.ToString(PickerCoverLetters.SelectedItem));
                }),
                AppResource.CoverLetterPageDeleteCaption,
                AppResource.CoverLetterPageDeleteMessage,
                AppResource.JobOfferAlertNo,
                AppResource.JobOfferAlertYes);

        }
    }

    private async void PickerCoverLetters_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (PickerCoverLetters.SelectedItem != null)
        {
            await ViewModel.LoadFile(Convert.ToString(PickerCoverLetters.SelectedItem));

        }
    }

    private async void BtnCreatePDF_Clicked(object sender, EventArgs e)
    {
        PdfCreatorCL pdf = new PdfCreatorCL();

        // There is no separator between header and body, but two line breaks come before the
        // footer. filePath is a name relative to the docs directory, as the copy below shows.
        pdf.GenerateCoverLetterBody(ViewModel.CoverLetterHeader + ViewModel.CoverLetterBody + System.Environment.NewLine + System.Environment.NewLine + ViewModel.CoverLetterFooter,
                                    out string filePath);

        string dest =  System.IO.Path.Combine(Functions.GetDocsDirectory(), 
                                             ViewModel.ResumeObj.ID.ToString(), filePath);

        if (!Directory.Exists(Path.Combine(Functions.GetDocsDirectory(),
                                           ViewModel.ResumeObj.ID.ToString())))
        {
            Directory.CreateDirectory(Path.Combine(Functions.GetDocsDirectory(),
                                                   ViewModel.ResumeObj.ID.ToString()));
        }

        // Checking before the copy means re-exporting overwrites the file without adding a second
        // Document row.
        if (!File.Exists(dest))
        {
            DBInsert<object>.InsertResumeDocument(new Document()
            {
                ResumeId = ViewModel.ResumeObj.ID,
                FileName = filePath
            });
        }

        File.Copy(Path.Combine(Functions.GetDocsDirectory(), filePath), dest, true);

        MessageAndroid.ShortAlert(AppResource.AddResumeWizardMessage);

        // The full path is escaped because it travels as a query parameter.
        await Shell.Current.GoToAsync($"PdfViewerPage?filePath={Uri.EscapeDataString(dest)}");

    }
}
