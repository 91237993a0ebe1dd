/*
 * Collects a name and value for a new personal-data entry and, when the add button is clicked,
 * hands them to the owning page. It then moves that page's button to the end of its stack layout,
 * saves the layout as JSON and closes every popup.
 */
using Mopups.Pages;
using Mopups.Services;

namespace ResumeManagerApp.Code.Cv.Views.PopUps;

public partial class AddPersonalDataEntryPopUp : PopupPage
{
    /// <summary>
    /// Entry Name
    /// </summary>
    private string entryName;
    /// <summary>
    /// Entry Value
    /// </summary>
    private string entryValue;

    /// <summary>
    /// Constructor
    /// 
    /// </summary>
    public AddPersonalDataEntryPopUp()
    {
		InitializeComponent();
    }
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="dataPage"></param>
    public AddPersonalDataEntryPopUp(AddPersonalDataCvPage dataPage)
    {
        InitializeComponent();

        DataPage = dataPage;     

        // Binding to itself lets the popup's controls read and write EntryName and EntryValue.
        // ButtonAdd_Clicked relies on DataPage, which only this constructor sets.
        BindingContext = this;
    }

    /// <summary>
    /// Data Page
    /// </summary>
    public AddPersonalDataCvPage DataPage { get; set; }

    /// <summary>
    /// Entry Name
    /// </summary>
    public string EntryName
    {
        get => entryName;
        set
        {
            entryName = value;
            OnPropertyChanged("EntryName");
        }
    }

    /// <summary>
    /// Entry Value
    /// </summary>
    public string EntryValue
    {
        get => entryValue;
        set
        {
            entryValue = value;
            OnPropertyChanged("EntryValue");
        }
    }

    /// <summary>
    /// Button Add Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ButtonAdd_Clicked(object sender, EventArgs e)
    {
        // A null or empty name adds nothing and keeps the popup open, while an empty value is
        // still accepted.
        if (string.IsNullOrEmpty(EntryName))
        {
            return;
        }

        DataPage.AddEntry(EntryName, EntryValue);
        StackLayout mainStackLayout  = DataPage.FindByName<StackLayout>("stackContent");
         
        // Matches only a child whose exact type is Button.
        Button buttonAdd = (Button)mainStackLayout.FirstOrDefault(b => b.GetType() ==  typeof(Button));

        if (buttonAdd != null)
        {
            // Removing the button and reinserting it at Count moves it last, so children [A,
            // Button, B] become [A, B, Button].
            int index = mainStackLayout.IndexOf(buttonAdd);
            mainStackLayout.RemoveAt(index);
            mainStackLayout.Insert(mainStackLayout.Count, buttonAdd);
        }

       
        Code.DataAccess.Json.SaveData(mainStackLayout, Code.DataAccess.Json.CV.PersonalData);

        
        MopupService.Instance.PopAllAsync();
    }
}
