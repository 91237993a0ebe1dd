namespace ResumeManagerApp.Code;

/// <summary>
/// Keys of the settings the app keeps in <see cref="Microsoft.Maui.Storage.Preferences"/>.
/// </summary>
public static class GlobalSettings
{
    /// <summary>
    /// Keys of the on/off settings: route calculation, job offer check, interstitial ads.
    /// </summary>
    public static readonly string[] PrefKeysBool = ["CalculateRouteOn", "CheckJobOfferOn", "InterstitialOn"];
}
