/*
 * Tracks whether the license manager reports a valid license and exposes that as a pair of
 * complementary visibility flags. It also offers a command that asks the manager to deactivate the
 * license. Validity is evaluated once during construction and again on each LicenseStatusChanged
 * event, so the flags follow the manager without polling. An exception during evaluation is logged
 * and forces the invalid view. Deactivation only logs its outcome; the flags change only when
 * evaluation runs again.
 */
using RalrinorLogging;
using Ralrinor.LicenseManager.Utils;

namespace Ralrinor.LicenseManager.ViewModels
{
    internal class PortalViewModel : ObservableObject, IPortalViewModel
    {
        /// <summary>
        /// Logged when no license manager was supplied, which the constructor permits.
        /// </summary>
        internal const string LM_NOT_AVAILABLE = "License manager is not available.";

        private readonly ILSRLicManager _licman;
        private readonly IRalrinorLogger ralrinor_logger;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        private bool _validLicenseViewVisibility;
        public bool ValidLicenseViewVisibility {
            get => _validLicenseViewVisibility;
            // Notifications are raised for both flags because InvalidLicenseViewVisibility is
            // derived and has no setter of its own to announce a change.
            internal set {
                if (_validLicenseViewVisibility == value) return;

                _validLicenseViewVisibility = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ValidLicenseViewVisibility)));
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(InvalidLicenseViewVisibility)));
            }
        }
        public bool InvalidLicenseViewVisibility => !ValidLicenseViewVisibility;

        public IAsyncRelayCommand DeactivateLicenseAsync { get; private set; }

        public PortalViewModel(IRalrinorLogger ralrinorLogger, ILSRLicManager lSRLic)
        {
            ralrinor_logger = ralrinorLogger;
            _licman = lSRLic;

            // Log that the view model was created
            ralrinor_logger?.Debug("PortalViewModel created.");

            // The manager is optional. Without it no handler is attached, and EvaluateValidity
            // yields false.
            if (_licman is not null)
            {
                _licman.LicenseStatusChanged += (ILSRLicManager s) => {
                    try {
                        ralrinor_logger?.Debug("LicenseStatusChanged event received, calling EvaluateValidity");
                        EvaluateValidity();
                    } catch (Exception ex) {
                        ralrinor_logger?.Error("Error in PortalViewModel.LicenseStatusChanged handler:", ex);
                        // On failure the valid view is hidden rather than left in its previous
                        // state.
                        ValidLicenseViewVisibility = false;
                    }
                };
            }
            
            ralrinor_logger?.Debug("Performing initial EvaluateValidity call");
            try {
                EvaluateValidity();
            } catch (Exception ex) {
                ralrinor_logger?.Error("Error during initial EvaluateValidity call:", ex);
                ValidLicenseViewVisibility = false;
            }

            DeactivateLicenseAsync = new AsyncRelayCommand(deactivate_license_async);
        }

        private void EvaluateValidity()
        {
            // licValid is null when there is no manager; otherwise the returned result must report
            // HasValue and a true Value. Any missing piece gives false, so the invalid view is the
            // default, for example with a null manager or a result without a value.
            var licValid = _licman?.IsLicenseValid();
            bool isValid = licValid.HasValue && licValid.Value.HasValue && licValid.Value.Value;

            ralrinor_logger?.Debug($"EvaluateValidity: IsLicenseValid returned HasValue={licValid?.HasValue}, Value={licValid?.Value}, Setting ValidLicenseViewVisibility={isValid}");

            ValidLicenseViewVisibility = isValid;
        }

        async Task deactivate_license_async()
        {
            if (_licman is null)
            {
                ralrinor_logger?.Error(LM_NOT_AVAILABLE);
                return;
            }

            try
            {
                // result.HasValue separates a returned outcome from none, and Value then carries
                // success. Messages are logged at Debug level on that path but at Error level on
                // the other.
                var result = await _licman.DeactivateLicenseAsync();
                
                if (result.HasValue)
                {
                    ralrinor_logger?.Debug($"License deactivation completed. Success: {result.Value}");
                    
                    if (result.Messages.Any()) {
                        foreach (var message in result.Messages) {
                            ralrinor_logger?.Debug($"Deactivation message: {message}");
                        }
                        return;
                    }
                }
                else
                {
                    ralrinor_logger?.Error("License deactivation failed - no result returned");
                    
                    if (result.Messages.Any()) {
                        foreach (var message in result.Messages) {
                            ralrinor_logger?.Error($"Deactivation error: {message}");
                        }
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the command's task completes normally
                // after a failure inside the try block.
                ralrinor_logger?.Error("Error during license deactivation:", ex);
                return;
            }
        }
    }
}
