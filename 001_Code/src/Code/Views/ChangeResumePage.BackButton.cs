/*
 * Forwards a physical back-button press to the page's own back handling.
 */
using ResumeManagerApp.Code.Models;
using ResumeManagerApp.Code.ViewModels;

namespace ResumeManagerApp.Code.Views;

public partial class ChangeResumePage : ContentPage
{
    private void PhysicalBackButtonClicked_Handler()
    {
        // The returned bool is ignored here.
        OnBackButtonPressed();
    }
}
