using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Models
{
    /// <summary>
    /// A job agent: a saved search on a job exchange (kept in JobExchanges.json)
    /// </summary>
    public class JobAgent : BaseViewModel
    {
        /// <summary>
        /// Only Url raises a change notification; Id, Description and JobsExchange change silently.
        /// JobsExchange starts as an empty instance rather than null.
        /// </summary>
        string url;

        /// <summary>Job agent id</summary>
        public int Id { get; set; }

        /// <summary>Address of the search</summary>
        public string Url
        {
            get => url;
            set
            {
                url = value;
                OnPropertyChanged(nameof(Url));
            }
        }

        /// <summary>Description of the search</summary>
        public string Description { get; set; }

        /// <summary>The job exchange the search runs on</summary>
        public JobsExchange JobsExchange { get; set; } = new();
    }
}
