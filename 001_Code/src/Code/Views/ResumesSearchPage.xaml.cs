using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Enums;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views;

/// <summary>
/// Searches the applications by firm name, or by year, month and end state, and lists the result.
/// </summary>
public partial class ResumesSearchPage : ContentPage
{
    /// <summary>
    /// Builds the page over a new <see cref="VMResumesSearchPage"/>.
    /// </summary>
    public ResumesSearchPage()
    {
        InitializeComponent();
        ViewModel = new VMResumesSearchPage();
        BindingContext = this;
        PickerYear.SelectedItem = ViewModel.Year.ToString();
        PickerMonth.SelectedIndex = 0;
        PickerState.SelectedIndex = 0;
    }

    /// <summary>
    /// Gets or sets the view model holding the years, months and states to choose from.
    /// </summary>
    public VMResumesSearchPage ViewModel { get; set; }

    private async void TxtSearchFirm_Completed(object sender, EventArgs e)
    {
        if (!string.IsNullOrWhiteSpace(TxtSearchFirm.Text))
        {
            await Navigation.PushAsync(new ResumesPage(new VMResumesPage(TxtSearchFirm.Text.Trim())));
        }
    }

    private void PickerYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (PickerYear.SelectedItem is string year)
        {
            ViewModel.Year = Convert.ToInt32(year);
            ViewModel.Years = ViewModel.Years;
            PickerMonth.SelectedIndex = 0;
        }
    }

    private async void BtnSearchDate_Clicked(object sender, EventArgs e)
    {
        int month = PickerMonth.SelectedIndex;
        int stateId = PickerState.SelectedIndex switch
        {
            1 => (int)DBEnums.EnumResumeState.izabran,
            2 => (int)DBEnums.EnumResumeState.nisam_primljen,
            3 => (int)DBEnums.EnumResumeState.odustao,
            _ => 0
        };

        await Navigation.PushAsync(new ResumesPage(new VMResumesPage(new DateTime(ViewModel.Year, month > 0 ? month : 1, 1), month <= 0, stateId)));
    }
}
