namespace Ralrinor.LicenseManager;

/// <summary>
/// Global access to LicenseManager without DI
/// </summary>
public static class LMan
{
    public static ILSRLicManager Instance { get; private set; }

    public static void Initialize(ILSRLicManager instance)
    {
        // No null check; a later call replaces the earlier instance.
        Instance = instance;
    }

}
