/*
 * Holds a custom field as a name and value pair, both settable after construction.
 */
namespace Ralrinor.LicenseManager;

public class LSRLicCustomField
{
    public LSRLicCustomField(string name, string value)
    {
        Name = name;
        Value = value;
    }

    public string? Name { get; set; }
    public string? Value { get; set; }
}
