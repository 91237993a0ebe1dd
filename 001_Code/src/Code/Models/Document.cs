// Ignore Spelling: Sqlite

using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Models
{

    /// <summary>
    /// Document tied to a resume through ResumeId. FileName and the two visibility flags call
    /// OnPropertyChanged with their own name so bound views refresh, while Id, ResumeId and Date
    /// are plain auto-properties that notify nothing.
    /// </summary>
    public class Document : BaseViewModel
    {
        string fileName;
        bool isControlVisible;
        bool isAddButtonVisible;

        public Document()
        {
        }

        public int Id { get; set; }
        public int ResumeId { get; set; }
        public string FileName
        {
            get => fileName;
            set
            {
                fileName = value;
                OnPropertyChanged(nameof(FileName));
            }
        }
        public DateTime Date { get; set; }

        /// <summary>
        /// Each notifying setter raises the notification on every assignment, even when the new
        /// value equals the old one, since no comparison is made.
        /// </summary>
        public bool IsControlVisible
        {
            get => isControlVisible;
            set
            {
                isControlVisible = value;
                OnPropertyChanged(nameof(IsControlVisible));
            }
        }
        public bool IsAddButtonVisible
        {
            get => isAddButtonVisible;
            set
            {
                isAddButtonVisible = value;
                OnPropertyChanged(nameof(IsAddButtonVisible));
            }
        }
    }
}
