// Stand-in for the LicenseSpring SDK: the value types that Ralrinor.LicenseManager reads and converts.
namespace LicenseSpring;

public enum LicenseType
{
    Unknown,
    TimeLimited,
    Perpetual,
    Subscription
}

public enum AuthorizationMethod
{
    Invalid,
    KeyBased,
    UserBased
}

public class CustomField(string name, string value)
{
    public string Name { get; } = name;
    public string Value { get; } = value;
}

public class Customer
{
    public string? Company { get; set; }
    public string? Email { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Address { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Country { get; set; }
    public string? Postcode { get; set; }
    public string? Phone { get; set; }
}

public interface IVersionInfo
{
    double? Id { get; }
    DateTime? CreatedAtUtc { get; }
    DateTime? UpdatedAtUtc { get; }
    string? Version { get; }
    string? LinkToFile { get; }
    string? FileName { get; }
    DateTime? ReleaseDate { get; }
    bool? Enabled { get; }
    string? HashMd5 { get; }
    double? ProductId { get; }
    string? Environment { get; }
    string? EulaLink { get; }
    string? ReleaseNotesLink { get; }
    string? Channel { get; }
    string? RequiresVersion { get; }
    string? Size { get; }
}

/// <summary>
/// One row of products.json, as the licence server describes a product.
/// </summary>
public class ProductDetails
{
    public string? ProductName { get; set; }
    public string? ProductCode { get; set; }
    public bool IsTrialAllowed { get; set; }
    public uint TrialPeriod { get; set; }
    public AuthorizationMethod AuthorizationType { get; set; }
    public IVersionInfo? VersionInfo { get; }
}

public class LicenseID
{
    private LicenseID(string key)
    {
        Key = key;
    }

    public string? Key { get; }
    public string? User { get; }

    public static LicenseID FromKey(string key) => new(key);
}

public class LicenseUser
{
}
