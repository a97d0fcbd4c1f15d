// Stand-in for the LicenseSpring SDK: the settings that Ralrinor.LicenseManager hands to Initialize.
namespace LicenseSpring;

public class Configuration
{
    public string? ApiKey { get; set; }
    public string? SharedKey { get; set; }
    public string? ProductCode { get; set; }
    public string? AppName { get; set; }
    public string? AppVersion { get; set; }
    public ExtendedOptions ExtendedOptions { get; set; } = new();
}

public class ExtendedOptions
{
    public string? HardwareID { get; set; }
    public string? LicenseFilePath { get; set; }
    public bool EnableVMDetection { get; set; }
    public bool CollectNetworkInfo { get; set; }
    public string? AlternateKey { get; set; }
    public string? AlternateServiceURL { get; set; }
    public ProxySettings? Proxy { get; set; }
    public int NetworkTimeout { get; set; }
    public int CloudIdRequestTimeout { get; set; }
    public uint GracePeriod { get; set; }
    public bool ProtectOfflineActivation { get; set; }
    public List<KeyValuePair<string, string>> CustomHeaders { get; } = new();
}

public class ProxySettings
{
}
