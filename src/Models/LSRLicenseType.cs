/*
 * License type enum whose Description texts GetEnumDescription returns; each member maps
 * one-to-one to LicenseSpring.LicenseType.
 */
namespace Ralrinor.LicenseManager.Models
{
    public enum LSRLicenseType
    {
        [System.ComponentModel.Description("Unknown, not set")]
        Unknown = 0,

        [System.ComponentModel.Description("Time Limited")]
        TimeLimited = 1,

        [System.ComponentModel.Description("Perpetual")]
        Perpetual = 2,

        [System.ComponentModel.Description("Subscription")]
        Subscription = 3
    }
}
