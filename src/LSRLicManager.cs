/*
 * Wraps the LicenseSpring SDK license manager behind ILSRLicManager and translates configuration,
 * results and errors into the application's own types. The constructor turns the injected
 * LSRLICConifg into a LicenseSpring Configuration, initializes the SDK manager and points its data
 * folder at a product-specific directory. If that fails, the manager field stays null and each
 * public method deals with the null in its own way. Activation, trial and deactivation methods
 * call the SDK, catch its exceptions and return the outcome as LMOptional<bool> with messages,
 * then raise LicenseStatusChanged so listeners can re-read state. GetStatus folds the SDK status
 * into LSRLicenseStatus flags and caches them in _status, which IsActive reads. GetLicenseInfo
 * builds a LicenseInfo snapshot that the LicenseInfo property caches.
 */
using System.Diagnostics;
using LicenseSpring;
using Ralrinor.LicenseManager.Models;
using Ralrinor.LicenseManager.Utils;
using RalrinorLogging;
using Microsoft.Extensions.Options;

namespace Ralrinor.LicenseManager;
#region ILSRLicManager Interface
internal class LSRLicManager : ILSRLicManager, IDisposable
{
    /// <summary>
    /// Raised after activation, trial and deactivation attempts, whether they succeed or fail, and
    /// once at the end of the constructor; handlers receive this manager as their only argument.
    /// </summary>
    public event LicenseStatusChangedEventHandler? LicenseStatusChanged;

    /// <summary>
    /// Used by the constructor, ActivateLicense and ActivateLicenseByKeyAsync; the other methods
    /// invoke the event directly, where a throwing listener stops the remaining ones and its
    /// exception propagates.
    /// </summary>
    private void InvokeLicenseStatusChanged()
    {
        // Copying the delegate to a local keeps a concurrent unsubscribe from turning it null
        // between the check and the loop.
        var statuschanged = LicenseStatusChanged;
        if (statuschanged != null)
        {
            // Invoke all subscribers individually to prevent one failure from stopping others
            foreach (LicenseStatusChangedEventHandler handler in statuschanged.GetInvocationList())
            {
                try
                {
                    handler(this);
                }
                catch (Exception ex)
                {
                    // Log the exception but continue with other subscribers
                    // Use a safe approach - don't let logging failure propagate
                    try
                    {
                        _llog?.Error("Exception in LicenseStatusChanged event handler:", ex);
                    }
                    catch
                    {
                        // Silently ignore logging failures
                    }
                }
            }
        }
    }
    #region Fields
    // License status
    private LSRLicenseStatus _status = LSRLicenseStatus.None;

    /// <summary>
    /// Maximum number of days allowed between server checks when serverless operation is enabled
    /// </summary>
    private readonly int _allowedDaysWithoutServerCheck = 7; // Default value

    // Constructor 
    public LSRLicManager(
        IOptions<LSRLICConifg> config,
        IRalrinorLogger ralrinorLogger)
    {
        // A null options wrapper or a null Value both end in ArgumentNullException before anything
        // else is set up.
        var lconfig = config?.Value ?? throw new ArgumentNullException("config", "Config is null, cannot create LicenseManager");

        _config = lconfig;
        _llog = ralrinorLogger ?? throw new ArgumentNullException("ralrinorLogger", "Logger is null, cannot create LicenseManager");

        _config = config.Value;
        // The order matters: the SDK configuration needs _config and the logger, and
        // GetLicManagerInstanceAndInitialize needs that configuration; a failed initialization
        // leaves _licenseManager null without throwing.
        _licConfiguration = CreateConfigurationFromLSR(_config);
        _licenseManager = GetLicManagerInstanceAndInitialize(_licConfiguration);
        // Replaces the field's default of 7, so IsLicenseValid measures the server-check grace
        // period against the configured ServerCheckTimeLimitDays.
        _allowedDaysWithoutServerCheck = _config.ServerCheckTimeLimitDays;

        //init complete
        if (_licenseManager != null)
            _llog.Info("LicenseManager instance created and initialized");

        InvokeLicenseStatusChanged();

    }

    #endregion

    #region IDisposable Implementation

    private bool _disposed_value;

