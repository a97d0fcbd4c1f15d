// Stand-in for the LicenseSpring SDK and its licence server. The server holds no licence and
// grants none: every key is refused, every trial request is refused, and no licence is stored.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LicenseSpring;

public interface ILicenseManager
{
    string DataLocation { get; set; }
    string LicenseFileName { get; }
    void Initialize(Configuration configuration, object? extension);
    ILicense? CurrentLicense();
    string LicenseFilePath();
    ProductDetails GetProductDetails(bool refresh, bool includeVersions);
    ILicense ActivateLicense(LicenseID licenseId);
    LicenseID GetTrialLicense(Customer? customer, object? extension);
    void ClearLocalStorage();
}

public class LicenseManager : ILicenseManager
{
    private static readonly LicenseManager instance = new();
    private Configuration? configuration;

    private LicenseManager()
    {
    }

    public string DataLocation { get; set; } = string.Empty;
    public string LicenseFileName { get; } = "license.key";

    /// <summary>
    /// One instance serves the whole process.
    /// </summary>
    public static ILicenseManager GetInstance() => instance;

    public void Initialize(Configuration configuration, object? extension)
    {
        if (string.IsNullOrEmpty(configuration?.ProductCode))
            throw new LicenseSpringException("Configuration has no ProductCode.");
        this.configuration = configuration;
    }

    public ILicense? CurrentLicense() => null;

    public string LicenseFilePath() =>
        configuration?.ExtendedOptions.LicenseFilePath is { Length: > 0 } path ? path : Path.Combine(DataLocation, LicenseFileName);

    /// <summary>
    /// Looks the configured product up in products.json beside this assembly.
    /// </summary>
    public ProductDetails GetProductDetails(bool refresh, bool includeVersions)
    {
        var file = Path.Combine(Path.GetDirectoryName(typeof(LicenseManager).Assembly.Location)!, "products.json");
        var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
        var products = JsonSerializer.Deserialize<List<ProductDetails>>(File.ReadAllText(file), options)!;
        var code = configuration?.ProductCode;
        return products.FirstOrDefault(p => p.ProductCode == code)
            ?? throw new LicenseSpringException($"Product '{code}' is not known to the license server.");
    }

    public ILicense ActivateLicense(LicenseID licenseId) =>
        throw new LicenseNotFoundException($"License key '{licenseId.Key}' not found on the license server.");

    public LicenseID GetTrialLicense(Customer? customer, object? extension) =>
        throw new LicenseSpringException("The license server refused the trial request.");

    public void ClearLocalStorage()
    {
        var path = LicenseFilePath();
        if (File.Exists(path))
            File.Delete(path);
    }
}
