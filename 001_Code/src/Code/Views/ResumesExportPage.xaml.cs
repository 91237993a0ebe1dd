/*
 * Lets the user choose a year and a set of resume columns, previews each chosen column with the
 * first resume's value, and exports the chosen columns to Excel. Picking a column in PickerColumns
 * appends its database column names to ViewModel.DBColumns, appends the picker text to PageColumns
 * and adds a preview row to StackContent. A row's delete button undoes all three, matching them by
 * the localized column header stored as AutomationId. Changing the year builds a new ViewModel
 * that keeps DBColumns and redraws the preview in PageColumns order. The export button calls the
 * ViewModel and offers to open the written file.
 */
using Microsoft.Maui.Graphics.Text;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Resx;
using ResumeManagerApp.Code.ViewModels;
using Fenlemex.Api.Code;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Syncfusion.Maui.PdfViewer;
using ResumeManagerApp.Code.Models;
using StackLayout = Microsoft.Maui.Controls.StackLayout;
using Color = Microsoft.Maui.Graphics.Color;
using Label = Microsoft.Maui.Controls.Label;
using ImageButton = Microsoft.Maui.Controls.ImageButton;
using Microsoft.Maui.Controls;

namespace ResumeManagerApp.Code.Views;

public partial class ResumesExportPage : ContentPage
{
    public ResumesExportPage()
    {
        InitializeComponent(); // Designer

        AddYears(); // Fyller i tillgängliga år för urval

        // Förifyller pickern med värden för urval
        PickerColumns.ItemsSource = VMResumesExportPage.AddPickerItems();
        // Index 0 is the neutral entry: the column handler acts only when SelectedIndex is above
        // 0, so it adds nothing at start.
        PickerColumns.SelectedIndex = 0;

        // Bindings declared in the XAML resolve against this page's own properties, such as
        // PageColumns and ViewModel.
        BindingContext = this;
    }

    /// <summary>
    /// Tar emot de valda kolumner som ska exporteras - fylls i på denna views pickers och presenteras 
    /// på denna view i samma ordning som användaren har valt de
    /// </summary>
    public List<string> PageColumns { get; set; } = new List<string>();
    public VMResumesExportPage ViewModel { get; set; }

    /// <summary>
    ///  Fyller i årspickern med värden för de år som finns i aktuell databas
    /// </summary>
    private void AddYears()
    {
        // Only the first two entries of the returned array are read, as two candidate years where
        // 0 means no year.
        int[] yearList = DBSelect<object>.SelectMinYearResumes();
        // A ViewModel for the current year is created first, so ViewModel is set even when the
        // early return below fires and the year picker stays empty.
        ViewModel = new VMResumesExportPage(DateTime.Now.Year);
        if (yearList[0] == 0 && yearList[1] == 0) { return; }

        // Example: {2022, 2023} adds "2022" and "2023", selects index 1 and loads the ViewModel
        // for 2023.
        if (yearList[0] > 0 && yearList[1] > 0)
        {
            PickerYear.Items.Add($"{yearList[0]}");
            PickerYear.Items.Add($"{yearList[1]}");
            PickerYear.SelectedIndex = 1;
            PickerYear.IsEnabled = true;
            ViewModel = new VMResumesExportPage(yearList[1]);
        }
        else
        {
            // In this branch at most one of the two values is positive, and that year alone is
            // added and given to the ViewModel.
            if (yearList[0] > 0)
            {
                PickerYear.Items.Add($"{yearList[0]}");
                PickerYear.SelectedIndex = 0;
                PickerYear.IsEnabled = true;
                ViewModel = new VMResumesExportPage(yearList[0]);
            }
            if (yearList[1] > 0)
            {
                PickerYear.Items.Add($"{yearList[1]}");
                PickerYear.SelectedIndex = 1;
                PickerYear.IsEnabled = true;
                ViewModel = new VMResumesExportPage(yearList[1]);
            }
        }
    }

