/*
 * Loads an HTML help file bundled with the app in the current culture's language and shows it on
 * the page.
 */
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Maui.Storage;



namespace ResumeManagerApp.Code.Views;

public partial class HelpPage : ContentPage
{
    public HelpPage()
    {
        this.InitializeComponent();

        string tlSystemCultureISOLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        string currentHelpfile = "";

        // Only German gets its own file; any other language, English included, falls back to
        // HelpEN.html.
        switch (tlSystemCultureISOLanguage)
        {
            case "de":
                currentHelpfile = "HelpDE.html";
                break;
            case "en":
                currentHelpfile = "HelpEN.html";
                break;
            default:
                currentHelpfile = "HelpEN.html";
                break;
        }

        // Result waits synchronously for the package file to open before the text is read.
        using var stream = FileSystem.OpenAppPackageFileAsync(currentHelpfile);
        using var reader = new StreamReader(stream.Result, Encoding.UTF8);

        this.Html.Html = reader.ReadToEnd();
    }
}
