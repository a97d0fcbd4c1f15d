// Stand-in for the LicenseSpring SDK: the licence members that Ralrinor.LicenseManager calls.
// Nothing implements ILicense, since the licence server stand-in never grants a licence.
namespace LicenseSpring;

public interface ILicense
{
    LicenseID Id();
    LicenseType Type();
    ILicenseStatus Status();
    object? Check(object? extension, bool online);
    bool IsValid();
    bool IsExpired();
    bool IsTrial();
    bool Deactivate(bool removeLocalData);
    string? User();
    LicenseUser? LicenseUser();
    DateTime? StartDate();
    DateTime? ValidityPeriod();
    DateTime? ValidityWithGracePeriod();
    int DaysRemaining();
    int DaysPassedSinceLastCheck();
    uint TransferCount();
    uint TimesActivated();
    uint MaxActivations();
    int TotalConsumption();
    uint SubscriptionGracePeriod();
    DateTime? GracePeriodEndDateTime();
    double GracePeriodHoursRemaining();
    bool IsGracePeriodStarted();
    bool IsSubscriptionGracePeriodStarted();
}

public interface ILicenseStatus
{
    bool IsExpired();
    bool IsEnabled();
    bool IsActive();
    bool IsOk();
}