    /// <summary>
    /// Tar emot index för den picker som användaren har valt i, i förhållande till arrayrananden
    /// som fylls i hos ViewModel
    /// </summary>
    private void AddColumnsToListView(int selectedIndex)
    {
        // selectedIndex follows the PickerColumns order 1 to 7. Index 0 or any other value falls
        // to default and returns without adding a row.
        IEnumerable<string> column = Enumerable.Empty<string>();
        switch (selectedIndex)
        {
            case 1:
                // Take(1) keeps only the first resume's value as the preview. With no resumes, the
                // sequence is empty and the row shows only its header.
                column = ViewModel.Resumes.Select(r => r.DateResume).ToList().Take(1);
                AddToDataSource(column, AppResource.ResumeExportStrDate);
                break;
            case 2:
                column = ViewModel.Resumes.Select(r => r.ResumeTitle).ToList().Take(1);
                AddToDataSource(column, AppResource.ResumeExportStrSubject);
                break;
            case 3:
                column = ViewModel.Resumes.Select(r => r.FirmName).ToList().Take(1);
                AddToDataSource(column, AppResource.ResumeExportStrCompany);
                break;
            case 4:
                column = ViewModel.Resumes.Select(r => r.City).ToList().Take(1);
                AddToDataSource(column, AppResource.ResumeExportStrCity);
                break;
            case 5:
                // One preview row stands for contact details, while the column handler adds four
                // contact database columns for this choice.
                column = ViewModel.Resumes.Select(r => r.ContactPersonFullName).ToList().Take(1);
                AddToDataSource(column, AppResource.ResumeExportStrContactDetails);
                break;
            case 6:
                column = ViewModel.Resumes.Select(r => r.Salary).ToList().Take(1);
                AddToDataSource(column, AppResource.ResumeExportStrSalary);
                break;
            case 7:
                column = ViewModel.Resumes.Select(r => r.ResumeState).ToList().Take(1);
                AddToDataSource(column, AppResource.ResumeExportStrAppStatus);
                break;
            default:
                return;
        }
    }

