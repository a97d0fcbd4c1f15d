using Microsoft.Extensions.DependencyInjection;
using RalrinorLogging;
using Ralrinor.LicenseManager.Models;
using Ralrinor.LicenseManager.Utils;

namespace Ralrinor.LicenseManager.ViewModels
{
    /// <summary>
    /// Factory class for creating ProductDetailsViewModel instances.
    /// Provides a standardized way to create view models with the required license info and logger.
    /// </summary>
    public class ProductDetailsViewModelFactory
    {
        // The service provider used to retrieve required services.
        private readonly IServiceProvider _serviceProvider;
        /// <summary>
        /// Initializes a new instance of the ProductDetailsViewModelFactory class.
        /// </summary>
        /// <param name="serviceProvider">The service provider used to retrieve required services.</param>
        public ProductDetailsViewModelFactory(IServiceProvider serviceProvider)
        {
            // Store the service provider for later use when creating view models.
            _serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Creates a new instance of IProductDetailsViewModel with the specified license info.
        /// </summary>
        /// <param name="licenseInfo">The license information to be displayed in the view model.</param>
        /// <returns>A new instance of IProductDetailsViewModel.</returns>
        public IProductDetailsViewModel Create(Models.LicenseInfo? licenseInfo) {
            // Get the logger from the service provider.
            var logger = _serviceProvider
                .GetRequiredService<IRalrinorLogger>();

            // Create and return a new ProductDetailsViewModel instance with the logger and license info.
            return new ProductDetailsViewModel(logger, licenseInfo);
        }
    }

    /// <summary>
    /// Turns a LicenseInfo into display strings. The constructor rejects null, but the public
    /// Update tolerates it: name and code become empty, IsTrial "No", AuthorizationType
    /// "User-based" and Key null.
    /// </summary>
    internal class ProductDetailsViewModel : ObservableObject, IProductDetailsViewModel
    {
        /// <summary>
        /// Initializes a new instance of the ProductDetailsViewModel class.
        /// </summary>
        /// <param name="ralrinorLogger">The logger used for error handling and diagnostics.</param>
        /// <param name="info">The license information to be displayed.</param>
        /// <exception cref="ArgumentNullException">Thrown when info is null.</exception>
        public ProductDetailsViewModel(IRalrinorLogger ralrinorLogger, Models.LicenseInfo info)
        {
            // Validate that the license info is not null before initialization.
            ArgumentNullException.ThrowIfNull(info);

            // Store the logger for error handling and diagnostics.
            _logger = ralrinorLogger;

            // Update the view model with the provided license info.
            Update(info);
        }
        /// <summary>
        /// The license information to display.
        /// </summary>
        Models.LicenseInfo? _info;
        readonly IRalrinorLogger _logger;
        // Property change event for data binding.
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Updates the view model properties with the provided license information.
        /// Maps license properties to display properties.
        /// </summary>
        /// <param name="info">The license information to use for updating the view model.</param>
        public void Update(Models.LicenseInfo info) {
            // Store the license info.
            _info = info;
            // Map license properties to display properties.
            ProductName = _info?.ProductName ?? string.Empty;
            ProductCode = _info?.ProductCode ?? string.Empty;
            // Anything other than IsTrialAllowed == true shows "No".
            IsTrial = (_info is not null && _info.IsTrialAllowed == true) ? "Yes" : "No";
            // TrialPeriod is only written for an allowed trial with a positive period, e.g. 30
            // becomes "30". Otherwise it keeps its current value: null after construction, or
            // whatever an earlier Update set.
            if (_info is not null && _info.IsTrialAllowed == true && _info.TrialPeriod > 0) {
                TrialPeriod = _info.TrialPeriod.ToString() ?? string.Empty;
            }
            // Every value other than KeyBased, including a missing info, shows "User-based".
            AuthorizationType = _info?.AuthorizationType == Ralrinor.LicenseManager.AuthorizationType.KeyBased
                ? ViewModelHelpers.STR_AUTHKEYBASED
                : ViewModelHelpers.STR_AUTHUSERBASED;
            // Null when the license has no key.
            Key = _info?.LicenseKey;
        }
        [ObservableProperty]
        private string _authorizationType;
        [ObservableProperty]
        private string _isTrial;
        [ObservableProperty]
        private string _productCode;
        [ObservableProperty]
        private string _productName;
        [ObservableProperty]
        private string _trialPeriod;
        [ObservableProperty]
        private string _key;

        /// <summary>
        /// Each setter compares before assigning, so writing the same text again raises no
        /// PropertyChanged. String comparison is by value.
        /// </summary>
        public string AuthorizationType {
            get => _authorizationType;
            set {
                if (_authorizationType == value) return;

                _authorizationType = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(AuthorizationType)));
            }
        }

        public string IsTrial {
            get => _isTrial;
            set {
                if (_isTrial == value) return;

                _isTrial = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(IsTrial)));
            }
        }

        public string ProductCode {
            get => _productCode;
            set {
                if (_productCode == value) return;

                _productCode = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ProductCode)));
            }
        }

        public string ProductName {
            get => _productName;
            set {
                if (_productName == value) return;

                _productName = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(ProductName)));
            }
        }

        public string TrialPeriod {
            get => _trialPeriod;
            set {
                if (_trialPeriod == value) return;

                _trialPeriod = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(TrialPeriod)));
            }
        }

        public string Key {
            get => _key;
            set {
                if (_key == value) return;

                _key = value;
                PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(nameof(Key)));
            }
        }
    }
}
