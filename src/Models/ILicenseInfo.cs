/*
 * Read-only view of one license's state, with every member nullable so an unfilled field reads as
 * null rather than as a default. LicenseInfo implements it, and ICurrentLicenseViewModel.Update
 * takes it. The types come from this library (AuthorizationType, LSRLicenseType and
 * LSRVersionInfo) rather than from LicenseSpring.
 */
using LicenseSpring;
using System;

namespace Ralrinor.LicenseManager.Models
{
    public interface ILicenseInfo
    {
        DateTime? StartDate
        {
            get;
        }

        AuthorizationType? AuthorizationType
        {
            get;
        }
        /// <summary>
        /// Days_Remaining is a signed int, unlike the uint counters further down.
        /// </summary>
        int? Days_Remaining
        {
            get;
        }

        int? Days_Since_Check
        {
            get;
        }

        DateTime? GracePeriodEndDateTime
        {
            get;
        }
        double? GracePeriodHoursRemaining
        {
            get;
        }

        bool? IsGracePeriodStarted
        {
            get;
        }

        bool? IsTrialAllowed
        {
            get;
        }

        string? LicenseFileFullPath
        {
            get;
        }

        string? LicenseKey
        {
            get;
        }

        /// <summary>
        /// LicExtensions converts between this enum and LicenseSpring.LicenseType in both
        /// directions.
        /// </summary>
        LSRLicenseType? LicenseType
        {
            get;
        }
        uint? Max_Activations
        {
            get;
        }

        string? ProductCode
        {
            get;
        }

        string? ProductName
        {
            get;
        }
        uint? SubscriptionGracePeriod
        {
            get;
        }
        uint? Times_Activated
        {
            get;
        }

        uint? Transfer_Count
        {
            get;
        }

        uint? TrialPeriod
        {
            get;
        }

        string? User
        {
            get;
        }

        DateTime? Validity_Period
        {
            get;
        }
        DateTime? ValidityWithGracePeriod
        {
            get;
        }

        /// <summary>
        /// ToLSRVersionInfo in LicExtensions builds this object from LicenseSpring's IVersionInfo.
        /// </summary>
        LSRVersionInfo? VersionInfo
        {
            get;
        }

        bool? IsTrial
        {
            get;
        }

        bool? IsValid
        {
            get;
        }
        string? Status
        {
            get;
        }
        int? TotalCount
        {
            get;
        }
    }
}
