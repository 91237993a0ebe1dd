/*
 * Loads the stored user settings when the page is built, hands that one settings object to the
 * colour picker and PDF background controls placed in the page's layouts, and saves it back to
 * storage when the page goes away.
 */
using ResumeManagerApp.Code.Cv.Code.DataAccess;
using ResumeManagerApp.Code.Cv.Code.Models;
using ResumeManagerApp.Code.Cv.Resx;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Microsoft.Maui.Controls;
using ResumeManagerApp.Code.Cv.Code.Controls;

namespace ResumeManagerApp.Code.Cv.Views;

public partial class SettingsPageCv : ContentPage
{
	#region Properties
	public UserSettings Settings { get; set; } = new();
	#endregion


	#region Constructor

	public SettingsPageCv()
	{
		InitializeComponent();

		Settings = Json.GetUserSettings();


        // Both controls receive the same Settings instance that OnDisappearing later saves.
        ColorPicker = new ColorPickerContent(Settings);
		PdfBackground = new PdfBackgroundContent(Settings);

        StackLayoutColorPicker.Children.Add(ColorPicker);
        StackLayoutBackgroundsPicker.Children.Add(PdfBackground);

        BindingContext = this;
    }
    #endregion

    #region Methods

	public ColorPickerContent ColorPicker { get; set; }

	public PdfBackgroundContent PdfBackground { get; set; }


    protected override void OnDisappearing()
	{
		base.OnDisappearing();
		if (Settings is not null)
		{
			// Without this line, the City value loaded in the constructor would overwrite the
			// newer stored one.
			Settings.City = Json.GetUserSettings().City; // the place the CV page saved meanwhile
			Json.SaveUserSettings(Settings);
		}
	}
    #endregion

};
