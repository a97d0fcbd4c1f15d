/*
 * Describes a read-only view of the current license as a set of display rows. Almost every license
 * field comes as a group of four: the value, a Caption label, a ToolTip text and a nullable
 * Visible flag, so a view can bind each row in the same way. Update, taking an ILicenseInfo, is
 * the only member here that accepts new data, and ExploreLicensePathAsync is the single command.
 * Values are mostly strings, so numbers, dates and enums reach this interface already formatted as
 * text.
 */
using Ralrinor.LicenseManager.Models;
using Ralrinor.LicenseManager.Utils;

namespace Ralrinor.LicenseManager.ViewModels
{
    public interface ICurrentLicenseViewModel
    {
        #region Properties

        /// <summary>
        /// Async command for the LicensePath row; as an IAsyncRelayCommand it runs through
        /// ExecuteAsync with an object argument and also acts as an ICommand.
        /// </summary>
        IAsyncRelayCommand ExploreLicensePathAsync { get; }

        string AuthorizationType { get; }
        string AuthorizationTypeCaption { get; }
        string AuthorizationTypeToolTip { get; }
        bool? AuthorizationTypeVisible { get; }

        string? DaysRemaining { get; }
        string DaysRemainingCaption { get; }
        string DaysRemainingToolTip { get; }
        bool? DaysRemainingVisible { get; }

        string? SubscriptionGracePeriod { get; }
        string SubscriptionGracePeriodCaption { get; }

        /// <summary>
        /// GracePeriodEndDateTime and GracePeriodHoursRemaining keep their DateTime and double
        /// types, unlike the string rows, so the binding side formats them.
        /// </summary>
        DateTime? GracePeriodEndDateTime { get; }
        string GracePeriodEndDateTimeCaption { get; }
        string GracePeriodEndDateTimeToolTip { get; }
        bool? GracePeriodEndDateTimeVisible { get; }

        double? GracePeriodHoursRemaining { get; }
        string GracePeriodHoursRemainingCaption { get; }
        string GracePeriodHoursRemainingToolTip { get; }
        bool? GracePeriodHoursRemainingVisible { get; }
        /// <summary>
        /// The SubscriptionGracePeriod group is split: its value and caption sit above, while its
        /// tooltip and visibility are here.
        /// </summary>
        string SubscriptionGracePeriodToolTip { get; }
        bool? SubscriptionGracePeriodVisible { get; }

        /// <summary>
        /// The two grace-period flags stay bool? rather than text, so null, true and false remain
        /// three distinct states.
        /// </summary>
        bool? IsGracePeriodStarted { get; }
        string IsGracePeriodStartedCaption { get; }
        string IsGracePeriodStartedToolTip { get; }
        bool? IsGracePeriodStartedVisible { get; }

        /// <summary>
        /// ILicenseInfo declares no IsSubscriptionGracePeriodStarted; that value exists only on the
        /// LicenseInfo class.
        /// </summary>
        bool? IsSubscriptionGracePeriodStarted { get; }
        string IsSubscriptionGracePeriodStartedCaption { get; }
        string IsSubscriptionGracePeriodStartedToolTip { get; }
        bool? IsSubscriptionGracePeriodStartedVisible { get; }

        /// <summary>
        /// IsTrial and IsValid are strings here, although ILicenseInfo exposes them as bool?.
        /// </summary>
        string IsTrial { get; }
        string IsTrialCaption { get; }
        string IsTrialToolTip { get; }
        bool? IsTrialVisible { get; }

        string IsValid { get; }
        string IsValidCaption { get; }
        string IsValidToolTip { get; }
        bool? IsValidVisible { get; }

        string LastChecked { get; }
        string LastCheckedCaption { get; }
        string LastCheckedToolTip { get; }
        bool? LastCheckedVisible { get; }

        string? LicenseKey { get; }
        string LicenseKeyCaption { get; }
        string LicenseKeyToolTip { get; }
        bool? LicenseKeyVisible { get; }

        string? LicensePath { get; }
        string LicensePathCaption { get; }
        string LicensePathToolTip { get; }
        bool? LicensePathVisible { get; }

        string LicenseType { get; }
        string LicenseTypeCaption { get; }
        string LicenseTypeToolTip { get; }
        bool? LicenseTypeVisible { get; }

        string? MaxActivations { get; }
        string MaxActivationsCaption { get; }
        string MaxActivationsToolTip { get; }
        bool? MaxActivationsVisible { get; }

        string? ProductCode { get; }
        string ProductCodeCaption { get; }
        string ProductCodeToolTip { get; }
        bool? ProductCodeVisible { get; }

        string? ProductName { get; }
        string ProductNameCaption { get; }
        string ProductNameToolTip { get; }
        bool? ProductNameVisible { get; }

        string? StartDate { get; }
        string StartDateCaption { get; }
        string StartDateToolTip { get; }
        bool? StartDateVisible { get; }

        string? Status { get; }
        string StatusCaption { get; }
        string StatusToolTip { get; }
        bool? StatusVisible { get; }

        string? TimesActivated { get; }
        string TimesActivatedCaption { get; }
        string TimesActivatedToolTip { get; }
        bool? TimesActivatedVisible { get; }

        string? TotalCount { get; }
        string TotalCountCaption { get; }
        string TotalCountToolTip { get; }
        bool? TotalCountVisible { get; }

        string? User { get; }
        string UserCaption { get; }
        string UserToolTip { get; }
        bool? UserVisible { get; }

        string? ValidityPeriod { get; }
        string ValidityPeriodCaption { get; }
        string ValidityPeriodToolTip { get; }
        bool? ValidityPeriodVisible { get; }
        string? ValidityWithGracePeriod { get; }
        string ValidityWithGracePeriodCaption { get; }
        string ValidityWithGracePeriodToolTip { get; }
        bool? ValidityWithGracePeriodVisible { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Takes the interface rather than LicenseInfo, so any ILicenseInfo implementation can
        /// refresh the rows.
        /// </summary>
        void Update(ILicenseInfo info);

        #endregion Methods

    }
}
