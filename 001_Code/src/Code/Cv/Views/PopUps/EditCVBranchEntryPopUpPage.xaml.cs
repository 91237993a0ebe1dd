using Mopups.Pages;
using Mopups.Services;
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Code.Models;

namespace ResumeManagerApp.Code.Cv.Views.PopUps;

/// <summary>
/// Changes or deletes an entry of a CV branch, or adds an entry right after it.
/// </summary>
public partial class EditCVBranchEntryPopUpPage : PopupPage
{
    /// <summary>
    /// Opens an entry without a date.
    /// </summary>
    /// <param name="dataPage">The CV editor page.</param>
    /// <param name="name">The name of the entry.</param>
    /// <param name="text">The text of the entry.</param>
    public EditCVBranchEntryPopUpPage(AddPersonalDataCvPage dataPage, string name, string text)
    {
        InitializeComponent();
        DataPage = dataPage;
        CvEntry = new CVData { Name = name, Text = text };
        entryBranchText.Text = name;
        entryBranchSubText.Text = text;
    }

    /// <summary>
    /// Opens an entry with a date ("from" or "from - till") and two sub texts.
    /// </summary>
    /// <param name="dataPage">The CV editor page.</param>
    /// <param name="name">The name of the entry.</param>
    /// <param name="date">The date of the entry.</param>
    /// <param name="text">The text of the entry.</param>
    /// <param name="subText1">The first sub text.</param>
    /// <param name="subText2">The second sub text.</param>
    public EditCVBranchEntryPopUpPage(AddPersonalDataCvPage dataPage, string name, string date, string text, string subText1, string subText2)
        : this(dataPage, name, text)
    {
        CvEntry.Date = date;
        CvEntry.SubText1 = subText1;
        CvEntry.SubText2 = subText2;

        string[] dates = (date ?? string.Empty).Split(" - ");
        fromEntry.Text = dates[0];
        tillEntry.Text = dates.Length > 1 ? dates[1] : string.Empty;
        entryBranchSubText1.Text = subText1;
        entryBranchSubText2.Text = subText2;
        gridDate.IsVisible = true;
        inputLayoutBranchSubText.IsVisible = true;
    }

    /// <summary>
    /// Gets the CV editor page.
    /// </summary>
    public AddPersonalDataCvPage DataPage { get; }

    /// <summary>
    /// Gets the entry as it was when the popup opened.
    /// </summary>
    public CVData CvEntry { get; }

    private int FindEntry(List<CVData> data) =>
        data.FindIndex(d => string.IsNullOrEmpty(d.BranchName.Name) && d.Name == CvEntry.Name && d.Text == CvEntry.Text
                            && (string.IsNullOrEmpty(CvEntry.Date) || d.Date == CvEntry.Date));

    private void ButtonEdit_Clicked(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(entryBranchText.Text))
        {
            return;
        }

        List<CVData> data = Json.GetCVDataContent() ?? [];
        int index = FindEntry(data);
        if (index >= 0)
        {
            CVData item = data[index];
            item.Name = entryBranchText.Text;
            item.Text = entryBranchSubText.Text;
            if (gridDate.IsVisible)
            {
                item.Date = string.IsNullOrEmpty(tillEntry.Text) ? fromEntry.Text : fromEntry.Text + " - " + tillEntry.Text;
                item.SubText1 = entryBranchSubText1.Text;
                item.SubText2 = entryBranchSubText2.Text;
            }
        }

        Save(data);
    }

    private void ButtonDelete_Clicked(object sender, EventArgs e)
    {
        List<CVData> data = Json.GetCVDataContent() ?? [];
        int index = FindEntry(data);
        if (index >= 0)
        {
            data.RemoveAt(index);
        }

        Save(data);
    }

    private async void ButtonAddEntry_Clicked(object sender, EventArgs e)
    {
        StackLayout stackCvContent = DataPage.FindByName<StackLayout>("stackCVContent");
        string firstText = string.IsNullOrEmpty(CvEntry.Date) ? CvEntry.Name : CvEntry.Date;
        DataPage.AddNextIndex = stackCvContent.Children.ToList().FindIndex(v => v is Grid grid && grid.Children.Count > 0
            && grid.Children[0] is Label label && label.FormattedText?.Spans[0].Text == firstText);

        await MopupService.Instance.PopAllAsync();
        await MopupService.Instance.PushAsync(new AddCVBranchEntryPopUpPage(DataPage, true));
    }

    private void Save(List<CVData> data)
    {
        Json.SaveCvData(data);
        DataPage.RestoreCVData();
        MopupService.Instance.PopAllAsync(true);
    }
}
