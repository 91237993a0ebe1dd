using Newtonsoft.Json;
using Microsoft.Maui.Controls.Xaml;
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;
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
    public partial class ChangeResumePage : ContentPage
    {


    }
}
