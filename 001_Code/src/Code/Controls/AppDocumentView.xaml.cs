/*
 * Shows one resume attachment and lets the user add, open or delete it. Each file is stored in a
 * subfolder of the docs directory named after the resume id, and a database row is inserted or
 * deleted along with the file. The control is its own binding context, so the XAML reads Document
 * and the two commands. After an add or delete it calls ExpDocsTapped on the app's
 * ChangeResumePage. Files open by extension: PDFs go to a PdfViewerPage route and Word files go to
 * the system launcher.
 */
using Microsoft.Maui.Controls;
using ResumeManagerApp.Code.Common;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using Fenlemex.Api.Code;
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Maui.Storage;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using System.Windows.Input;
using ResumeManagerApp.Code.Views;

namespace ResumeManagerApp.Code.Controls;

public partial class AppDocumentView : ContentView
{
    public static string DocsDirectory => Functions.GetDocsDirectory();
    /// <summary>
    /// This is a plain auto-property with no change notification, so code that replaces it must
    /// reset BindingContext before the view shows the new object.
    /// </summary>
    public Document Document { get; set; } = new();
    public ICommand? AddCommand { get; private set; }
    public ICommand? DeleteCommand { get; private set; }
    
    public AppDocumentView(Document doc)
    {
        InitializeComponent();
        // The commands are created before BindingContext is set, so the bindings already find them
        // when they first resolve.
        InitCommands();
        Document = doc;
        BindingContext = this;
    }
    private static async void OpenWordFile(string path)
    {
        if (File.Exists(path))
        {
            // This runs only when the file exists; a missing file does nothing.
            await Launcher.OpenAsync(new OpenFileRequest
            {
                File = new ReadOnlyFile(path)
            });
        }
    }
    private static async void OpenPdfFile(string filePath)
    {
        try
        {
            // The path is escaped so that separators and spaces survive as a single query value.
            await Shell.Current.GoToAsync($"PdfViewerPage?filePath={Uri.EscapeDataString(filePath)}");
        }
        catch (IOException)
        {

        }
    }
    private async void AddDoc()
    {
        try
        {
            // Only Android has an entry, limited to PDF, DOC and DOCX MIME types.
            var customFileType = new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
            {
                {DevicePlatform.Android, ["application/pdf", "application/msword", "application/vnd.openxmlformats-officedocument.wordprocessingml.document"]},
            });

            var result = await FilePicker.PickAsync(new PickOptions
            {
                FileTypes = customFileType,
                PickerTitle = AppResource.AddAttachmentSelect
            });

            var currentPath = result?.FullPath;

            // The result is null when the picker is cancelled, and then nothing changes.
            if (result is not null)
            {
                // For example, ResumeId 7 and cv.pdf give DocsDirectory/7/cv.pdf.
                string targetPath = System.IO.Path.Combine(DocsDirectory, Document.ResumeId.ToString(), result.FileName);

                // Само да не дозволи истоимени документи
                if (File.Exists(targetPath))
                {
                    int resId = Document.ResumeId;
                    // A duplicate name replaces Document with a blank one for the same resume, so
                    // the add button shows again instead of the file.
                    Document = new Document { ResumeId = resId, FileName = null, IsControlVisible = false, IsAddButtonVisible = true };

                    BindingContext = this;
                    return;
                }

                Document.IsControlVisible = true;
                Document.FileName = result.FileName;

                if (!Directory.Exists(DocsDirectory + Document.ResumeId.ToString()))
                {
                    Directory.CreateDirectory(DocsDirectory + Document.ResumeId.ToString());
                }
                System.IO.File.Copy(currentPath, targetPath, true);

                // The id returned by the insert is stored so a later delete can target this row.
                Document.Id = DBInsert<object>.InsertResumeDocument(Document);

                ((ChangeResumePage)App.ChangeResumePage).ExpDocsTapped(null, new EventArgs());                
            }
        }
        catch (Exception)
        {
            // On failure the control goes back to its hidden, nameless state, but Id is left as it
            // was.
            Document.IsControlVisible = false;
            Document.FileName = null;
        }
    }
    
    private void DeleteDoc()
    {
        Alert alert = new();
        string filePath = Functions.GetDocsDirectory() + Document.ResumeId.ToString() + "/" + Document.FileName;
        if (Document is not null)
        {
            // Declining only closes the popup. Accepting deletes the database row, then the file,
            // then hides this control.
            alert.WithTwoButtons(
                declineCommand: new Command(() => alert.Popup.IsOpen = false),
                acceptCommand: new Command(() =>
                {
                    alert.Popup.IsOpen = false;

                    DBDelete<object>.DeleteResumeDocument(Document);

                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                    }
                    
                    // The control hides itself because no binding removes it.
                    IsVisible = false;
                    ((ChangeResumePage)App.ChangeResumePage).ExpDocsTapped(null,null);
                }),
                $"{AppResource.DeleteDocPopUpPageCaption}",
                string.Format($"{AppResource.DeleteDocPopUpPage}", Document.FileName),
                AppResource.AddResumeWizardNo,
                AppResource.AddResumeWizardYes
            );
        }
    }
     
    private void OpenDocument(string fileName)
    { 
       try
       {
           if (!string.IsNullOrEmpty(fileName))
           {
               string documentPath = System.IO.Path.Combine(DocsDirectory, Document.ResumeId.ToString(),fileName);
               FileInfo file = new FileInfo(documentPath);
               var fileExtension =  file.Extension;
            
               // The extension is lowercased, so .PDF still matches. Any other extension is
               // ignored.
               switch (fileExtension.ToLower())
               {
                   case ".pdf":
                       OpenPdfFile(documentPath);
                       break;
                   case ".doc":
                   case ".docx":
                       OpenWordFile(documentPath);
                       break;
               }
           }
       }
       catch (Exception)
       {
       }
    }
    
    private void InitCommands()
    {
        AddCommand = new Command(() =>
        {
            // Both commands can always execute.
            AddDoc();
        }, () => true);

        DeleteCommand = new Command(() =>
        {
            DeleteDoc();
        }, () => true);
    }

    private void TapFileName_Tapped(object sender, TappedEventArgs e)
    {
        // Opens whichever file the current Document names.
        OpenDocument(Document.FileName);
    }
}
