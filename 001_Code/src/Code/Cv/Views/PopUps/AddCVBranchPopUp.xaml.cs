/*
 * Shows a popup where the user picks a CV section name from a combo box and adds it to the content
 * stack of an AddPersonalDataCvPage. The constructor fills the list from fixed resource names
 * minus those Json already holds, then binds the page to itself. Choosing the list's last entry
 * reveals a text input instead of copying the item's name into EntryName. On add, a tappable label
 * for EntryName is appended, the stack is saved through Json, the data page reloads and all popups
 * close.
 */
using Microsoft.Maui.Controls;
using Mopups.Pages;
using Mopups.Services;
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Code.Models;
using ResumeManagerApp.Code.Cv.Resx;
using Syncfusion.Maui.Inputs;
using System.Collections.ObjectModel;

namespace ResumeManagerApp.Code.Cv.Views.PopUps
{
    public partial class AddCVBranchPopUp : PopupPage
    {
        #region Constructors
        /// <summary>
        /// Sets no DataPage, list or binding context; the handlers below rely on all three, which
        /// only the other constructor sets.
        /// </summary>
        public AddCVBranchPopUp()
        {
            InitializeComponent();
        }

        public AddCVBranchPopUp(AddPersonalDataCvPage dataPage)
        {
            InitializeComponent();

            DataPage = dataPage;

            // Filled before BindingContext is assigned, since this property raises no change
            // notice and bindings read it only when the context is applied.
            ComboBoxData = SelectBranches();
            comboBox.SelectedIndex = 0;

            BindingContext = this;
        }

        #endregion

        #region Properties
        public ObservableCollection<CVBranchName> ComboBoxData { get; set; }

        public AddPersonalDataCvPage DataPage { get; set; }

        public string EntryName { get; set; }
        #endregion

        #region Загрузка
        private static ObservableCollection<CVBranchName> SelectBranches()
        {
            ObservableCollection<CVBranchName> branches = new()
            {
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText1, IsDate = true},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText2, IsDate = true},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText3, IsDate = false},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText4, IsDate = false},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText5, IsDate = true},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText6, IsDate = false},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText7, IsDate = false},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText8, IsDate = false},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText9, IsDate = true},
                new CVBranchName {Name = AppResourceCv.AddCVBranchPickerText10, IsDate = false},
            };

            IList<CVBranchName> userBranches = Json.GetCVBranches();
            // Removes each predefined name the user already has, matched by exact Name. The break
            // keeps at least one entry in the list: with all ten names saved, nine are removed and
            // one remains.
            if (userBranches != null && branches.Count > 0)
            {
                foreach (var item in userBranches)
                {
                    CVBranchName branch = branches.Where(b => b.Name == item.Name).FirstOrDefault();
                    if (branch != null)
                    {
                        if (branches.Count == 1)
                            break;
                        branches.Remove(branch);
                    }
                }
            }
            return branches;
        }

        #endregion

        #region Обработчики событий
        private void ComboBox_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
        {
            SfComboBox comboBox = sender as SfComboBox;
            // The last item of the current list acts as the custom-name choice: it clears and
            // shows the text input and returns without changing EntryName.
            if (comboBox.SelectedIndex == (comboBox.ItemsSource as ObservableCollection<CVBranchName>).Count - 1)
            {
                entryEntryName.Text = string.Empty;
                inputLayout.IsVisible = true;
                return;
            }

            EntryName = (comboBox.SelectedItem as CVBranchName).Name;
            inputLayout.IsVisible = false;
        }

        private void ButtonAdd_Clicked(object sender, EventArgs e)
        {
            StackLayout data = DataPage.FindByName<StackLayout>("stackCVContent");

            var listItem = Json.GetCVDataContent().AsEnumerable();

            // && binds tighter than ||, so this returns when the custom choice is selected with
            // empty text, or when nothing is selected.
            if (comboBox.SelectedIndex == (comboBox.ItemsSource as ObservableCollection<CVBranchName>).Count - 1 && string.IsNullOrEmpty(entryEntryName.Text) || comboBox.SelectedIndex == -1)
            {
                return;
            }

            if (data != null)
            {
                FormattedString fs = new();
                fs.Spans.Add(new HyperlinkSpan(EntryName, true));
                TapGestureRecognizer tapBranchName = new();

                // The handler reads EntryName when tapped, not when the label is built, so it uses
                // whatever the property holds at that moment.
                tapBranchName.Tapped += async (o, e) =>
                {

                    await MopupService.Instance.PushAsync(new EditCVBranchPopUpPage(EntryName, DataPage), true);
                };

                Label label = new()
                {
                    Margin = new Thickness(10, 5, 5, 5),
                    Padding = 5,
                    FontSize = 16,
                    FormattedText = fs,
                    GestureRecognizers = { tapBranchName },
                    BackgroundColor = Color.FromArgb("#d2cbcb"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HeightRequest = 48
                };

                data.Children.Add(label);
            }

            DataPage.IsEntryButtonVisible = true;
            // Saving and RestoreCVData run even when stackCVContent was not found, in which case
            // data is null.
            Json.SaveData(data, Json.CV.CVData);
            DataPage.RestoreCVData();

            // The pop is not awaited, so the handler returns before the popups have closed.
            MopupService.Instance.PopAllAsync(true);
        }
        #endregion
    }
}
