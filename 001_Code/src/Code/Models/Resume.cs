// Ignore Spelling: Api Sqlite

using ResumeManagerApp.Code.ViewModels;



namespace ResumeManagerApp.Code.Models
{
    /// <summary>
    /// Resume entry linked to a firm by FirmId. The id properties are plain integers, while every
    /// string and date property calls OnPropertyChanged with its own name on each set, without
    /// comparing old and new values.
    /// </summary>
    public class Resume : BaseViewModel
    {
        DateTime dateResume;
        /// <summary>
        /// Backing fields for the notifying properties. They all start as null, so their getters
        /// return null until a value is assigned.
        /// </summary>
        string dateStart, comment, resumeTitle, referenceNumber,
                url, site, salary;

        public int Id { get; set; }
        public int FirmId { get; set; }
        public int CPId { get; set; }
        public int StateId { get; set; }
        public string Title
        {
            get => resumeTitle;
            set
            {
                resumeTitle = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        public string ReferenceNumber
        {
            get => referenceNumber;
            set
            {
                referenceNumber = value;
                OnPropertyChanged(nameof(ReferenceNumber));
            }
        }
        public string Url
        {
            get => url;
            set
            {
                url = value;
                OnPropertyChanged(nameof(Url));
            }
        }
        public string Site
        {
            get => site;
            set
            {
                site = value;
                OnPropertyChanged(nameof(Site));
            }
        }
        public string Salary
        {
            get => salary;
            set
            {
                salary = value;
                OnPropertyChanged(nameof(Salary));
            }
        }
        public string DateStart
        {
            // The stored text is kept as given, and only the getter strips the text "00:00:00"
            // wherever it occurs, then trims. A value made of a date, a space and a midnight time
            // therefore reads as the date alone, and a null value stays null through the
            // null-conditional call.
            get => dateStart?.Replace("00:00:00", string.Empty).Trim();
            set
            {
                dateStart = value;
                OnPropertyChanged(nameof(DateStart));
            }
        }
        /// <summary>
        /// Unlike DateStart, this is a DateTime, so it is never null and defaults to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DateResume
        {
            get => dateResume;
            set
            {
                dateResume = value;
                OnPropertyChanged(nameof(DateResume));
            }
        }
        public string Comment
        {
            get => comment;
            set
            {
                comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }
    }
}
