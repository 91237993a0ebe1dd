namespace ResumeManagerApp.Code.Views;

public partial class AddResumeWizardPage : ContentPage
{
    private delegate void ActionResume(int frame);
}
