/*
 * Runs a three-step welcome popup whose message and button visibility follow the Screen counter.
 * The two navigation handlers move the counter down or up and redraw the matching step, and the OK
 * handler closes the popups.
 */
using Microsoft.Maui.Controls.Xaml;
using Mopups.Pages;
using Mopups.Services;
using ResumeManagerApp.Code.Resx;
using System;

namespace ResumeManagerApp.Code.Views.PopUps;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DisplayFirstAppStartPopUpPage : PopupPage
{
    /// <summary>
    /// Current welcome step, from 1 to 3; both navigation handlers change it before picking which
    /// step to show.
    /// </summary>
    public int Screen { get; set; } = 1;

    public DisplayFirstAppStartPopUpPage()
	{
		InitializeComponent();

        TxtMessage.Text = string.Format(AppResource.AppWellcomePopUpMessage1, Microsoft.Maui.ApplicationModel.AppInfo.Name);

        BtnOK.Text = string.Format(AppResource.AppWellcomePopUpButton);

        // Making the page its own binding context lets XAML bindings read Screen.
        BindingContext = this;
    }

	private void BtnOK_Clicked(object sender, EventArgs e)
	{
        // Passing true animates the closing of every popup on the Mopups stack, not just this
        // page.
        MopupService.Instance.PopAllAsync(true);
    }

    private void BtnGoForward_Clicked(object sender, EventArgs e)
    {
        // Steps back: going from 3 to 2 hides OK and shows both navigation buttons; going from 2
        // to 1 hides this button and restores the first message.
        Screen--;

        BtnOK.IsVisible = false;

        if (Screen == 1)
        {
            this.BtnGoForward.IsVisible = false;
            this.BtnOK.IsVisible = false;

            TxtMessage.Text = string.Format(AppResource.AppWellcomePopUpMessage1, Microsoft.Maui.ApplicationModel.AppInfo.Name);
        }
        if (Screen == 2)
        {
            this.BtnGoForward.IsVisible = true;
            this.BtnGoAhead.IsVisible = true;
            this.BtnOK.IsVisible = false;

            TxtMessage.Text = AppResource.AppWellcomePopUpMessage2;
        }
    }

    private void BtnGoAhead_Clicked(object sender, EventArgs e)
    {
        BtnGoForward.IsVisible = true;

        // Steps forward: going from 1 to 2 shows both navigation buttons; going from 2 to 3 hides
        // this button and shows OK.
        Screen++;

        if (Screen == 2)
        {
            this.BtnGoForward.IsVisible = true;
            this.BtnGoAhead.IsVisible = true;
            this.BtnOK.IsVisible = false;

            TxtMessage.Text = AppResource.AppWellcomePopUpMessage2;
        }
        if (Screen == 3)
        {
            this.BtnGoAhead.IsVisible = false;
            this.BtnOK.IsVisible = true;

            TxtMessage.Text = AppResource.AppWellcomePopUpMessage3;
        }
    }
}
