namespace ResumeManagerApp.Code.Views;

public partial class AddResumeWizardPage : ContentPage
{
}
