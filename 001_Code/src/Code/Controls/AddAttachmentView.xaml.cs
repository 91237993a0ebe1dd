/*
 * Lets the user choose a PDF or Word document as an attachment, keeping its full path in FilePath
 * and showing its name in LblFileName. On construction it looks in the local application data
 * folder for a default file named after the current culture, and preselects it if it exists. The
 * delete handler restores the placeholder label and clears the path.
 */
using System.Globalization;
using ResumeManagerApp.Code.Events;
using ResumeManagerApp.Code.Resx;

#nullable disable

namespace ResumeManagerApp.Code.Controls;

public partial class AddAttachmentView
{
    public delegate void AttachmentAddedHandler(object sender, AttachmentAddedEventArgs e);
    public string FilePath { get; set; } = string.Empty;

    public AddAttachmentView()
    {
        InitializeComponent();
        LoadDefaultResumeFile();
    }

    private void LoadDefaultResumeFile()
    {
        var language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        var fileName = AppResource.ResumeGeneratorPage;
        // The language comes from CurrentCulture, but English variants are chosen by
        // CurrentUICulture, so "en-GB" gives CV.pdf while "en-AU" falls through to Resume.pdf.
        switch (language)
        {
            case "en":
                fileName = CultureInfo.CurrentUICulture.Name switch
                {
                    "en-US" or "en-CA" => "Resume.pdf",
                    "en-GB" or "en-IE" or "en-NZ" => "CV.pdf",
                    _ => "Resume.pdf"
                };
                break;
            case "de":
                // German appends ".pdf" to the localized ResumeGeneratorPage string, so the file
                // name follows the translation.
                fileName += ".pdf";
                break;
            case "it":
                fileName = "CurriculumVitae.pdf";
                break;
            case "es":
                fileName = "CV.pdf";
                break;
            case "fr":
                fileName = "CV.pdf";
                break;
            default:
                fileName = "Resume.pdf";
                break;
        }
        var pathAndFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), fileName);
        // When no default file exists, FilePath stays empty and the label keeps its XAML text.
        if (!File.Exists(pathAndFileName)) return;
        FilePath = pathAndFileName;
        LblFileName.Text = fileName;
        LblFileName.HorizontalTextAlignment = TextAlignment.Start;
        LblFileName.Padding = new Thickness(2);
    }

    private async void BtnAddAttachment_Clicked(object sender, EventArgs e)
    {
        var customFileType =
            new FilePickerFileType(
                new Dictionary<DevicePlatform, IEnumerable<string>>
                {
                    { DevicePlatform.Android, new[] { "application/pdf", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" } }
                });
        var result = await FilePicker.PickAsync(new PickOptions
        {
            FileTypes = customFileType,
            PickerTitle = AppResource.AddAttachmentSelect
        });
        // A null result means the picker was cancelled, so the earlier selection is kept.
        if (result == null) return;
        FilePath = result.FullPath;
        LblFileName.Text = result.FileName;
    }

    private void BtnDeleteAttachment_Clicked(object sender, EventArgs e)
    {
        LblFileName.Text = AppResource.AddAttachmentLabel;
        FilePath = string.Empty;
    }
}
