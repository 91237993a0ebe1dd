/*
 * Popup page that displays a given message through bindings to itself, and closes every open popup
 * when OK is tapped.
 */
using Mopups.Services;

namespace ResumeManagerApp.Code.Views.PopUps
{
    public partial class DisplayWeeklyStatisticsPopUpPage
    {
        public string Message { get; set; }

        public DisplayWeeklyStatisticsPopUpPage(string message)
        {
            InitializeComponent();
            Message = message;
            // Assigned after Message, so bindings read the message once; Message's setter raises
            // no change notification.
            BindingContext = this;
        }

        private void BtnOK_Clicked(object sender, EventArgs e)
        {
            if (sender is not null)
                MopupService.Instance.PopAllAsync(true);
        }
    }
}
