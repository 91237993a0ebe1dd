using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SettingsPage : ContentPage
{
    public VMSettingsPage ViewModel { get; set; }

}
