/*
 * Holds license settings bound from configuration, along with optional extended settings, and lets
 * returned license info overwrite the product code, name and version.
 */
using LicenseSpring;
using System.Collections.Generic;
using Ralrinor.LicenseManager.Models;
using System.ComponentModel;

namespace Ralrinor.LicenseManager;


public partial class LSRLICConifg
{
    public string ApiKey { get; set; }
    public string SharedKey { get; set; }
    public string ProductCode { get; set; }

    [DisplayName("Application Name")]
    public string AppName { get; set; }

    [DisplayName("Application Version")]
    public string AppVersion { get; set; }

    /// <summary>
    /// This value applies when configuration supplies nothing for this key.
    /// </summary>
    public int ServerCheckTimeLimitDays { get; set; } = 7;

    public LSRLICExtendedOptions ExtendedOptions { get; set; }

    public void UpdateFromLicenseInfo(Models.LicenseInfo licenseInfo)
    {
        if (licenseInfo == null)
            return;

        // Missing product fields become empty strings rather than null, so a null ProductName
        // clears an AppName that came from configuration.
        ProductCode = licenseInfo?.ProductCode ?? string.Empty;
        AppName = licenseInfo?.ProductName ?? string.Empty;

        // Without version info the previous AppVersion stays, so a configured version remains in
        // place.
        if (licenseInfo?.VersionInfo != null)
        {
            AppVersion = licenseInfo?.VersionInfo.Version ?? string.Empty;
        }
    }
}


/// <summary>
/// Extended settings for the licensing SDK, reached through LSRLICConifg.ExtendedOptions.
/// </summary>
public class LSRLICExtendedOptions
{
    /// <summary>
    /// Default Hardware id will be used pregenerated hardware id by SDK 
    /// if this option is not set 
    /// </summary>
    public string HardwareID { get; set; }
    public string LicenseFilePath { get; set; }
    public bool EnableLogging { get; set; }
    public bool EnableVMDetection { get; set; }
    public bool CollectNetworkInfo { get; set; }
    public string AlternateKey { get; set; }
    public string AlternateServiceURL { get; set; }
    public ProxySettings Proxy { get; set; }
    public int NetworkTimeout { get; set; }
    public int CloudIdRequestTimeout { get; set; }
    public uint GracePeriod { get; set; }
    public bool ProtectOfflineActivation { get; set; }
    public List<KeyValuePair<string, string>> CustomHeaders { get; }
}
