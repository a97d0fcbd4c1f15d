/*
 * Presents the current license as display-ready properties for a view. The constructor subscribes
 * to the manager's LicenseStatusChanged event and then pulls the license info once. Every later
 * status change pulls the info again the same way. Update turns each raw value into text through
 * the private setters, and each setter raises PropertyChanged only when its value actually
 * differs. Each displayed value comes with a Caption, a ToolTip and a Visible flag, so the view
 * can label it and hide values that are empty or meaningless.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading.Tasks;

using Ralrinor.LicenseManager.Models;
using Ralrinor.LicenseManager.Utils;

using RalrinorLogging;

namespace Ralrinor.LicenseManager.ViewModels
{
    internal class CurrentLicenseViewModel : ObservableObject, INotifyPropertyChanged, ICurrentLicenseViewModel
    {
        /// <summary>
        /// Backing fields are written only through their properties' private setters, so every
        /// change goes through the equality check and the PropertyChanged notification.
        /// </summary>
        private string? _authorizationType;
        /// <summary>
        /// Holds the formatted "N Day(s)" text built in Update, not the raw number;
        /// DaysRemainingVisible compares against that exact text.
        /// </summary>
        private string? _days_Remaining;
        /// <summary>
        /// Backs LastChecked and holds "N day(s) ago" text rather than a date.
        /// </summary>
        private string? _days_Since_Check;
        /// <summary>
        /// Backs SubscriptionGracePeriod and holds "N Day(s)" text or an empty string.
        /// </summary>
        private string? _gracePeriod;
        private DateTime? _gracePeriodEndDateTime;
        private double? _gracePeriodHoursRemaining;
        private bool? _isGracePeriodStarted;
        private bool? _isSubscriptionGracePeriodStarted;
        private string? _isTrial;
        private string? _isValid;
        private string? _license_path;
        private string? _licenseKey;
        private string? _licenseType;
        private string? _max_Activations;
        private string? _productCode;
        private string? _productName;
        private string? _startDate;
        private string? _status;
        private string? _timesActivated;
        private string? _totalCount;
        private string? _user;
        private string? _validityPeriod;
        private string? _validityWithGracePeriod;
        /// <summary>
        /// Supplies license info through GetLicenseInfo and raises LicenseStatusChanged; the
        /// constructor subscribes this class's handler to it.
        /// </summary>
        private readonly ILSRLicManager _manager;
        private readonly IRalrinorLogger _logger;

        /// <summary>
        /// Raised directly by each property setter with that property's name, so a bound view
        /// refreshes only the field that changed.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        [DisplayName("Authorization Type")]
        [Description("The type of authorization (Time Based, Perpetual, etc.) used for the license.")]
        public string? AuthorizationType
        {
            // The equality check returns early so that assigning the same value again from Update
            // raises no notification; only a real change reaches the event.
            get => _authorizationType; private set
            {
                if (_authorizationType == value)
                {
                    return;
                }

                _authorizationType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AuthorizationType)));
            }
        }

        /// <summary>
        /// Caption and tooltip pass the property name via nameof, so renaming the property keeps
        /// these lookups pointing at the same member and its attributes.
        /// </summary>
        public string? AuthorizationTypeCaption => this.GetDisplayName(nameof(AuthorizationType));

        public string? AuthorizationTypeToolTip => this.GetDescription(nameof(AuthorizationType));

        public bool? AuthorizationTypeVisible => !_authorizationType.IsNullOrEmpty() && false;

        [DisplayName("Days Remaining")]
        [Description("The number of days remaining in the license period.")]
        public string? DaysRemaining
        {
            get => _days_Remaining; private set
            {
                if (_days_Remaining == value)
                {
                    return;
                }

                _days_Remaining = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DaysRemaining)));
            }
        }

        public string? DaysRemainingCaption => this.GetDisplayName(nameof(DaysRemaining));

        public string? DaysRemainingToolTip => this.GetDescription(nameof(DaysRemaining));

        /// <summary>
        /// Hidden when the text is null, empty, or exactly "0 Day(s)". For example, Days_Remaining
        /// of 0 becomes "0 Day(s)" in Update and is hidden, 5 becomes "5 Day(s)" and is shown, and
        /// null becomes empty and is hidden.
        /// </summary>
        public bool? DaysRemainingVisible => !_days_Remaining.IsNullOrEmpty() && _days_Remaining != "0 Day(s)";

        [DisplayName("Grace Period")]
        [Description("The grace period in days allowed after the subscription expires.")]
        public string? SubscriptionGracePeriod
        {
            get => _gracePeriod; private set
            {
                if (_gracePeriod == value)
                {
                    return;
                }

                _gracePeriod = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SubscriptionGracePeriod)));
            }
        }

        public string? SubscriptionGracePeriodCaption => this.GetDisplayName(nameof(SubscriptionGracePeriod));

        public string? SubscriptionGracePeriodToolTip => this.GetDescription(nameof(SubscriptionGracePeriod));

        /// <summary>
        /// Uses the same rule as DaysRemainingVisible: the comparison relies on Update appending "
        /// Day(s)" with that exact spelling and case, so changing the suffix there means changing
        /// it here too.
        /// </summary>
        public bool? SubscriptionGracePeriodVisible => !_gracePeriod.IsNullOrEmpty() && _gracePeriod != "0 Day(s)";

        [DisplayName("Grace Period End Date")]
        [Description("The end date and time of when the grace period expires in local time.")]
        public DateTime? GracePeriodEndDateTime
        {
            get => _gracePeriodEndDateTime; private set
            {
                if (_gracePeriodEndDateTime == value)
                {
                    return;
                }

                _gracePeriodEndDateTime = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GracePeriodEndDateTime)));
            }
        }

        public string? GracePeriodEndDateTimeCaption => this.GetDisplayName(nameof(GracePeriodEndDateTime));

        public string? GracePeriodEndDateTimeToolTip => this.GetDescription(nameof(GracePeriodEndDateTime));

        /// <summary>
        /// Visibility follows whether a value is present, not what it is, so any date, even a past
        /// one, shows the field.
        /// </summary>
        public bool? GracePeriodEndDateTimeVisible => _gracePeriodEndDateTime.HasValue;

        [DisplayName("Grace Period Hours Remaining")]
        [Description("The number of hours remaining in the grace period.")]
        public double? GracePeriodHoursRemaining
        {
            get => _gracePeriodHoursRemaining; private set
            {
                if (_gracePeriodHoursRemaining == value)
                {
                    return;
                }

                _gracePeriodHoursRemaining = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(GracePeriodHoursRemaining)));
            }
        }

        public string? GracePeriodHoursRemainingCaption => this.GetDisplayName(nameof(GracePeriodHoursRemaining));

        public string? GracePeriodHoursRemainingToolTip => this.GetDescription(nameof(GracePeriodHoursRemaining));

        /// <summary>
        /// A value of zero hours still counts as present and is shown; only null hides it.
        /// </summary>
        public bool? GracePeriodHoursRemainingVisible => _gracePeriodHoursRemaining.HasValue;

        [DisplayName("Is Grace Period Started")]
        [Description("Indicates whether the grace period has started and the time limit has expired.")]
        public bool? IsGracePeriodStarted
        {
            get => _isGracePeriodStarted; private set
            {
                if (_isGracePeriodStarted == value)
                {
                    return;
                }

                _isGracePeriodStarted = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsGracePeriodStarted)));
            }
        }

        public string? IsGracePeriodStartedCaption => this.GetDisplayName(nameof(IsGracePeriodStarted));

        public string? IsGracePeriodStartedToolTip => this.GetDescription(nameof(IsGracePeriodStarted));

        /// <summary>
        /// Both true and false make the flag visible, because only a missing value hides it.
        /// </summary>
        public bool? IsGracePeriodStartedVisible => _isGracePeriodStarted.HasValue;

        [DisplayName("Is Subscription Grace Period Started")]
        [Description("Indicates whether the subscription grace period has started and the subscription has expired.")]
        public bool? IsSubscriptionGracePeriodStarted
        {
            get => _isSubscriptionGracePeriodStarted; private set
            {
                if (_isSubscriptionGracePeriodStarted == value)
                {
                    return;
                }

                _isSubscriptionGracePeriodStarted = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSubscriptionGracePeriodStarted)));
            }
        }

        public string? IsSubscriptionGracePeriodStartedCaption => this.GetDisplayName(nameof(IsSubscriptionGracePeriodStarted));

        public string? IsSubscriptionGracePeriodStartedToolTip => this.GetDescription(nameof(IsSubscriptionGracePeriodStarted));

        public bool? IsSubscriptionGracePeriodStartedVisible => _isSubscriptionGracePeriodStarted.HasValue;

        [DisplayName("Is Trial")]
        [Description("Indicates whether the current license is a trial type.")]
        public string? IsTrial
        {
            get => _isTrial; private set
            {
                if (_isTrial == value)
                {
                    return;
                }

                _isTrial = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsTrial)));
            }
        }

        public string? IsTrialCaption => this.GetDisplayName(nameof(IsTrial));

        public string? IsTrialToolTip => this.GetDescription(nameof(IsTrial));

        /// <summary>
        /// Update fills this from ToString, so the flag depends only on that text being non-empty.
        /// </summary>
        public bool? IsTrialVisible => !_isTrial.IsNullOrEmpty();

        [DisplayName("Is Valid")]
        [Description("Indicates whether the current license is valid.")]
        public string? IsValid
        {
            get => _isValid; private set
            {
                if (_isValid == value)
                {
                    return;
                }

                _isValid = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsValid)));
            }
        }

        public string? IsValidCaption => this.GetDisplayName(nameof(IsValid));

        public string? IsValidToolTip => this.GetDescription(nameof(IsValid));

        public bool? IsValidVisible => !_isValid.IsNullOrEmpty();

        [DisplayName("Last Checked")]
        [Description("The date and time when the application checked license validity from the internet.")]
        public string? LastChecked
        {
            // Reads and writes _days_Since_Check. The value is the relative "N day(s) ago" text
            // produced in Update, for example 3 becomes "3 day(s) ago".
            get => _days_Since_Check; private set
            {
                if (_days_Since_Check == value)
                {
                    return;
                }

                _days_Since_Check = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LastChecked)));
            }
        }

        public string? LastCheckedCaption => this.GetDisplayName(nameof(LastChecked));

        public string? LastCheckedToolTip => this.GetDescription(nameof(LastChecked));

        public bool? LastCheckedVisible => !_days_Since_Check.IsNullOrEmpty();

        [DisplayName("License Key")]
        [Description("The license key for the application.")]
        public string? LicenseKey
        {
            get => _licenseKey; private set
            {
                if (_licenseKey == value)
                {
                    return;
                }

                _licenseKey = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LicenseKey)));
            }
        }

        public string? LicenseKeyCaption => this.GetDisplayName(nameof(LicenseKey));

        public string? LicenseKeyToolTip => this.GetDescription(nameof(LicenseKey));

        /// <summary>
        /// The license key row is shown unconditionally, even when the key is null or empty.
        /// </summary>
        public bool? LicenseKeyVisible => true;

        [DisplayName("License Path")]
        [Description("The full local path to the license file.")]
        public string? LicensePath
        {
            get => _license_path; private set
            {
                if (_license_path == value)
                {
                    return;
                }

                _license_path = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LicensePath)));
            }
        }

        public string? LicensePathCaption => this.GetDisplayName(nameof(LicensePath));

        public string? LicensePathToolTip => this.GetDescription(nameof(LicensePath));

        public bool? LicensePathVisible => !_license_path.IsNullOrEmpty() && false;

        [DisplayName("License Type")]
        [Description("The type of license used for the application.")]
        public string? LicenseType
        {
            get => _licenseType; private set
            {
                if (_licenseType == value)
                {
                    return;
                }

                _licenseType = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LicenseType)));
            }
        }

        public string? LicenseTypeCaption => this.GetDisplayName(nameof(LicenseType));

        public string? LicenseTypeToolTip => this.GetDescription(nameof(LicenseType));

        /// <summary>
        /// Hidden when the text is null, empty, or contains "Unknown" as a case-sensitive
        /// substring. The `?? false` only matters if the text is null, a case the first test
        /// already hides.
        /// </summary>
        public bool? LicenseTypeVisible => !_licenseType.IsNullOrEmpty() && !(_licenseType?.Contains("Unknown") ?? false);

        [DisplayName("Max Activations")]
        [Description("The maximum number of activations allowed for the application.")]
        public string? MaxActivations
        {
            get => _max_Activations; private set
            {
                if (_max_Activations == value)
                {
                    return;
                }

                _max_Activations = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MaxActivations)));
            }
        }

        public string? MaxActivationsCaption => this.GetDisplayName(nameof(MaxActivations));

        public string? MaxActivationsToolTip => this.GetDescription(nameof(MaxActivations));

        public bool? MaxActivationsVisible => !_max_Activations.IsNullOrEmpty();

        [DisplayName("Product Code")]
        [Description("The product code for the application.")]
        public string? ProductCode
        {
            get => _productCode; private set
            {
                if (_productCode == value)
                {
                    return;
                }

                _productCode = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProductCode)));
            }
        }

        public string? ProductCodeCaption => this.GetDisplayName(nameof(ProductCode));

        public string? ProductCodeToolTip => this.GetDescription(nameof(ProductCode));

        public bool? ProductCodeVisible => !_productCode.IsNullOrEmpty() && false;

        [DisplayName("Product Name")]
        [Description("The name of the application product.")]
        public string? ProductName
        {
            get => _productName; private set
            {
                if (_productName == value)
                {
                    return;
                }

                _productName = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ProductName)));
            }
        }

        public string? ProductNameCaption => this.GetDisplayName(nameof(ProductName));

        public string? ProductNameToolTip => this.GetDescription(nameof(ProductName));

        public bool? ProductNameVisible => !_productName.IsNullOrEmpty();

        [DisplayName("Start Date")]
        [Description("The start date for the license was activated.")]
        public string? StartDate
        {
            get => _startDate; private set
            {
                if (_startDate == value)
                {
                    return;
                }

                _startDate = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StartDate)));
            }
        }

        public string? StartDateCaption => this.GetDisplayName(nameof(StartDate));

        public string? StartDateToolTip => this.GetDescription(nameof(StartDate));

        public bool? StartDateVisible => !_startDate.IsNullOrEmpty();

        [DisplayName("Status")]
        [Description("The current status of the license.")]
        public string? Status
        {
            get => _status; private set
            {
                if (_status == value)
                {
                    return;
                }

                _status = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Status)));
            }
        }

        public string? StatusCaption => this.GetDisplayName(nameof(Status));

        public string? StatusToolTip => this.GetDescription(nameof(Status));

        public bool? StatusVisible => !_status.IsNullOrEmpty();

        [DisplayName("Times Activated")]
        [Description("The number of times the application has been activated.")]
        public string? TimesActivated
        {
            get => _timesActivated; private set
            {
                if (_timesActivated == value)
                {
                    return;
                }

                _timesActivated = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TimesActivated)));
            }
        }

        public string? TimesActivatedCaption => this.GetDisplayName(nameof(TimesActivated));

        public string? TimesActivatedToolTip => this.GetDescription(nameof(TimesActivated));

        public bool? TimesActivatedVisible => !_timesActivated.IsNullOrEmpty();

        [DisplayName("Total Count")]
        [Description("The total count of the number of times the license was activated.")]
        public string? TotalCount
        {
            get => _totalCount; private set
            {
                if (_totalCount == value)
                {
                    return;
                }

                _totalCount = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TotalCount)));
            }
        }

        public string? TotalCountCaption => this.GetDisplayName(nameof(TotalCount));

        public string? TotalCountToolTip => this.GetDescription(nameof(TotalCount));

        public bool? TotalCountVisible => !_totalCount.IsNullOrEmpty();

        [DisplayName("User")]
        [Description("The user associated with the license.")]
        public string? User
        {
            get => _user; private set
            {
                if (_user == value)
                {
                    return;
                }

                _user = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(User)));
            }
        }

        public string? UserCaption => this.GetDisplayName(nameof(User));

        public string? UserToolTip => this.GetDescription(nameof(User));

        public bool? UserVisible => !_user.IsNullOrEmpty();

        [DisplayName("Validity Period")]
        [Description("The validity period for the license.")]
        public string? ValidityPeriod
        {
            get => _validityPeriod; private set
            {
                if (_validityPeriod == value)
                {
                    return;
                }

                _validityPeriod = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ValidityPeriod)));
            }
        }

        public string? ValidityPeriodCaption => this.GetDisplayName(nameof(ValidityPeriod));

        public string? ValidityPeriodToolTip => this.GetDescription(nameof(ValidityPeriod));

        public bool? ValidityPeriodVisible => !_validityPeriod.IsNullOrEmpty();

        [DisplayName("Validity With Grace Period")]
        [Description("The validity period taking into account of the grace period.")]
        public string? ValidityWithGracePeriod
        {
            get => _validityWithGracePeriod; private set
            {
                if (_validityWithGracePeriod == value)
                {
                    return;
                }

                _validityWithGracePeriod = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ValidityWithGracePeriod)));
            }
        }

        public string? ValidityWithGracePeriodCaption => this.GetDisplayName(nameof(ValidityWithGracePeriod));

        public string? ValidityWithGracePeriodToolTip => this.GetDescription(nameof(ValidityWithGracePeriod));

        public bool? ValidityWithGracePeriodVisible => !_validityWithGracePeriod.IsNullOrEmpty();

        /// <summary>
        /// Exposed to the view as a bindable command; it is built in the constructor around
        /// explore_license_path.
        /// </summary>
        public IAsyncRelayCommand ExploreLicensePathAsync { get; }

        /// <summary>
        /// Opens Explorer with the license file selected, passing "/select, " followed by the path
        /// as the argument. It does nothing when the path is null or empty.
        /// </summary>
        public async Task explore_license_path()
        {
            if (!LicensePath.IsNullOrEmpty())
            {
                // Process.Start runs inside Task.Run, so starting Explorer does not block the
                // calling thread. The returned process is not kept or awaited beyond its launch.
                await Task.Run(() => Process.Start("explorer.exe", "/select, " + LicensePath));
            }
        }

        public CurrentLicenseViewModel(IRalrinorLogger ralrinorLogger, ILSRLicManager manager)
        {
            // Both dependencies are checked before any field is assigned or any event is
            // subscribed, so a null argument fails fast and leaves nothing half-wired.
            ArgumentNullException.ThrowIfNull(manager);
            ArgumentNullException.ThrowIfNull(ralrinorLogger);
            _manager = manager;
            _logger = ralrinorLogger;

            // The command wraps explore_license_path, which reads LicensePath when it runs, so it
            // always uses the latest path set by Update.
            ExploreLicensePathAsync = new AsyncRelayCommand(explore_license_path);

            // Subscribing before the first pull means any status change raised after this point
            // also refreshes the properties, not just the initial snapshot.
            _manager.LicenseStatusChanged += _manager_LicenseStatusChanged;

            // A failure while reading the initial info is logged instead of thrown, so the view
            // model is still built. Properties not yet assigned stay null, and their Visible flags
            // treat them as absent.
            try
            {
                UpdatePropertiesFromLicenseInfo(_manager);
            }
            catch (Exception ex)
            {
                _logger.Error("Error during initial license info update in CurrentLicenseViewModel constructor:", ex);
            }
        }

        /// <summary>
        /// Shared by the constructor and the status-change handler. A null manager returns without
        /// touching any property.
        /// </summary>
        private void UpdatePropertiesFromLicenseInfo(ILSRLicManager? manager)
        {
            if (manager == null)
            {
                return;
            }

            // GetLicenseInfo returns a wrapper with HasValue and Value. Update runs only when it
            // holds a non-null value; otherwise the previous property values are left as they
            // were.
            var info = manager.GetLicenseInfo();
            if (info.HasValue && info.Value != null)
            {
                Update(info.Value);
            }
        }

        /// <summary>
        /// The event argument is ignored and the stored _manager is queried instead, so both paths
        /// read from the same manager instance.
        /// </summary>
        private void _manager_LicenseStatusChanged(ILSRLicManager l)
        {
            // Exceptions are caught and logged so they do not escape into the manager's event
            // invocation.
            try
            {
                UpdatePropertiesFromLicenseInfo(_manager);
            }
            catch (Exception ex)
            {
                _logger?.Error("Error in CurrentLicenseViewModel.LicenseStatusChanged handler:", ex);
            }
        }

        /// <summary>
        /// Copies every displayed value from the license info in one pass. Each assignment goes
        /// through a private setter, so only properties whose text actually changed raise
        /// PropertyChanged. Nullable numbers become an empty string when missing, which their
        /// Visible flags read as hidden.
        /// </summary>
        public void Update(ILicenseInfo info)
        {
            // The enum value becomes display text through GetEnumDescription instead of its raw
            // name.
            AuthorizationType = info.AuthorizationType.GetEnumDescription();

            // Null becomes an empty string rather than "Day(s)" on its own. A value like 30
            // becomes "30 Day(s)", the exact form DaysRemainingVisible checks against.
            DaysRemaining = info.Days_Remaining == null ? string.Empty : info.Days_Remaining + " Day(s)";

            SubscriptionGracePeriod = info.SubscriptionGracePeriod == null ? string.Empty : info.SubscriptionGracePeriod + " Day(s)";

            // Boolean-like values are stored as their ToString text, so IsTrial and IsValid hold
            // words rather than bools.
            IsTrial = info.IsTrial.ToString();
            IsValid = info.IsValid.ToString();
            // Lowercase "day(s) ago" here differs from the "Day(s)" suffix used above; no Visible
            // check compares against this text.
            LastChecked = info.Days_Since_Check == null ? string.Empty : $"{info.Days_Since_Check} day(s) ago";

            LicenseKey = info.LicenseKey;

            LicensePath = info.LicenseFileFullPath;

            LicenseType = info.LicenseType.GetEnumDescription();

            // Numeric counts are stored as text, so MaxActivations, TimesActivated and TotalCount
            // are compared and shown as strings.
            MaxActivations = info.Max_Activations.ToString();
            ProductCode = info.ProductCode;
            ProductName = info.ProductName;

            // A start date within two days of DateTime.MaxValue is treated as no date and shown
            // empty. For example, DateTime.MaxValue itself fails the test and yields an empty
            // string, while any ordinary date passes and is formatted with the current culture.
            // The two-day margin also keeps the comparison clear of any overflow at the top of the
            // range.
            StartDate = info.StartDate < DateTime.MaxValue.AddDays(-2) ? info.StartDate.ToString() : string.Empty;

            Status = info.Status;
            TimesActivated = info.Times_Activated.ToString();
            TotalCount = info.TotalCount.ToString();
            User = info.User;

            // A missing date yields an empty string. Otherwise the value is converted to local
            // time and formatted as year-month-day and 24-hour hours:minutes:seconds, prefixed
            // with "Until ". This fixed format does not vary with the user's culture, unlike
            // StartDate.
            ValidityPeriod = info.Validity_Period == null ? string.Empty : "Until " + info.Validity_Period.Value.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
            // Uses the same formatting as ValidityPeriod, so both rows read alike; the
            // empty-string case hides the row through ValidityWithGracePeriodVisible.
            ValidityWithGracePeriod = info.ValidityWithGracePeriod == null ? string.Empty : "Until " + info.ValidityWithGracePeriod.Value.ToLocalTime().ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
