// Stand-in for Mopups.Pages.PopupPage: a page shown over the app by MopupService.
namespace Mopups.Pages;

/// <summary>A page shown as a popup over the current page.</summary>
public class PopupPage : ContentPage
{
    /// <summary>Called by <see cref="Services.MopupService"/> when the page is pushed.</summary>
    internal void SendAppearingToPopup() => OnAppearing();

    /// <summary>Called by <see cref="Services.MopupService"/> when the page is popped.</summary>
    internal void SendDisappearingToPopup() => OnDisappearing();
}
