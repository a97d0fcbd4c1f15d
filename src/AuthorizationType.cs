/*
 * License authorization kinds with display descriptions, mapped one-to-one to
 * LicenseSpring.AuthorizationMethod by LicExtensions.
 */
namespace Ralrinor.LicenseManager
{
    public enum AuthorizationType
    {
        [System.ComponentModel.Description("Invalid")]
        Invalid = 0,
        [System.ComponentModel.Description("Key-Based")]
        KeyBased = 1,
        [System.ComponentModel.Description("User-Based")]
        UserBased = 2
    };

}
