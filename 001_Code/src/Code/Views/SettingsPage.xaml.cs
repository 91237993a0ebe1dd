/*
 * Settings screen that shows the stored user settings and writes each change back to the database
 * as the user edits it. The constructor builds the view model, sets the pickers and the visibility
 * of the term entries from App.UserSetting, then binds the page to itself. The focus handlers
 * share EntryOld: Entry_Focused records the current text, and the unfocus handlers compare against
 * it so only changed values are saved, putting it back when numeric input is rejected. Most switch
 * and picker handlers turn their state into strings and pass them to UpdateSetting or
 * UpdateSettingBool, which drop invalid values before calling DB.DBUpdate.
 */
using Microsoft.Maui.Controls.Xaml;

namespace ResumeManagerApp.Code.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsPage : ContentPage
{
    public SettingsPage()
    {
        InitializeComponent();
        ViewModel = new ViewModels.VMSettingsPage();

        // Each term entry is shown only while its stored switch setting is on, matching what the
        // switch handlers do later.
        TxtCheckJobOfferTerm.IsVisible = Convert.ToBoolean(App.UserSetting.CheckJobOfferOn);
        TxtResumeTerm.IsVisible = Convert.ToBoolean(App.UserSetting.ResumeTermOn);

        PickerBenchmark.SelectedIndex = ViewModel.BenchmarkIndex;

        PickerStartViews.ItemsSource = ViewModel.StartViews;
        // StartView is stored 1-based, so a stored "3" selects picker index 2.
        PickerStartViews.SelectedIndex = Convert.ToInt32(App.UserSetting.StartView) - 1;

        TxtAppTitle.Text = ViewModel.AppUser.DefaultAppTitle;

        // Binding to the page itself lets the XAML reach the view model through the ViewModel
        // property.
        BindingContext = this;
    }

    public string EntryOld { get; set; }
    public bool IsEntryFocused { get; set; }
    public ViewModels.VMSettingsPage ViewModel { get; set; }

    private void Entry_Focused(object sender, FocusEventArgs e)
    {
        IsEntryFocused = true;
        // The text at focus time is kept so the unfocus handlers can tell whether anything
        // changed.
        EntryOld = (sender as Entry).Text;
        (sender as Entry).CursorPosition = EntryOld?.Length ?? 0;
    }

    private void Entry_Unfocused(object sender, FocusEventArgs e)
    {
        IsEntryFocused = false;
        var entry = sender as Entry;

        if (string.IsNullOrEmpty(entry.Text))
        {
            entry.Text = string.Empty;
        }

        // The user data is saved only when the text differs from the value recorded at focus time.
        if (!entry.Text.Equals(EntryOld) && !IsEntryFocused)
        {
            DB.DBLayer.SaveUserData(ViewModel.AppUser);
        }

        // To hide the keyboard
        Dispatcher.Dispatch(TxtFirstName.Unfocus);
    }

    private void EntryCheckJobOfferTerm_Unfocused(object sender, FocusEventArgs e)
    {
        IsEntryFocused = false;
        var entry = sender as Entry;
        // Dots become commas before the numeric check, so "2.5" is checked and stored as "2,5".
        entry.Text = entry.Text?.Replace(".", ",");
        string value = entry.Text;

        if (Common.Functions.IsNumeric(value) && !value.Equals(EntryOld) && !IsEntryFocused)
        {
            UpdateSetting("CheckJobOfferTerm", value);
        }
        else if (!Common.Functions.IsNumeric(value))
        {
            // Non-numeric input is thrown away and the entry goes back to its value from before
            // editing.
            entry.Text = EntryOld;
        }
    }

    private void EntryResumeTerm_Unfocused(object sender, FocusEventArgs e)
    {
        IsEntryFocused = false;
        var entry = sender as Entry;
        entry.Text = entry.Text?.Replace(".", ",");
        string value = entry.Text;
        // A cleared entry is treated as "0" rather than being rejected.
        if (string.IsNullOrEmpty(value))
        {
            value = "0";
        }

        if (Common.Functions.IsNumeric(value) && !value.Equals(EntryOld) && !IsEntryFocused)
        {
            UpdateSetting("ResumeTerm", value);
            // After the new term is saved, it is passed with the nisam_primljen state to
            // UpdateResumeStateRejectAll.
            DB.DBUpdate<object>.UpdateResumeStateRejectAll(Convert.ToInt32(value), (int)DB.DBEnums.EnumResumeState.nisam_primljen);
        }
        else if (!Common.Functions.IsNumeric(value))
        {
            entry.Text = EntryOld;
        }
    }

    private static void UpdateSetting(string name, string value)
    {
        if (string.IsNullOrEmpty(value))
        {
            value = "0";
        }

        if (Common.Functions.IsNumeric(value))
        {
            DB.DBUpdate<object>.UpdateUserSettings(name, value);
        }
    }

    private static void UpdateSettingBool(string name, string value)
    {
        // Convert.ToString(bool) gives "True" or "False", so the text is lowercased before it is
        // matched.
        if (value.ToLower().Equals("true") || value.ToLower().Equals("false"))
        {
            DB.DBUpdate<object>.UpdateUserSettings(name, value);
        }
    }

    private void SwitchCalculateRouteOn_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // PropertyChanged fires for every property of the switch, so only IsToggled changes are
        // saved.
        if (e.PropertyName.Equals("IsToggled"))
        {
            string value = Convert.ToString((sender as Switch).IsToggled);
            UpdateSettingBool("CalculateRouteOn", value);
        }
    }

    private void SwitchCheckJobOfferOn_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals("IsToggled"))
        {
            string value = Convert.ToString((sender as Switch).IsToggled);
            UpdateSettingBool("CheckJobOfferOn", value);
            if (Convert.ToBoolean(value))
            {
                TxtCheckJobOfferTerm.IsVisible = true;
            }
            else
            {
                TxtCheckJobOfferTerm.IsVisible = false;
            }
        }
    }

    private void SwitchResumeTermOn_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName.Equals("IsToggled"))
        {
            string value = Convert.ToString((sender as Switch).IsToggled);
            UpdateSettingBool("ResumeTermOn", value);
            if (Convert.ToBoolean(value))
            {
                TxtResumeTerm.IsVisible = true;
            }
            else
            {
                TxtResumeTerm.IsVisible = false;
            }
        }
    }

    private void PickerBenchmark_SelectedIndexChanged(object sender, EventArgs e)
    {
        int index = (sender as Picker).SelectedIndex;
        UpdateSetting("SalaryBenchmark", $"{index}");
    }

    private void TxtHouseNumber_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (!string.IsNullOrEmpty(ViewModel.AppUser.HouseNumber))
        {
            // An invalid house number clears the model value and returns before any uppercasing.
            if (!Common.Functions.ValidateHouseNumber(ViewModel.AppUser.HouseNumber))
            {
                ViewModel.AppUser.HouseNumber = string.Empty;
                return;
            }

            (sender as Entry).Text = e.NewTextValue.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    private void PickerStartViews_SelectedIndexChanged(object sender, EventArgs e)
    {
        Picker picker = (Picker)sender;

        if (picker.SelectedIndex != -1)
        {
            // Picker index 0 stores 1 and index 2 stores 3, the inverse of the constructor's minus
            // one.
            int index = picker.SelectedIndex <= 0 ? 1 : picker.SelectedIndex + 1;
            DB.DBUpdate<object>.UpdateUserSettings("StartView", index.ToString());
        }
    }
}
