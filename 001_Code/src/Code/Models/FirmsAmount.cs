// Ignore Spelling: Api

using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Models
{
    /// <summary>
    /// Per-firm summary row. FirmId, FirmName, Amount and IsHaveComments are plain auto-properties,
    /// while FirmComment and IsExpanded call OnPropertyChanged on every set so bound views follow
    /// comment edits and expanded state.
    /// </summary>
    public class FirmsAmount : BaseViewModel
    {
        private string firmComment;
        private bool isExpanded;

        public int FirmId { get; set; }
        public string Amount { get; set; }
        public string FirmName { get; set; }
        public bool IsHaveComments { get; set; }
        /// <summary>
        /// Starts as an empty list, so it can be enumerated without a null check unless it is
        /// reassigned to null.
        /// </summary>
        public List<FirmApplication> FirmApplications { get; set; } = [];
        public string FirmComment
        {
            get => firmComment;
            set
            {
                firmComment = value;
                OnPropertyChanged(nameof(FirmComment));
            }
        }
        public bool IsExpanded
        {
            get => isExpanded;
            set
            {
                isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
            }
        }
    }
}