    /// <summary>
    /// Only records that disposal happened; a second call finds the flag set and does nothing more.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed_value)
        {
            _disposed_value = true;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    #endregion

    #region Private Fields
    // LSR objects
    private readonly LSRLICConifg _config;
    /// <summary>
    /// Built once in the constructor and handed to the SDK's Initialize.
    /// </summary>
    private readonly LicenseSpring.Configuration _licConfiguration;
    /// <summary>
    /// Null when SDK initialization threw; GetStatus, IsTrial and GetUser then throw,
    /// IsLicenseValid and GetLicenseInfo return a result built from an error message, and
    /// DeactivateLicenseAsync reports true with a "Not Initialized" message.
    /// </summary>
    private readonly ILicenseManager? _licenseManager;
    private readonly IRalrinorLogger _llog;
    /// <summary>
    /// Cache behind the LicenseInfo property; filled by GetLicenseInfo or, after an expired trial
    /// activation, set directly with Status "Expired".
    /// </summary>
    private Models.LicenseInfo? _licenseInfo;

    #endregion

    #region Properties
    /// <summary>
    /// Configuration settings
    /// </summary>
    public LSRLICConifg Config
    {
        get => _config;
    }

    /// <summary>
    /// Is the license active
    /// </summary>
    public bool IsActive
    {
        get
        {
            // Reads the flags cached by the last GetStatus call without refreshing them, so it
            // stays false until GetStatus has run and seen an active license; GetStatus's early
            // returns for no license or no status leave the previous flags in place.
            return _status.HasFlag(LSRLicenseStatus.Active);
        }
    }
    #endregion

    /// <summary>
    /// Converts the LSR configuration to LicenseSpring configuration
    /// Used for initialising the LicenseManager instance
    /// </summary>
    /// <param name="lsrconfig"></param>
    /// <returns></returns>
    private LicenseSpring.Configuration CreateConfigurationFromLSR(LSRLICConifg lsrconfig)
    {
        if (lsrconfig == null)
            throw new ArgumentNullException("lsrconfig", "LSRLICConifg is null, cannot create LicenseManager Configuration");

        // Actual LSR configuration
        var config = new LicenseSpring.Configuration
        {
            ApiKey = lsrconfig.ApiKey,
            ProductCode = lsrconfig.ProductCode,
            SharedKey = lsrconfig.SharedKey,
            AppName = lsrconfig.AppName,
            AppVersion = lsrconfig.AppVersion,
        };

        _llog.Debug($"LicenseManager Configuration created for application {lsrconfig.AppName}");

        // Extended options are attached only when configured; otherwise the Configuration keeps
        // whatever ExtendedOptions it starts with.
        if (lsrconfig.ExtendedOptions != null)
        {
            config.ExtendedOptions = CreateExtendedOptions(lsrconfig.ExtendedOptions);
        }
        else
            _llog.Debug("LicenseManager ExtendedOptions is null, skipping extended options");


        return config;
    }

    /// <summary>
    /// Converts the extendedOptions to LicenseSpring ExtendedOptions
    /// Used for initialising the LicenseManager instance
    /// </summary>
    /// <param name="config"></param>
    /// <returns></returns>
    private LicenseSpring.ExtendedOptions CreateExtendedOptions(LSRLICExtendedOptions config)
    {
        // A null config is only logged; the null-conditional reads below then leave every optional
        // setting unset and both boolean switches false.
        if (config == null)
            _llog.Debug("LicenseManager ExtendedOptions is null");

        var eoptions = new LicenseSpring.ExtendedOptions();

        // Strings are copied only when non-empty and other settings only when non-null, so unset
        // values keep what a new ExtendedOptions holds; for example an empty HardwareID leaves
        // eoptions.HardwareID untouched.
        if (!String.IsNullOrEmpty(config?.HardwareID))
            eoptions.HardwareID = config?.HardwareID;

        if (!String.IsNullOrEmpty(config?.LicenseFilePath))
            eoptions.LicenseFilePath = config.LicenseFilePath;

        // These two are always written, falling back to false when the config or the value is
        // missing.
        eoptions.EnableVMDetection = config?.EnableVMDetection ?? false;
        eoptions.CollectNetworkInfo = config?.CollectNetworkInfo ?? false;

        if (!String.IsNullOrEmpty(config?.AlternateKey))
            eoptions.AlternateKey = config?.AlternateKey;

        if (!String.IsNullOrEmpty(config?.AlternateServiceURL))
            eoptions.AlternateServiceURL = config.AlternateServiceURL;

        if (config?.Proxy != null)
            eoptions.Proxy = config.Proxy;

        if (config?.NetworkTimeout != null)
            eoptions.NetworkTimeout = config.NetworkTimeout;

        if (config?.CloudIdRequestTimeout != null)
            eoptions.CloudIdRequestTimeout = config.CloudIdRequestTimeout;

        if (config?.GracePeriod != null)
            eoptions.GracePeriod = config.GracePeriod;

        if (config?.ProtectOfflineActivation != null)
            eoptions.ProtectOfflineActivation = config.ProtectOfflineActivation;

        // Headers are appended to the collection the new ExtendedOptions already holds rather than
        // replacing it.
        if (config?.CustomHeaders != null)
            eoptions.CustomHeaders.AddRange(config.CustomHeaders);

        return eoptions;
    }

    /// <summary>
    /// Gets the LicenseManager instance
    /// Used for initialising the LicenseManager instance
    /// </summary>
    /// <param name="licConfiguration"></param>
    /// <returns></returns>
    private ILicenseManager? GetLicManagerInstanceAndInitialize(LicenseSpring.Configuration licConfiguration)
    {
        // Only logged; Initialize below is still called, and whatever it throws is caught and
        // turned into a null manager.
        if (licConfiguration == null)
            _llog.Warn("LicenseManager Configuration is null, cannot initialize LicenseManager");

        try
        {
            ILicenseManager licenseManager = LicenseSpring.LicenseManager.GetInstance();
            licenseManager.Initialize(licConfiguration, null);

            //checks for any ActivatedLicense and sets like that
            licenseManager.CurrentLicense();
            // Sets the data folder on the manager after Initialize has run.
            UpdateLicenseLocation(licenseManager);

            return licenseManager;
        }
        catch (Exception e)
        {
            // Any failure of GetInstance, Initialize, CurrentLicense or the location update ends
            // here, and the constructor keeps a null manager.
            _llog.Error("GetLicManagerInstanceAndInitialize:", e);
            return null;
        }
    }

    /// <summary>
    /// Updates the license location
    /// Called inside GetLicManagerInstanceAndInitialize()
    /// </summary>
    /// <param name="licenseManager"></param>
    private void UpdateLicenseLocation(ILicenseManager? licenseManager)
    {
        if (licenseManager == null)
        {
            _llog.Error("LicenseManager instance is null, cannot update license location");
            return;
        }

        // With ProductCode "ABC" the folder is Path.Combine(CommonDocuments, "ABC"); a null
        // product code becomes empty, and Path.Combine then returns the common documents folder
        // itself.
        var productcode = _config.ProductCode ?? string.Empty;
        var licfolderpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), productcode);

