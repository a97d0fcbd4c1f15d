/*
 * Holds a snapshot of one license as nullable values that code in this assembly fills through
 * internal setters and other code only reads. It implements ILicenseInfo and adds
 * IsSubscriptionGracePeriodStarted, backed by an explicit field. DisplayName attributes on some
 * properties give labels that GetDisplayName returns, and ToString writes a short multi-line
 * summary of the product, key, user, trial and authorization values.
 */
using Ralrinor.LicenseManager.Utils;
using System.ComponentModel;

namespace Ralrinor.LicenseManager.Models
{
    public class LicenseInfo : ILicenseInfo
    {
        #region Fields

        /// <summary>
        /// Backing field for IsSubscriptionGracePeriodStarted; it stays null until an internal
        /// setter assigns it.
        /// </summary>
        private bool? _isSubscriptionGracePeriodStarted;

        #endregion Fields

        #region Properties

        [DisplayName("Authorization Type")]
        public AuthorizationType? AuthorizationType
        {
            get; internal set;
        }

        /// <summary>
        /// Signed, unlike the uint counters such as Max_Activations and Times_Activated.
        /// </summary>
        public int? Days_Remaining { get; internal set; }

        public int? Days_Since_Check { get; internal set; }

        public uint? SubscriptionGracePeriod { get; internal set; }

        public DateTime? GracePeriodEndDateTime
        {
            get; internal set;
        }
        public double? GracePeriodHoursRemaining { get; internal set; }

        public bool? IsGracePeriodStarted { get; internal set; }

        /// <summary>
        /// Not declared on ILicenseInfo, so code holding only the interface cannot read this value.
        /// </summary>
        public bool? IsSubscriptionGracePeriodStarted
        {
            get => _isSubscriptionGracePeriodStarted;
            internal set => _isSubscriptionGracePeriodStarted = value;
        }

        [DisplayName("Is Trial Allowed")]
        public bool? IsTrialAllowed { get; internal set; }

        [DisplayName("License File Full Path")]
        public string? LicenseFileFullPath
        {
            get; internal set;
        }

        public string? LicenseKey
        {
            get; internal set;
        }

        [DisplayName("License Type")]
        public LSRLicenseType? LicenseType
        {
            get; internal set;
        }
        public uint? Max_Activations { get; internal set; }

        [DisplayName("Product Code")]
        public string? ProductCode
        {
            get; internal set;
        }

        [DisplayName("Product Name")]
        public string? ProductName
        {
            get; internal set;
        }

        public uint? Times_Activated { get; internal set; }

        public uint? Transfer_Count { get; internal set; }

        [DisplayName("Trial Period")]
        public uint? TrialPeriod
        {
            get; internal set;
        }

        public string? User { get; internal set; }

        public DateTime? Validity_Period
        {
            get; internal set;
        }
        public DateTime? ValidityWithGracePeriod { get; internal set; }

        [DisplayName("Version Info")]
        public LSRVersionInfo? VersionInfo
        {
            get; internal set;
        }

        public bool? IsTrial { get; internal set; }

        public bool? IsValid { get; internal set; }

        public DateTime? StartDate { get; internal set; }

        public string? Status { get; internal set; }

        public int? TotalCount { get; internal set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes eight labelled lines, each ending in a newline; a null property prints as empty
        /// text after its label, and AuthorizationType prints its member name such as KeyBased
        /// rather than its Description text.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine($"Product Name: {ProductName}");
            sb.AppendLine($"Product Code: {ProductCode}");
            sb.AppendLine($"LicenseKey: {LicenseKey}");
            sb.AppendLine($"User: {User}");
            sb.AppendLine($"Is Trial Allowed: {IsTrialAllowed}");
            sb.AppendLine($"Trial Period: {TrialPeriod}");
            sb.AppendLine($"Authorization Type: {AuthorizationType}");
            // LSRVersionInfo does not override ToString, so this line shows its type name, or
            // nothing when VersionInfo is null.
            sb.AppendLine($"Version Info: {VersionInfo}");
            return sb.ToString();
        }
        #endregion Methods
    }
}
