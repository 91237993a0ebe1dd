// Stand-in for Syncfusion.Licensing.SyncfusionLicenseProvider. It accepts a key and never takes any key as valid.
namespace Syncfusion.Licensing;

/// <summary>Registers the Syncfusion licence key.</summary>
public static class SyncfusionLicenseProvider
{
    /// <summary>Accepts <paramref name="licenseKey"/>; no key is valid here, so the licence stays unvalidated.</summary>
    public static void RegisterLicense(string licenseKey)
    {
    }
}
