using Mopups.Pages;
using Mopups.Services;
using ResumeManagerApp.Code.Cv.Code.Controls;
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Code.Models;

namespace ResumeManagerApp.Code.Cv.Views.PopUps;

/// <summary>
/// Renames, deletes or moves a branch of the CV, or adds an entry right after it.
/// </summary>
public partial class EditCVBranchPopUpPage : PopupPage
{
    /// <summary>
    /// Opens the branch <paramref name="branchName"/> of the CV shown on <paramref name="dataPage"/>.
    /// </summary>
    /// <param name="branchName">The name of the branch.</param>
    /// <param name="dataPage">The CV editor page.</param>
    public EditCVBranchPopUpPage(string branchName, AddPersonalDataCvPage dataPage)
    {
        InitializeComponent();
        BranchName = branchName;
        DataPage = dataPage;
        entryBranchName.Text = branchName;

        List<CVBranchName> branches = Json.GetCVBranches() ?? [];
        int index = branches.FindIndex(b => b.Name == branchName) + 1;
        stackBranch.Children.Add(new BranchUpDownContent(dataPage, branchName, index, branches.Count));
    }

    /// <summary>
    /// Gets the name of the branch as it was when the popup opened.
    /// </summary>
    public string BranchName { get; }

    /// <summary>
    /// Gets the CV editor page.
    /// </summary>
    public AddPersonalDataCvPage DataPage { get; }

    private void ButtonEdit_Clicked(object sender, EventArgs e)
    {
        if (string.IsNullOrWhiteSpace(entryBranchName.Text))
        {
            return;
        }

        List<CVData> data = Json.GetCVDataContent() ?? [];
        foreach (CVData item in data.Where(d => d.BranchName.Name == BranchName))
        {
            item.BranchName.Name = entryBranchName.Text;
        }

        Save(data);
    }

    private void ButtonDelete_Clicked(object sender, EventArgs e)
    {
        List<CVData> data = Json.GetCVDataContent() ?? [];
        int start = data.FindIndex(d => d.BranchName.Name == BranchName);
        if (start >= 0)
        {
            int end = data.FindIndex(start + 1, d => !string.IsNullOrEmpty(d.BranchName.Name));
            data.RemoveRange(start, (end < 0 ? data.Count : end) - start);
        }

        Save(data);
    }

    private async void ButtonAddEntry_Clicked(object sender, EventArgs e)
    {
        DataPage.AddNextBranchName = BranchName;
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
