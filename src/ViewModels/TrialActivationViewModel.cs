/*
 * Creates and drives the view model that requests and activates a trial license. It reports the
 * outcome through bindable state: a success flag, a user-facing message and the license key. The
 * factory resolves a logger that must be registered and a license manager that may be absent. Each
 * run of the command first clears the previous outcome. It then reports the missing manager,
 * records a failure with the best available message and key, or records success and the key the
 * manager now holds. A LicenseStatusChanged event from the manager clears the same state, so an
 * earlier attempt's result does not linger after the license changes.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using Ralrinor.LicenseManager;
using Ralrinor.LicenseManager.Models;
using Ralrinor.LicenseManager.Utils;
using RalrinorLogging;

namespace Ralrinor.LicenseManager.ViewModels
{
    /// <summary>
    /// Factory class for creating TrialActivationViewModel instances.
    /// Provides a standardized way to create view models with the required dependencies.
    /// </summary>
    public class TrialActivationViewModelFactory
    {
        private readonly IServiceProvider _serviceProvider;

        /// <summary>
        /// Initializes a new instance of the TrialActivationViewModelFactory class.
        /// </summary>
        /// <param name="serviceProvider">The service provider used to retrieve required services.</param>
        public TrialActivationViewModelFactory(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public ITrialActivationViewModel Create()
        {
            // GetRequiredService throws if no logger is registered. GetService below returns null
            // for a missing manager, which the view model tolerates.
            IRalrinorLogger logger = _serviceProvider
                .GetRequiredService<IRalrinorLogger>();

            return new TrialActivationViewModel(
                _serviceProvider.GetService<ILSRLicManager>(),
                logger
            );
        }
    }

    internal class TrialActivationViewModel : ObservableValidator, ITrialActivationViewModel
    {
        public IAsyncRelayCommand GetTrialLicenseAsync { get; private set; }

        internal const string LM_NOT_AVAILABLE = "License manager is not available.";
        internal const string LM_FAIL_ACTIVATE = "Failed to activate the license.";
        internal const string LM_PASS_ACTIVATE = "License activated successfully.";
        internal const string LM_FAIL_CUSTOMER_EMAIL = "Email is incorrect.";
        internal const string LM_FAIL_CUSTOMER_CREATE = "Failed to create customer, check email format.";

        private readonly ILSRLicManager _licman;
        private readonly IRalrinorLogger _logger;

        public TrialActivationViewModel(
            ILSRLicManager licman,
            IRalrinorLogger ralrinorLogger
        )
        {
            _licman = licman;
            _logger = ralrinorLogger;
            GetTrialLicenseAsync = new AsyncRelayCommand(get_trial_license_async);

            // Without a manager no handler is attached, and the command reports LM_NOT_AVAILABLE
            // instead.
            if(_licman is not null)
                _licman.LicenseStatusChanged += _licman_LicenseStatusChanged;
        }

        /// <summary>
        /// Runs on each status change the manager reports. Errors are logged and not rethrown, so
        /// an exception here does not propagate back into the manager's event invocation.
        /// </summary>
        private void _licman_LicenseStatusChanged(ILSRLicManager l)
        {
            try
            {
                ClearActivationMessageStateAndLicKey();
            }
            catch (Exception ex)
            {
                _logger?.Error("Error in TrialActivationViewModel.LicenseStatusChanged handler:", ex);
            }
        }

        private async Task get_trial_license_async()
        {
            try
            {
                // Clearing first means bindings see null values while the new attempt is pending,
                // so the previous outcome is not shown alongside it.
                ClearActivationMessageStateAndLicKey();

                if (_licman is null)
                {
                    ActivatedSuccess = false;
                    ActivatedMessage = LM_NOT_AVAILABLE;
                    _logger?.Error(LM_NOT_AVAILABLE);
                    return;
                }

                // The trial request passes null as its argument. result.Value is the success flag,
                // and Messages holds any explanation.
                var result = await _licman.GetAndActivateTrialLicenseAsync(null);
                bool success = result.Value;

                ActivatedSuccess = success;

                if (!success)
                {
                    // The first manager message is shown when one is present; otherwise
                    // LM_FAIL_ACTIVATE is used.
                    ActivatedMessage = result.Messages != null && result.Messages.Count > 0
                        ? result.Messages[0]
                        : LM_FAIL_ACTIVATE;

                    // Even on failure the manager may already hold a license key. That key takes
                    // precedence over anything parsed from the message.
                    var licInfo = _licman.LicenseInfo;

                    if (licInfo is not null && !string.IsNullOrEmpty(licInfo.LicenseKey))
                    {
                        LicenseKey = licInfo.LicenseKey;
                    }
                    else
                    {
                        // Fallback that pulls the key from the message text. The pattern captures
                        // uppercase letters, digits and hyphens after "License Key=", so "License
                        // Key=AB12-CD34." yields AB12-CD34, with the period ending the match. A
                        // missing message becomes an empty string that does not match, and
                        // LicenseKey stays null from the earlier clear.
                        var match = System.Text.RegularExpressions.Regex.Match(
                            result.Messages != null && result.Messages.Count > 0 ? result.Messages[0] : "",
                            @"License Key=([A-Z0-9-]+)"
                        );

                        if (match.Success)
                        {
                            LicenseKey = match.Groups[1].Value;
                        }
                    }

                    // The whole result is interpolated into the log entry, so its ToString decides
                    // what is recorded.
                    _logger?.Error($"{LM_FAIL_ACTIVATE} {result}");

                    return;
                }

                _logger.Debug(LM_PASS_ACTIVATE);
                ActivatedMessage = LM_PASS_ACTIVATE;
                // The key is read from the manager after activation; if LicenseInfo is null, the
                // key stays null.
                var info = _licman.LicenseInfo;

                // set LicenseKey from _licman.LicenseInfo
                LicenseKey = info?.LicenseKey;
            }
            catch (Exception ex)
            {
                // An exception from any step, including the manager call, ends in a failed state
                // with a generic message instead of escaping the command.
                ActivatedSuccess = false;
                ActivatedMessage = "Failed to activate the license. Unexpected error occurred.";
                _logger?.Error("Unhandled exception in get_trial_license_async:", ex);
            }
        }

        /// <summary>
        /// Shared by the command and the status-change handler. Going through the properties raises
        /// notifications only for values that were not already null.
        /// </summary>
        private void ClearActivationMessageStateAndLicKey()
        {
            LicenseKey = null;
            ActivatedSuccess = null;
            ActivatedMessage = null;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [ObservableProperty]
        private string _deactivatedMessage;

        [ObservableProperty]
        private bool? _deactivatedSuccess;

        [ObservableProperty]
        private bool? _activatedSuccess;

        [ObservableProperty]
        private string _activatedMessage;

        [ObservableProperty]
        private string _licenseKey;

        public string DeactivatedMessage
        {
            get => _deactivatedMessage;
            set
            {
                if (_deactivatedMessage == value) return;

                _deactivatedMessage = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DeactivatedMessage)));
            }
        }

        public bool? DeactivatedSuccess
        {
            get => _deactivatedSuccess;
            set
            {
                if (_deactivatedSuccess == value) return;

                _deactivatedSuccess = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(DeactivatedSuccess)));
            }
        }

        /// <summary>
        /// The nullable flag has three states: null while no attempt has finished or after a reset,
        /// true on success, and false on failure.
        /// </summary>
        public bool? ActivatedSuccess
        {
            get => _activatedSuccess;
            set
            {
                if (_activatedSuccess == value) return;

                _activatedSuccess = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ActivatedSuccess)));
            }
        }

        public string ActivatedMessage
        {
            get => _activatedMessage;
            set
            {
                if (_activatedMessage == value) return;

                _activatedMessage = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ActivatedMessage)));
            }
        }

        public string LicenseKey
        {
            get => _licenseKey;
            set
            {
                if (_licenseKey == value) return;

                _licenseKey = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(LicenseKey)));
            }
        }
    }
}
