using LicenseSpring;
using Ralrinor.LicenseManager.Models;
using RalrinorLogging;
using Microsoft.Extensions.Options;

namespace Ralrinor.LicenseManager
{
    /// <summary>
    /// Interface for LicenseManager
    /// </summary>
    public interface ILSRLicManager
    {
        /// <summary>
        /// License status changed event.
        /// </summary>
        event LicenseStatusChangedEventHandler LicenseStatusChanged;

        /// <summary>
        /// License information.
        /// </summary>
        Models.LicenseInfo? LicenseInfo
        {
            get;
        }

        /// <summary>
        /// Instance configuration settings.
        /// </summary>
        LSRLICConifg Config
        {
            get;
        }

        /// <summary>
        /// Indicates whether the license is active.
        /// </summary>
        bool IsActive
        {
            get;
        }

        /// <summary>
        /// Verifies the current license or renews it if expired or invalid.
        /// </summary>
        /// <returns></returns>
        LMOptional<bool> IsLicenseValid();

        /// <summary>
        /// Activates the license using the provided license key, or directs to the login page if no key is provided.
        /// </summary>
        /// <param name="license">License key to activate.</param>
        /// <returns></returns>
        LMOptional<bool> ActivateLicense(string? license = null);

        /// <summary>
        /// Deactivates the current license and clears local storage, including license file and cache.
        /// </summary>
        /// <returns></returns>
        Task<LMOptional<bool>> DeactivateAndClearLocalStorageAsync();

        /// <summary>
        /// Deactivates the current license. 
        /// </summary>
        /// <remarks>
        /// This method is for backward compatibility. Use DeactivateAndClearLocalStorageAsync() for explicit a function.
        /// </remarks>
        /// <returns></returns>
        [Obsolete("Use DeactivateAndClearLocalStorageAsync() for explicit local storage clearing, or DeactivateLicenseAsync() for simple deactivation.")]
        Task<LMOptional<bool>> DeactivateAndClearAsync();

        /// <summary>
        /// The customer is optional and may be null.
        /// </summary>
        Task<LMOptional<bool>> GetAndActivateTrialLicenseAsync(LSRCustomer? customer = null);
        /// <summary>
        /// The result type lets the current license info be absent.
        /// </summary>
        LMOptional<Models.LicenseInfo?> GetLicenseInfo();
        /// <summary>
        /// The result is a flags value and may combine several states.
        /// </summary>
        LSRLicenseStatus GetStatus();
        bool IsTrial();
        /// <summary>
        /// The obsolete member's message points here for deactivation without clearing local
        /// storage.
        /// </summary>
        Task<LMOptional<bool>> DeactivateLicenseAsync();

        /// <summary>
        /// The key is required here, unlike ActivateLicense, which accepts none.
        /// </summary>
        Task<LMOptional<bool>> ActivateLicenseByKeyAsync(string entryKey);
    }

}
