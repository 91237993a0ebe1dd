using System.Collections.ObjectModel;
using System.Globalization;
using Microsoft.Maui.ApplicationModel.Communication;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Interfaces;
using ResumeManagerApp.Code.Mailers;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.ViewModels
{
    /// <summary>
    /// View model of the cover letter page: the letter of an application (header, body, footer) in the user's language,
    /// the saved cover letter texts, and sending the application
    /// </summary>
    public class VMCoverLetterPage : BaseViewModel
    {
        private readonly IMailer mailer;
        private readonly List<EmailAttachment> attachments;
        private string coverLetterHeader;
        private string coverLetterBody;
        private string coverLetterFooter;
        private ObservableCollection<string> files = [];
        private int selectedIndex = -1;

        /// <summary>
        /// Writes the letter of the application with the mailer of the user's language
        /// </summary>
        /// <param name="resumeDetails">The application</param>
        /// <param name="attachments">Files sent with it</param>
        public VMCoverLetterPage(ResumeDetails resumeDetails, List<EmailAttachment> attachments)
        {
            ResumeObj = resumeDetails;
            this.attachments = attachments ?? [];
            mailer = MailerOfUserLanguage();
            CoverLetterHeader = mailer.GenerateCLHeader(resumeDetails);
            Placeholder = mailer.GenerateCLBody();
            CoverLetterBody = string.Empty;
            CoverLetterFooter = mailer.GenerateCLFooter(resumeDetails);
        }

        /// <summary>
        /// The mailer of the user's language, English where the app has none
        /// </summary>
        public static IMailer MailerOfUserLanguage() => CultureInfo.CurrentCulture.TwoLetterISOLanguageName switch
        {
            "de" => new MailerDE(),
            "it" => new MailerIT(),
            "fr" => new MailerFR(),
            "es" => new MailerES(),
            _ => new MailerEN()
        };

        /// <summary>
        /// Folder of the saved cover letter texts
        /// </summary>
        public static string CoverLettersDirectory => Directory.CreateDirectory(Path.Combine(FileSystem.Current.AppDataDirectory, "CoverLetters")).FullName;

        /// <summary>
        /// The application
        /// </summary>
        public ResumeDetails ResumeObj { get; set; }

        /// <summary>
        /// Sender, recipient, subject and salutation
        /// </summary>
        public string CoverLetterHeader
        {
            get => coverLetterHeader;
            set
            {
                coverLetterHeader = value;
                OnPropertyChanged(nameof(CoverLetterHeader));
            }
        }

        /// <summary>
        /// The user's own text
        /// </summary>
        public string CoverLetterBody
        {
            get => coverLetterBody;
            set
            {
                coverLetterBody = value;
                OnPropertyChanged(nameof(CoverLetterBody));
            }
        }

        /// <summary>
        /// Salary, start date and greeting
        /// </summary>
        public string CoverLetterFooter
        {
            get => coverLetterFooter;
            set
            {
                coverLetterFooter = value;
                OnPropertyChanged(nameof(CoverLetterFooter));
            }
        }

        /// <summary>
        /// What the empty body shows
        /// </summary>
        public string Placeholder { get; set; }

        /// <summary>
        /// Names of the saved cover letter texts, the last saved first
        /// </summary>
        public ObservableCollection<string> Files
        {
            get => files;
            set
            {
                files = value;
                OnPropertyChanged(nameof(Files));
                OnPropertyChanged(nameof(IsPickerVisible));
            }
        }

        /// <summary>
        /// Index of the loaded text in Files
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                selectedIndex = value;
                OnPropertyChanged(nameof(SelectedIndex));
            }
        }

        /// <summary>
        /// Whether there are saved texts to choose from
        /// </summary>
        public bool IsPickerVisible => Files.Count > 0;

        /// <summary>
        /// Saves a cover letter text under a name
        /// </summary>
        /// <param name="name">Name of the text</param>
        /// <param name="text">The text</param>
        public static Task SaveFile(string name, string text) => File.WriteAllTextAsync(Path.Combine(CoverLettersDirectory, name + ".txt"), text);

        /// <summary>
        /// Lists the saved texts and loads the last saved one into the body
        /// </summary>
        public void LoadLastFile()
        {
            Files = [.. new DirectoryInfo(CoverLettersDirectory).GetFiles("*.txt")
                .OrderByDescending(f => f.LastWriteTimeUtc)
                .Select(f => Path.GetFileNameWithoutExtension(f.Name))];

            if (Files.Count > 0 && string.IsNullOrEmpty(CoverLetterBody))
            {
                CoverLetterBody = File.ReadAllText(Path.Combine(CoverLettersDirectory, Files[0] + ".txt"));
                SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Loads a saved text into the body
        /// </summary>
        /// <param name="name">Name of the text</param>
        public async Task LoadFile(string name)
        {
            string path = Path.Combine(CoverLettersDirectory, name + ".txt");
            if (File.Exists(path))
            {
                CoverLetterBody = await File.ReadAllTextAsync(path);
                SelectedIndex = Files.IndexOf(name);
            }
        }

        /// <summary>
        /// Deletes a saved text
        /// </summary>
        /// <param name="name">Name of the text</param>
        public Task DeleteFile(string name)
        {
            File.Delete(Path.Combine(CoverLettersDirectory, name + ".txt"));
            Files.Remove(name);
            OnPropertyChanged(nameof(IsPickerVisible));
            SelectedIndex = -1;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the application (the whole letter with the attachments) to the firm and marks it sent
        /// </summary>
        public Task SendResume()
        {
            mailer.SendMailResume(CoverLetterHeader + CoverLetterBody + Environment.NewLine + Environment.NewLine + CoverLetterFooter, ResumeObj, attachments);
            DBUpdate<object>.UpdateResumeState(ResumeObj.ID, (int)DBEnums.EnumResumeState.posjet_instituciji);
            ResumeObj.StateId = (int)DBEnums.EnumResumeState.posjet_instituciji;
            return Task.CompletedTask;
        }
    }
}