        licenseManager.DataLocation = licfolderpath;
    }

    /// <summary>
    /// Activates the license
    /// Wraps LicenseSpring.ILicenseManager.ActivateLicense()
    /// </summary>
    /// <param name="license_key"></param>
    /// <returns></returns>
    public LMOptional<bool> ActivateLicense(string license_key = null)
    {
        // A supplied key wins; otherwise the id of the license the SDK currently holds is used.
        LicenseID lic_id;
        if (!String.IsNullOrEmpty(license_key))
            lic_id = LicenseID.FromKey(license_key);
        else
            lic_id = _licenseManager?.CurrentLicense()?.Id() ?? LicenseID.FromKey(string.Empty);

        if (lic_id == null)
        {
            _llog.Warn("No current license to activate");
            return new LMOptional<bool>(false, "No current license to activate");
        }

        // Each known SDK exception is logged as a warning and returned as a failed result with its
        // message; an expired license gets a fixed renewal message instead.
        try
        {
            _licenseManager?.ActivateLicense(lic_id);
        }
        catch (LicenseNotFoundException nfe)
        {
            _llog.Warn("LicenseNotFoundException:", nfe);
            return new LMOptional<bool>(false, nfe.Message);
        }
        catch (LicenseActivationException ae)
        {
            _llog.Warn("LicenseActivationException:", ae);
            return new LMOptional<bool>(false, ae.Message);
        }
        catch (LicenseDisabledException de)
        {
            _llog.Warn("LicenseDisabledException:", de);
            return new LMOptional<bool>(false, de.Message);
        }
        catch (LicenseExpiredException ee)
        {
            _llog.Warn("LicenseExpiredException:", ee);
            return new LMOptional<bool>(false, "License has expired. Please renew your license or contact support.");
        }
        catch (Exception e)
        {
            _llog.Error("ActivateLicense:", e);
            return new LMOptional<bool>(false, e.Message);
        }

        // Listeners are told only on success; the failure paths above return without raising the
        // event.
        InvokeLicenseStatusChanged();

        // The bool is converted implicitly to LMOptional<bool>.
        return true;
    }

    /// <summary>
    /// Deactivates the license and clears local storage
    /// Wraps LicenseSpring.ILicense.Deactivate()
    /// </summary>
    /// <returns></returns>
    public async Task<LMOptional<bool>> DeactivateAndClearLocalStorageAsync()
    {
        //get and check 
        var deactivationResult = await DeactivateLicenseAsync();
        // A missing value and a false value are reported the same way: a leading "Deactivation
        // failed." followed by the messages from DeactivateLicenseAsync.
        if (!deactivationResult.HasValue)
        {
            var failResult = new LMOptional<bool>(false);
            failResult.Messages.Add("Deactivation failed.");
            failResult.Messages.AddRange(deactivationResult.Messages);
            return failResult;
        }

        if (!deactivationResult.Value)
        {
            var failResult = new LMOptional<bool>(false);
            failResult.Messages.Add("Deactivation failed.");
            failResult.Messages.AddRange(deactivationResult.Messages);
            return failResult;
        }

        // Local storage is cleared only after deactivation reported true, which includes
        // DeactivateLicenseAsync's success results for no manager and no current license.
        try
        {
            //clear local storage
            _licenseManager?.ClearLocalStorage();

            //return success result
            var successResult = new LMOptional<bool>(true);
            successResult.Messages.Add("License deactivated and local storage cleared successfully.");
            successResult.Messages.AddRange(deactivationResult.Messages);

            // Invoke event to notify of the status change
            LicenseStatusChanged?.Invoke(this);

            return successResult;
        }
        catch (Exception e)
        {
            // Because the event is raised inside this try, an exception from a listener also lands
            // here and is reported as a ClearLocalStorage failure.
            _llog.Error("DeactivateAndClearLocalStorageAsync:", e);
            return new LMOptional<bool>(false, "ClearLocalStorage failed.");
        }
    }

    /// <summary>
    /// Deactivates the license and clears local storage
    /// </summary>
    /// <returns></returns>
    [Obsolete("Use DeactivateAndClearLocalStorageAsync() for explicit local storage clearing, or DeactivateLicenseAsync() for simple deactivation.")]
    public async Task<LMOptional<bool>> DeactivateAndClearAsync()
    {
        // Delegates unchanged, so both methods behave identically.
        return await DeactivateAndClearLocalStorageAsync();
    }

    /// <summary>
    /// Deactivates the license
    /// Wraps LicenseSpring.ILicense.Deactivate()
    /// </summary>
    /// <returns></returns>
    public async Task<LMOptional<bool>> DeactivateLicenseAsync()
    {
        if (_licenseManager == null)
        {
            var result = new LMOptional<bool>(true, $"LicenseManager Not Initialized");

            return result;
        }

        // No current license counts as success with a message and still raises the event; a
        // listener exception here reaches the caller because the event is invoked directly.
        if (_licenseManager.CurrentLicense() == null)
        {
            _llog.Warn("No activated_trial_license to deactivate");

            var result = new LMOptional<bool>(true);
            result.Messages.Add("No activated_trial_license to deactivate");

            LicenseStatusChanged?.Invoke(this);

            return result;
        }

        // GetStatus also refreshes the _status cache used by IsActive. Deactivate is called only
        // when at least one of OK, Enabled or Active is set; otherwise the method falls through to
        // the success result without calling it.
        var status = GetStatus();
        if (status.HasFlag(LSRLicenseStatus.OK) ||
            status.HasFlag(LSRLicenseStatus.Enabled) ||
            status.HasFlag(LSRLicenseStatus.Active))
        {
            // Deactivate runs on a thread-pool thread so the caller is not blocked; exceptions
            // inside are logged and become false, so the await does not throw for SDK errors.
            var success = await Task.Run(() =>
            {
                try
                {
                    return _licenseManager.CurrentLicense().Deactivate(false);
                }
                catch (Exception e)
                {
                    _llog.Error("DeactivateLicenseAsync:", e);
                    return false;
                }
            });

            if (!success)
            {
                _llog.Error("License deactivation failed");

                var result = new LMOptional<bool>(false);
                result.Messages.Add("License deactivation failed");

                LicenseStatusChanged?.Invoke(this);

                return result;
            }
        }

        _llog.Debug("License deactivated successfully");

        var resultFinal = new LMOptional<bool>(true);

        LicenseStatusChanged?.Invoke(this);
        return resultFinal;
    }

    /// <summary>
    /// Gets and activates a trial license
    /// Wraps LicenseSpring.ILicenseManager.GetTrialLicense()
    /// </summary>
    /// <param name="customer">Optional - Customer details for trial license</param>
    /// <returns></returns>
    public async Task<LMOptional<bool>> GetAndActivateTrialLicenseAsync(LSRCustomer? customer = null)
    {
        // A null customer passes null on to GetTrialLicense.
        var lscustomer = customer?.ToCustomer();

        // Get the trial license from LicenseSpring
        LicenseID? lic_id;
        try
        {
            // Runs the SDK call on the thread pool; with no manager the lambda yields null, and
            // the method fails with "Failed to get trial".
            lic_id = await Task.Run(() => _licenseManager?.GetTrialLicense(lscustomer, null));
            if (lic_id == null)
            {
                _llog.Error("Failed to get trial GetTrialLicense");
                LicenseStatusChanged?.Invoke(this);
                return new LMOptional<bool>(false, "Failed to get trial");
            }

            // Log the license details for debugging
            var machineId = _config?.ExtendedOptions?.HardwareID ?? "Not configured";
            // Uses Key if non-empty, else User, else "Unknown"; the error paths below repeat the
            // same fallback.
            var keyDisplay = !string.IsNullOrEmpty(lic_id.Key) ? lic_id.Key : lic_id.User ?? "Unknown";
            _llog.Debug($"Trial license retrieved - Key: {keyDisplay}, MachineID: {machineId}, ProductCode: {_config?.ProductCode}. Activating...");
        }
        catch (MissingEmailException)
        {
            _llog.Warn("Trial require an email, even for trial licenses.");
            LicenseStatusChanged?.Invoke(this);
            return new LMOptional<bool>(false, "Trials require an email, please provide a valid email.");
        }
        catch (Exception e)
        {
            _llog.Warn("GetTrialLicense:", e);
            LicenseStatusChanged?.Invoke(this);
            return new LMOptional<bool>(false, e.Message);
        }

        // The lambda returns a (succeeded, exception) pair instead of throwing, so the exception
        // type can be inspected after the await. Success needs both IsTrial and IsActive, and
        // GetStatus runs first because IsActive only reads the cached flags. Example: activation
        // succeeds but the trial's status is inactive, giving (false, null) and the final "Failed
        // to activate trial license" result.
        var success = await Task.Run(() =>
        {
            try
            {
                _licenseManager?.ActivateLicense(lic_id);
                GetStatus();
                if (IsTrial() && IsActive)
                    return (true, (Exception?)null);
                return (false, (Exception?)null);
            }
            catch (Exception ex)
            {
                return (false, ex);
            }
        });

        if (success.Item2 != null)
        {
            // An expired trial is stored as a hand-built LicenseInfo; GetLicenseInfo returns it
            // unchanged as long as the SDK has no current license.
            if (success.Item2 is LicenseExpiredException)
            {
                var licenseKeyDisplay = !string.IsNullOrEmpty(lic_id?.Key) ? lic_id.Key : lic_id?.User ?? "Unknown";
                var machineId = _config?.ExtendedOptions?.HardwareID ?? "Not configured";
                var productCode = _config?.ProductCode ?? "Unknown";

                _llog.Error($"Trial license activation failed - EXPIRED LICENSE. " +
                    $"For Tech Support: License Key='{licenseKeyDisplay}', HardwareID/MachineID='{machineId}', ProductCode='{productCode}'", success.Item2);

                // Set license info to reflect expired state
                // Clear the Status field so the status displays correctly as "Expired" instead of showing both
                _licenseInfo = new Ralrinor.LicenseManager.Models.LicenseInfo
                {
                    LicenseKey = licenseKeyDisplay,
                    ProductCode = _config?.ProductCode,
                    ProductName = _config?.AppName,
                    Status = "Expired", // Explicitly set status to Expired
                    IsValid = false,
                    IsTrial = true
                };

                // Log warning about expired trial license from pool
                _llog.Warn("Trial license system returned an expired license. This may indicate the trial license pool needs refresh or a previous trial has expired.");

                LicenseStatusChanged?.Invoke(this);
                return new LMOptional<bool>(false, $"The trial license has expired for this machine. License Key={licenseKeyDisplay}");
            }

            // Any other activation exception is logged with key, machine id and product code, and
            // its message is returned with the key appended, e.g. "Some error. License Key=XYZ".
            var errorLicenseKeyDisplay = !string.IsNullOrEmpty(lic_id?.Key) ? lic_id.Key : lic_id?.User ?? "Unknown";
            var errorMachineId = _config?.ExtendedOptions?.HardwareID ?? "Not configured";
            var errorProductCode = _config?.ProductCode ?? "Unknown";

            _llog.Error($"Trial license activation failed. " +
                $"For Tech Support: License Key='{errorLicenseKeyDisplay}', HardwareID/MachineID='{errorMachineId}', ProductCode='{errorProductCode}', Error: {success.Item2.Message}", success.Item2);

            LicenseStatusChanged?.Invoke(this);
            return new LMOptional<bool>(false, $"{success.Item2.Message}. License Key={errorLicenseKeyDisplay}");
        }
        if (success.Item1)
        {
            LicenseStatusChanged?.Invoke(this);
            return new LMOptional<bool>(true);
        }

        LicenseStatusChanged?.Invoke(this);
        return new LMOptional<bool>(false, "Failed to activate trial license");
    }

    /// <summary>
    /// Check the license cache (if valid - do _NOT_ do a server check
    /// </summary>
    public LMOptional<bool> IsLicenseValid()
    {
        if (_licenseManager == null)
        {
            _llog.Error("LicenseManager instance is null, cannot check activated_trial_license");
            return new LMOptional<bool>("\"LicenseManager instance is null, cannot check activated_trial_license\"");
        }

        var license = _licenseManager.CurrentLicense();
        if (license == null)
        {
            _llog.Warn("No activated_trial_license to check");
            // No license is a plain false with no message, converted implicitly.
            return (false);
        }
        try
        {
            //this checks the local data store
            var payload = license.Check(null, false);
            // A null payload from the local check fails at once; an exception from the check is
            // only logged, and the decision moves on to IsValid and IsExpired below.
            if (payload == null)
            {
                _llog.Warn("License check failed");
                return new LMOptional<bool>(false, "License check failed");
            }

        }
        catch (Exception e)
        {
            _llog.Warn("LicenseCheck failed", e);
        }

        try
        {
            // Passes only when the license is valid and not expired.
            var islicvalid = license.IsValid();
            var lic_expired = license.IsExpired();
            if (!islicvalid || lic_expired)
            {
                _llog.Warn("License check failed");
                return new LMOptional<bool>(false, "License check failed");
            }


            _llog.Debug("License check passed");
            return new LMOptional<bool>(true);
        }
        catch (LicenseSpringException eee)
        {
            // Network and server errors are judged against the grace period: with a limit of 7, a
            // license last checked 8 days ago is past it and one checked 5 days ago is not. Both
            // cases return false; only the message and log text differ.
            if ((eee is NetworkException) ||
                (eee is LicenseServerException))
            {
                LMOptional<bool> results;
                var gracePeriodExceeded = license.DaysPassedSinceLastCheck() > _allowedDaysWithoutServerCheck;
                if (gracePeriodExceeded)
                {
                    _llog.Info("License check failed, grace period exceeded");
                    results = new LMOptional<bool>(false, "License check failed, grace period exceeded");
                }
                else
                {
                    _llog.Info("License check failed, grace period not exceeded");
                    results = new LMOptional<bool>(false, "License check failed, grace period not exceeded");
                }
                return results;
            }
            else
            {
                // Other SDK errors return their message; exceptions that are not
                // LicenseSpringException are not caught here and reach the caller.
                _llog.Warn("IsLicenseValid:", eee);
                return new LMOptional<bool>(false, eee.Message);
            }
        }
    }

    /// <summary>
    /// Gets the cached LicenseInfo if available, otherwise queries the SDK.
    /// This property ensures consistent status reporting even when SDK methods
    /// are called directly by the UI.
    /// </summary>
    public Models.LicenseInfo? LicenseInfo
    {
        // Once filled, the cache is returned as is, so later SDK changes show only after
        // GetLicenseInfo runs again; a failed fallback leaves the cache null, so the next read
        // tries again.
        get
        {
            // Return cached value if available (updated by GetLicenseInfo())
            if (_licenseInfo == null)
            {
                // Fallback: try to get it now (in case GetLicenseInfo wasn't called recently)
                var result = GetLicenseInfo();
                if (result.HasValue)
                {
                    _licenseInfo = result.Value;
                }
                else
                {
                    // If we can't get it, log an error
                    _llog.Error($"Failed to get license info: {string.Join(", ", result.Messages)}");
                    return null;
                }
            }
            return _licenseInfo;
        }
        private set
        {
            _licenseInfo = value;
        }
    }

    /// <summary>
    /// Gets the license information and updates the cached _licenseInfo.
    /// Clients should call this method first when consuming LSR API,
    /// then they can use the LicenseInfo property to access the data.
    /// </summary>
    public LMOptional<Models.LicenseInfo> GetLicenseInfo()
    {
        if (_licenseManager == null)
        {
            _llog.Error("LicenseManager instance is null, cannot retrieve activated_trial_license info");
            return new LMOptional<Models.LicenseInfo>("\"LicenseManager instance is null, cannot retrieve activated_trial_license info\"");
        }

        // If we have a manually set _licenseInfo but no current license in SDK,
        // return the manually set value (prevents overwrite by SDK defaults)
        if (_licenseInfo != null && _licenseManager?.CurrentLicense() == null)
        {
            _llog.Debug("Returning manually set LicenseInfo (no current license in SDK)");
            return new LMOptional<Models.LicenseInfo>(_licenseInfo);
        }
       
        try
        {

            //these are probably not needed
            var dataLocation = LicenseSpring.LicenseManager.GetInstance().DataLocation;
            var licenseFileName = LicenseSpring.LicenseManager.GetInstance().LicenseFileName;

            ProductDetails productdetails = _licenseManager?.GetProductDetails(true, true);
            LicenseType? licType = _licenseManager?.CurrentLicense()?.Type();

            string? licFullPath = _licenseManager?.LicenseFilePath();
            // The path is kept only when non-empty and accepted by LicExtensions.IsValidFilePath;
            // otherwise it is stored as null.
            if (string.IsNullOrEmpty(licFullPath) || LicExtensions.IsValidFilePath(licFullPath) == false)
                licFullPath = null;

            var license = _licenseManager?.CurrentLicense(); //this is the activated license

            // Product fields come from GetProductDetails and license fields from the current
            // license; with no current license each license field is null and LicenseType takes
            // its default. Status calls GetStatus, which also refreshes the flags behind IsActive.
            Models.LicenseInfo result = new()
            {
                LicenseType = licType.HasValue ? licType.Value.ToLSRLicenseType() : default, //get from service

                ProductName = productdetails?.ProductName, //get from service
                ProductCode = productdetails?.ProductCode, //get from service

                IsTrialAllowed = productdetails?.IsTrialAllowed, //get from service
                TrialPeriod = productdetails?.TrialPeriod, //get from service

                AuthorizationType = productdetails == null ? null : productdetails.AuthorizationType.ToLSRAuthType(), //get from service
                VersionInfo = productdetails != null ? productdetails.VersionInfo.ToLSRVersionInfo() : null,

                // License derived - the statuses are updated on checks, and activation - may not work with them
                LicenseFileFullPath = licFullPath, //not being updated
                Days_Since_Check = license?.DaysPassedSinceLastCheck(),
                Days_Remaining = license?.DaysRemaining(),
                Transfer_Count = license?.TransferCount(),
                Times_Activated = license?.TimesActivated(),
                Max_Activations = license?.MaxActivations(),
                Validity_Period = license?.ValidityPeriod(),

                LicenseKey = license?.Id().Key,
                User = license?.User(),

                IsTrial = license?.IsTrial(),
                IsValid = license?.IsValid(),
                StartDate = license?.StartDate(),

                Status = GetStatus().ToString(),
                TotalCount = license?.TotalConsumption()
            };

            // With no license the subscription grace period is 0 days rather than null.
            result.SubscriptionGracePeriod = license?.SubscriptionGracePeriod().ToDays() ?? 0;
            result.GracePeriodEndDateTime = license?.GracePeriodEndDateTime();
            result.GracePeriodHoursRemaining = license?.GracePeriodHoursRemaining();
            result.IsGracePeriodStarted = license?.IsGracePeriodStarted();
            result.IsSubscriptionGracePeriodStarted = license?.IsSubscriptionGracePeriodStarted();
            result.ValidityWithGracePeriod = license?.ValidityWithGracePeriod();

            //set Config from license info
            _config?.UpdateFromLicenseInfo(result);

            // Update cached value
            LicenseInfo = result;

            // By this point the snapshot has been pushed into the shared config through
            // UpdateFromLicenseInfo and stored as the cache read by the LicenseInfo property.
            return new LMOptional<Models.LicenseInfo>(result);
        }
        catch (Exception e)
        {
            // A failure while building the snapshot leaves the previous cache untouched and
            // returns the exception message.
            _llog.Error("GetLicenseInfo:", e);
            return new LMOptional<Models.LicenseInfo>(e.Message);
        }
    }

    /// <summary>
    /// Gets the status of a license
    /// </summary>
    public LSRLicenseStatus GetStatus()
    {
        // Throws when the SDK is not initialized, unlike most other public methods, which return a
        // failed result.
        if (_licenseManager == null)
        {
            throw new Exception("LicenseManager instance is null, cannot retrieve activated_trial_license status");
        }

        // No license returns None and leaves _status as it was.
        if (_licenseManager.CurrentLicense() == null)
        {
            return LSRLicenseStatus.None;
        }

        _licenseManager?.CurrentLicense();
        var status = _licenseManager?.CurrentLicense()?.Status();

        if (status == null)
        {
            return LSRLicenseStatus.Unknown;
        }

        // _status is rebuilt from Unknown on each call, and one flag is ORed in per true
        // condition, so several can be set together; an enabled, active, OK trial gains Enabled,
        // Active, OK and Trial.
        _status = LSRLicenseStatus.Unknown;

        if (status.IsExpired()) _status |= LSRLicenseStatus.Expired;
        if (_licenseManager?.CurrentLicense().IsExpired() ?? false) _status |= LSRLicenseStatus.Deleted;
        if (status.IsEnabled()) _status |= LSRLicenseStatus.Enabled;

        // Exactly one of Active and Inactive is added on each call that gets this far.
        if (status.IsActive()) { _status |= LSRLicenseStatus.Active; }
        else
        {
            _status |= LSRLicenseStatus.Inactive;
        }

        if (status.IsOk()) _status |= LSRLicenseStatus.OK;

        // IsTrial reads the current license again; its null-manager throw cannot occur here
        // because that case threw above.
        if (IsTrial()) _status |= LSRLicenseStatus.Trial;

        return _status;
    }

    /// <summary>
    /// Check if the license is trial
    /// </summary>
    /// <returns></returns>
    /// <exception cref="Exception"></exception>
    public bool IsTrial()
    {
        if (_licenseManager == null)
        {
            throw new Exception("LicenseManager instance is null, cannot retrieve activated_trial_license trial status");
        }

        if (_licenseManager.CurrentLicense() == null)
        {
            return false;
        }

        ILicense? license = _licenseManager?.CurrentLicense();

        if (license == null)
        {
            return false;
        }

        return license.IsTrial();
    }

    /// <summary>
    /// Activates license by license csv key
    /// </summary>
    /// <param name="entryKey"></param>
    /// <returns></returns>
    public async Task<LMOptional<bool>> ActivateLicenseByKeyAsync(string entryKey)
    {
        // Only null is rejected here; an empty or malformed key is left to LicenseID.FromKey and
        // the SDK. Every exit, success or failure, raises the event through
        // InvokeLicenseStatusChanged, so one failing listener cannot stop the others.
        if (entryKey == null)
        {
            _llog.Error("License key is null, cannot activate license");
            InvokeLicenseStatusChanged();
            return new LMOptional<bool>(false, "License key is null, cannot activate license");
        }

        try
        {
            LicenseID lid = LicenseID.FromKey(entryKey);
            if (lid == null)
            {
                _llog.Error("Failed to create LicenseID from key entry");
                InvokeLicenseStatusChanged();
                return new LMOptional<bool>(false, "Failed to create LicenseID from key entry");
            }

            ILicenseManager licenseManager = LicenseSpring.LicenseManager.GetInstance();

            //important - refresh/recreate license when not fetching the info anymore - to avoid users confusion
            ILicense? lic;
            // SDK exceptions during activation are mapped to user messages: an expired license
            // gets a fixed renewal message, and anything else gets "License activation failed: "
            // plus the SDK message.
            try
            {
                licenseManager.ActivateLicense(lid);
                lic = await Task.Run(() => _licenseManager?.ActivateLicense(lid));
            }
            catch (LicenseExpiredException expiredEx)
            {
                _llog.Error($"License has expired for key: {entryKey}. Error: {expiredEx.Message}", expiredEx);
                InvokeLicenseStatusChanged();
                return new LMOptional<bool>(false, "License has expired. Please renew your license or contact support.");
            }
            catch (Exception ex)
            {
                _llog.Error($"License activation failed for key: {entryKey}. Error: {ex.Message}", ex);
                InvokeLicenseStatusChanged();
                return new LMOptional<bool>(false, $"License activation failed: {ex.Message}");
            }

            // A null license without an exception, including the case of no initialized manager,
            // is reported as a failure.
            if (lic == null)
            {
                _llog.Warn("Failed to get the license based on the key entry.");
                InvokeLicenseStatusChanged();
                return new LMOptional<bool>(false, "Failed to get the license based on the key entry.");
            }

            InvokeLicenseStatusChanged();
            return new LMOptional<bool>(true);
        }
        catch (Exception e)
        {
            // Catches failures outside the activation calls, such as from LicenseID.FromKey or
            // GetInstance.
            _llog.Error("ActivateLicenseByKeyAsync:", e);
            InvokeLicenseStatusChanged();
            return new LMOptional<bool>(false, e.Message);
        }
    }

    /// <summary>
    /// Returns a license user data type - a common thing, but not sure what we need this for
    /// </summary>
    /// <returns></returns>
    public LicenseUser GetUser()
    {
        if (_licenseManager == null)
            throw new Exception("LicenseManager instance is null, cannot fetch users");


        LicenseUser? result = _licenseManager?.CurrentLicense().LicenseUser();
        // Throws rather than returning a result, so callers must catch; a missing user counts as a
        // failure.
        if (result == null)
            throw new Exception("Failed to fetch users");

        return result;
    }

}
#endregion
