using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views.PopUps;

/// <summary>
/// Saves the text of a cover letter under a name, to load it again for later applications.
/// </summary>
public partial class SaveCoverLetterPage : ContentPage
{
    private readonly string text;

    /// <summary>
    /// Opens the page for the text of a cover letter.
    /// </summary>
    /// <param name="text">The text to save.</param>
    public SaveCoverLetterPage(string text)
    {
        InitializeComponent();
        this.text = text;
    }

    private async void BtnSave_Clicked(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(TxtName.Text))
        {
            return;
        }

        await VMCoverLetterPage.SaveFile(TxtName.Text.Trim(), text);
        await Navigation.PopAsync();
    }
}
