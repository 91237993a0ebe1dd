using Newtonsoft.Json;
using Microsoft.Maui.Controls.Xaml;
using ResumeManagerApp.Code.Data;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.Services.Maui;
using ResumeManagerApp.Code.ViewModels;
using ResumeManagerApp.Code.Views.Popups;
#if ANDROID
using Android.Widget;
using Android.Views.InputMethods;
#endif
#if IOS
using UIKit;
using Foundation;
#endif
namespace ResumeManagerApp.Code.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeResumePage : ContentPage
    {
        public VMChangeResumePage ViewModel { get; set; }      


    }
}