    /// <summary>
    /// Lägger till kolumnrubrik och kolumndata i vyn och från urvalet av pickern
    /// </summary>
    private void AddToDataSource(IEnumerable<string> column, string columnName)
    {
        // Skapa och fylla i en stacklayout med kolumndata
        StackLayout stackLayout = new StackLayout
        {
            AutomationId = columnName,
            Orientation = StackOrientation.Horizontal,
            Margin = new Thickness(0, 3)
        };

        // The button and the row carry the same AutomationId (the header text), which
        // ImgButtonDelete_Clicked uses to find the row to remove.
        ImageButton imgButton = new ImageButton
        {
            Source = ImageSource.FromFile("delete.svg"),
            Style = new Style(typeof(ImageButton)) { BaseResourceKey = "styleImageButton" },
            AutomationId = columnName,
            HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.Start,
            WidthRequest = 25,
            HeightRequest = 25,
            Margin = new Thickness(5, -2, 5, 0),
            BackgroundColor = Color.Parse("Transparent")
        };
        imgButton.Clicked += ImgButtonDelete_Clicked;
        stackLayout.Children.Add(imgButton);

        // Skapa labels med kolumndata och kolumnrubriker
        var children = stackLayout.Children;
        Label label = new Label
        {
            BackgroundColor = Color.Parse("Transparent"),
            Style = new Style(typeof(Label)) { BaseResourceKey = "styleLabel" },
            Text = columnName,
            Margin = new Thickness(0, 0, -10, 0),
            FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold,
            WidthRequest = 130,
        };
        children.Add(label);

        // On any exception, the row is not added and the export button's visibility is left
        // unchanged.
        try
        {
            Style styleLabel = new Style(typeof(Label)) { BaseResourceKey = "styleLabel" };

            // Count() and ToArray() enumerate the sequence again on each pass. Because of Take(1),
            // the loop runs at most once.
            for (int j = 0; j < column.Count(); j++)
            {
                var col = column.ToArray()[j];
                children = stackLayout.Children;
                label = new Label
                {
                    Style = styleLabel,
                    Text = col,
                    Margin = new Thickness(0, 0, 10, 0),
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontAttributes = Microsoft.Maui.Controls.FontAttributes.Bold,
                    MaxLines = 2
                };
                children.Add(label);
            }
            // The row is appended at the end, so the preview order matches the order in which
            // columns were picked.
            StackContent.Children.Add(stackLayout);
            SetButtonVisible();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Tar bort databaskolumnen för det valda kolumnnamnet från de exporterbara kolumnerna
    /// </summary>
    private void RemoveColumns(string item)
    {
        // Each header maps back to the same database names that PickerColumns_SelectedIndexChanged
        // inserted. item must equal the localized string exactly.
        if (item.Equals(AppResource.ResumeExportStrDate))
            ViewModel.DBColumns.Remove("tbl_resumes.DateResume");

        if (item.Equals(AppResource.ResumeExportStrSubject))
            ViewModel.DBColumns.Remove("tbl_resumes.Title");

        if (item.Equals(AppResource.ResumeExportStrCompany))
            ViewModel.DBColumns.Remove("tbl_firms.Name");

        if (item.Equals(AppResource.ResumeExportStrCity))
            ViewModel.DBColumns.Remove("tbl_firms.City");

        if (item.Equals(AppResource.ResumeExportStrContactDetails))
        {
            // Contact details were added as a group of four names, so all four are removed
            // together.
            ViewModel.DBColumns.Remove("tbl_contact_persons.Salutation");
            ViewModel.DBColumns.Remove("tbl_contact_persons.LastName");
            ViewModel.DBColumns.Remove("tbl_contact_persons.Phone");
            ViewModel.DBColumns.Remove("tbl_contact_persons.EMail");
        }

        if (item.Equals(AppResource.ResumeExportStrSalary))
            ViewModel.DBColumns.Remove("tbl_resumes.Salary");

        if (item.Equals(AppResource.ResumeExportStrAppStatus))
            ViewModel.DBColumns.Remove("tbl_resumes.State_Id");
    }

    /// <summary>
    /// Återställer knappen för export av innehåll efter borttagning av kolumn i förhandsgranskningen
    /// </summary>
    private void SetButtonVisible()
    {
        // The export button is shown only while at least one preview row exists.
        BtnExport.IsVisible = StackContent.Children.Count <= 0 ? false : true;
    }
    
    /// <summary>
    /// Väljer alla kolumner i pickern en i taget så att samtliga läggs till för export
    /// </summary>
    private void LoadColumnsOnStartUp()
    {
        Picker picker = PickerColumns;
        // The handler is called directly for indexes 1 to 7, so every column is added in picker
        // order. Columns already present are skipped by its Contains checks.
        for (int i = 1; i <= 7; i++)
        {
            picker.SelectedIndex = i;
            PickerColumns_SelectedIndexChanged(picker, null);
        }
        // Index 0 is ignored by the handler, so resetting adds nothing.
        picker.SelectedIndex = 0; // Åter till startläget
    }

    private async void BtnExport_Clicked(object sender, EventArgs e)
    {
        Alert alert;
        try
        {
            // A false result shows nothing. Only an exception thrown here reaches the catch below.
            if (ViewModel.ExportDataToExcel())
            {
                alert = new Alert();
                alert.WithTwoButtons(
                    new Command(() => { alert.Popup.IsOpen = false; }),
                    new Command(async () =>
                    {
                        alert.Popup.IsOpen = false;
                        await Launcher.OpenAsync(new OpenFileRequest { File = new ReadOnlyFile(ViewModel.Path) });
                    }),
                    AppResource.ResumeExportAlertCaption,  // Caption
                    AppResource.ResumeExportAlertMessage, // Message
                    AppResource.ResumeExportNo, // Text knapp 1
                    AppResource.ResumeExportYes); // Text knapp 2
            }
        }
        catch (Exception ex)
        {
            // The exception message is shown to the user under the export caption.
            await DisplayAlert(AppResource.ResumeExportAlertCaption, ex.Message, "OK");
        }
    }
    private void PickerColumns_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Index 0 and any index above 7 leave isChanged false, so nothing changes.
        Picker picker = sender as Picker;
        bool isChanged = false;
        if (picker.SelectedIndex > 0)
        {
            switch (picker.SelectedIndex)
            {
                case 1: // Datum
                    if (!ViewModel.DBColumns.Contains("tbl_resumes.DateResume"))
                    {
                        // Inserting at Count appends to the list, so the exported columns follow
                        // the order of selection.
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_resumes.DateResume");
                        isChanged = true;
                    }
                    break;
                case 2: // Ärende
                    if (!ViewModel.DBColumns.Contains("tbl_resumes.Title"))
                    {
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_resumes.Title");
                        isChanged = true;
                    }
                    break;
                case 3: // Företag
                    if (!ViewModel.DBColumns.Contains("tbl_firms.Name"))
                    {
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_firms.Name");
                        isChanged = true;
                    }
                    break;
                case 4: // Stad
                    if (!ViewModel.DBColumns.Contains("tbl_firms.City"))
                    {
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_firms.City");
                        isChanged = true;
                    }
                    break;
                case 5: // Kontakt
                    // Only Salutation is checked as the key for the group of four contact columns,
                    // which are then appended in the order Salutation, LastName, Phone, EMail.
                    if (!ViewModel.DBColumns.Contains("tbl_contact_persons.Salutation"))
                    {
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_contact_persons.Salutation");
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_contact_persons.LastName");
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_contact_persons.Phone");
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_contact_persons.EMail");
                        isChanged = true;
                    }
                    break;
                case 6: // Lön
                    if (!ViewModel.DBColumns.Contains("tbl_resumes.Salary"))
                    {
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_resumes.Salary");
                        isChanged = true;
                    }
                    break;
                case 7: // Status
                    if (!ViewModel.DBColumns.Contains("tbl_resumes.State_Id"))
                    {
                        ViewModel.DBColumns.Insert(ViewModel.DBColumns.Count, "tbl_resumes.State_Id");
                        isChanged = true;
                    }
                    break;
            }

            // Picking a column that is already chosen leaves isChanged false, so no duplicate
            // preview row or PageColumns entry is added.
            if (isChanged)
            {
                AddColumnsToListView(picker.SelectedIndex);
                // PageColumns stores the picker text. The delete handler looks this text up by the
                // AppResource header, and the year handler looks it up in PickerColumns.Items, so
                // the picker text needs to equal those headers.
                PageColumns.Insert(PageColumns.Count, $"{picker.SelectedItem}");
            }
        }
    }

    private void PickerYear_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The year picker holds years as text, such as "2023", which is converted back to an int.
        int year = Convert.ToInt32((sender as Picker).SelectedItem);
        // The old DBColumns list is carried over, so the chosen export columns survive the change
        // of year.
        ViewModel = new VMResumesExportPage(year) { DBColumns = ViewModel.DBColumns };
        // The preview is rebuilt from PageColumns with the new ViewModel's resumes, so each row
        // shows the first value for the new year.
        StackContent.Children.Clear();
        foreach (string column in PageColumns)
        {
            AddColumnsToListView(PickerColumns.Items.IndexOf(column));
        }
    }

    #region Eventhandler

    /// <summary>
    /// Låter användaren välja ett kolumnnamn som den inte längre vill exportera
    /// Kolumnnamnet plockas ut ur listan PageColumns
    /// </summary>
    private void ImgButtonDelete_Clicked(Object s, EventArgs e)
    {
        ImageButton btn = s as ImageButton;
        string columnName = btn.AutomationId;

        // PageColumns, the preview row and DBColumns are all updated, which keeps the three in
        // step.
        int index = PageColumns.IndexOf(columnName);
        PageColumns.RemoveAt(index);

        // The row is found by the AutomationId it shares with its delete button.
        index = StackContent.Children.IndexOf(StackContent.Children.Where(b => b.AutomationId.Equals(columnName)).FirstOrDefault());
        StackContent.Children.RemoveAt(index);

        RemoveColumns(columnName);

        SetButtonVisible();

        // The picker returns to the neutral entry, so picking the same column again counts as a
        // change and re-adds it.
        PickerColumns.SelectedIndex = 0;
    }

    #endregion
}
