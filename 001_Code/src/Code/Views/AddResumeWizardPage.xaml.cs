/*
 * Registers a bindable boolean property on the wizard page so markup or bindings can set it.
 */
using ResumeManagerApp.Code.ViewModels;
using Microsoft.Maui.Controls;

namespace ResumeManagerApp.Code.Views;

public partial class AddResumeWizardPage : ContentPage
{
    /// <summary>
    /// Defaults to false and binds one-way, so source values reach the page but changes on the page
    /// are not pushed back.
    /// </summary>
    public static readonly BindableProperty EnableBackButtonOverrideProperty =
        BindableProperty.Create(nameof(EnableBackButtonOverride), typeof(bool), typeof(AddResumeWizardPage), false,
            BindingMode.OneWay);
}
