using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views;

public partial class SettingsPage : ContentPage
{

}
