using Microsoft.Maui.Controls.Xaml;
using ResumeManagerApp.Code.Commands;
using ResumeManagerApp.Code.Diagnostics;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResumeDetailsPage : ContentPage
    {
    }
}
