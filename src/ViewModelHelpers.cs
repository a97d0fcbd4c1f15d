/*
 * Label constants for key-based and user-based authorization types.
 */
namespace Ralrinor.LicenseManager
{
    internal static class ViewModelHelpers
    {
        public const string STR_AUTHKEYBASED = "LicenseKey-based";
        public const string STR_AUTHUSERBASED = "User-based";

    }
}
