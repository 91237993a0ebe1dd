/*
 * Shows a popup that asks whether to rate the app and binds the page to itself so its XAML buttons
 * reach the two commands. Either answer writes an AppReviewDays setting through DBUpdate on a
 * background task, and the yes path also opens the given URL.
 */
using System.Threading.Tasks;
using ResumeManagerApp.Code.DB;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Resx;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Mopups.Pages;
using System;
using System.Windows.Input; 

namespace ResumeManagerApp.Code.Views.PopUps
{
    public partial class AppRatingPopUpPage : PopupPage
    {
        #region COMMANDBINDINGS

        public string Message { get; set; }

        /// <summary>
        /// The URL comes in as the command parameter. A null or empty URL writes no setting and
        /// opens nothing.
        /// </summary>
        public ICommand ClickYesCommand => new Command<string>(async (url) =>
        {
            try
            {
                await Task.Factory.StartNew(() => 
                {
                    if (!string.IsNullOrEmpty(url))
                    {
                        // The setting is stored before the browser is asked to open the URL.
                        DBUpdate<object>.UpdateAppSettings(new AppSetting { Name = "AppReviewDays", Value = -1 });
                        Browser.OpenAsync(url);
                    }
                });
            }
            catch (Exception)
            {
            }
        });

        public ICommand ClickNoCommand => new Command(async () =>
        {
            try
            {
                await Task.Factory.StartNew(() => 
                {
                    // Stores 30, where the yes path stores -1.
                    DBUpdate<object>.UpdateAppSettings(new AppSetting { Name = "AppReviewDays", Value = 30 });
                });
            }
            catch (Exception)
            {
                throw;
            }
        });
        #endregion COMMANDBINDINGS

        public AppRatingPopUpPage()
        {
            InitializeComponent();
            // Binding to itself lets the XAML bind straight to Message and both command
            // properties.
            this.BindingContext = this;
        }
    }
}
