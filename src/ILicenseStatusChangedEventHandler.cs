/*
 * Delegate for license status changes, passing the raising license manager.
 */
namespace Ralrinor.LicenseManager
{
    public delegate void LicenseStatusChangedEventHandler(ILSRLicManager l);
}
