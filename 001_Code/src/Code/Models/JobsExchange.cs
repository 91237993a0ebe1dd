using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Models
{
    /// <summary>
    /// A job exchange (job board)
    /// </summary>
    public class JobsExchange : BaseViewModel
    {
        /// <summary>
        /// Only Name raises a change notification; Id and Domain change silently.
        /// </summary>
        string name;

        /// <summary>Job exchange id</summary>
        public int Id { get; set; }

        /// <summary>Name (host) of the job exchange</summary>
        public string Name
        {
            get => name;
            set
            {
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>Top level domain the job exchange serves: de, at, ch or com</summary>
        public string Domain { get; set; }
    }
}
