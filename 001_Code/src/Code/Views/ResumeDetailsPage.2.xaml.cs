using Microsoft.Maui.Controls.Xaml;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views
{
    public partial class ResumeDetailsPage : ContentPage
    {
    }
}
