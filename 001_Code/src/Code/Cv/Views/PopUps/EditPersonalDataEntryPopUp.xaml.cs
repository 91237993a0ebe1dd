/*
 * Lets the user edit or delete one personal data entry shown on an AddPersonalDataCvPage. Each
 * entry is a StackLayout row inside the page's "stackContent" layout. The row's first Label holds
 * the entry name in its first span, and its second Label holds the value. Handlers find the row by
 * matching that span text to EntryName, change or remove it, and pass the whole layout to
 * Json.SaveData under CV.PersonalData. They then close every open popup.
 */
using ResumeManagerApp.Code.Cv.Code;
using ResumeManagerApp.Code.Cv.Resx;
using Syncfusion.Maui.Core;

namespace ResumeManagerApp.Code.Cv.Views.PopUps;

public partial class EditPersonalDataEntryPopUp : Mopups.Pages.PopupPage
{
    public EditPersonalDataEntryPopUp()
    {
        InitializeComponent();
    }

    public EditPersonalDataEntryPopUp(string entryName, string entryValue, AddPersonalDataCvPage dataPage)
    {
        InitializeComponent();
        EntryName = entryName;
        EntryValue = entryValue;
        DataPage = dataPage;
        InitValue();
        // Plain auto-properties raise no change events, so the binding context is set only after
        // InitValue has filled in EntryValue.
        BindingContext = this;
    }

    public AddPersonalDataCvPage DataPage { get; set; }
    public string EntryName { get; set; }
    public string EntryValue { get; set; }

    void InitValue()
    {
        if (EntryName == AppResourceCv.PersonalDataPhone)
        {
            // A numeric keyboard is used only when the entry name equals the phone label resource.
            entryEntryValueName.Keyboard = Keyboard.Numeric;
        }

        // When the caller passes no value, the current value is read from the matching row's
        // second Label instead.
        if (string.IsNullOrEmpty(EntryValue))
        {
            //get entry value
            StackLayout pdView = DataPage.FindByName<StackLayout>("stackContent");
            foreach (var item in pdView.Children)
            {
                if (item.GetType() == typeof(StackLayout))
                {
                    if ((item as StackLayout).Children[0].GetType() == typeof(Label) && ((item as StackLayout).Children[0] as Label).FormattedText.Spans[0].Text == EntryName)
                    {
                        EntryValue = ((item as StackLayout).Children[1] as Label).Text;
                    }
                }
            }
        }
    }

    void ButtonDelete_Clicked(object sender, EventArgs e)
    {
        StackLayout pdView = DataPage.FindByName<StackLayout>("stackContent");
        // The index counts every child, not only rows, so that it matches the position RemoveAt
        // expects.
        int index = 0;
        foreach (var item in pdView.Children)
        {
            if (item.GetType() == typeof(StackLayout))
            {
                if ((item as StackLayout).Children[0].GetType() == typeof(Label) && ((item as StackLayout).Children[0] as Label).FormattedText.Spans[0].Text == EntryName)
                {
                    break;
                }
            }
            index++;
        }

        pdView.Children.RemoveAt(index);

        Code.DataAccess.Json.SaveData(pdView, Code.DataAccess.Json.CV.PersonalData);
        Mopups.Services.MopupService.Instance.PopAllAsync(true);
    }

    void ButtonEdit_Clicked(object sender, EventArgs e)
    {
        StackLayout pdView = DataPage.FindByName<StackLayout>("stackContent");
        int index = 0;
        // The loop casts each child to StackLayout. A row whose first Label has no FormattedText
        // is counted but never matched.
        foreach (StackLayout item in pdView.Children.Cast<StackLayout>())
        {
            if (item.GetType() == typeof(StackLayout))
            {
                if (item.Children[0].GetType() == typeof(Label) && (item.Children[0] as Label).FormattedText != null)
                {
                    if ((item.Children[0] as Label).FormattedText.Spans[0].Text == EntryName)
                    {
                        break;
                    }
                }
                index++;
            }
        }

        // The new name goes into the first span, so later lookups by EntryName use the edited
        // text.
        var entryLayout = (StackLayout)pdView.ElementAt(index);
        (entryLayout.Children[0] as Label).FormattedText.Spans[0].Text = entryEntryName.Text;
        (entryLayout.Children[1] as Label).Text = entryEntryValueName.Text;

        Code.DataAccess.Json.SaveData(pdView, Code.DataAccess.Json.CV.PersonalData);
        DataPage.RestorePersonalData();
        Mopups.Services.MopupService.Instance.PopAllAsync(true);
    }
}
