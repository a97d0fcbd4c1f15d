using static Ralrinor.LicenseManager.Tests.TestHost;

namespace Ralrinor.LicenseManager.Tests;

// LicenseManager.GetInstance() is one per process, so every test that builds a manager shares
// this collection and none runs in parallel with another.
[Collection("LicenseManager")]
public class LicManagerTests
{
    private const string Key = "AB12-CD34-EF56-GH78";

    [Fact]
    public void Registration_BindsSection_AndRunsWithoutProductCode()
    {
        using var provider = Build(new() { [Section + "ProductCode"] = "sample-product", [Section + "AppVersion"] = "1.2.3", [Section + "ServerCheckTimeLimitDays"] = "3" });
        var config = provider.Manager().Config;
        Assert.Equal(("sample-product", "1.2.3", 3), (config.ProductCode, config.AppVersion, config.ServerCheckTimeLimitDays));

        using var unconfigured = Build(new() { [Section + "AppName"] = "Host" });
        var manager = unconfigured.Manager();
        var valid = manager.IsLicenseValid();
        Assert.False(valid.HasValue);
        Assert.Contains("LicenseManager instance is null", valid.Messages.Single());
        Assert.False(manager.GetLicenseInfo().HasValue);
        Assert.Null(manager.LicenseInfo);
    }

    [Fact]
    public void GetLicenseInfo_CarriesProduct_AndUpdatesConfig()
    {
        using var provider = Build(new() { [Section + "ProductCode"] = "sample-product", [Section + "AppName"] = "Host", [Section + "AppVersion"] = "1.2.3" });
        var manager = provider.Manager();
        var info = manager.GetLicenseInfo().Value;
        Assert.Equal(("Sample Product", "sample-product", true, 14u, AuthorizationType.KeyBased, "None"),
            (info.ProductName, info.ProductCode, info.IsTrialAllowed!.Value, info.TrialPeriod!.Value, info.AuthorizationType!.Value, info.Status));
        Assert.Null(info.LicenseKey);
        Assert.Equal(("Sample Product", "1.2.3"), (manager.Config.AppName, manager.Config.AppVersion));
        Assert.Same(info, manager.LicenseInfo);
    }

    [Fact]
    public void GetLicenseInfo_TurnsAnSdkFailureIntoAnErrorResult()
    {
        using var provider = Build(new() { [Section + "ProductCode"] = "no-such-product" });
        var result = provider.Manager().GetLicenseInfo();
        Assert.False(result.HasValue);
        Assert.Contains("no-such-product", result.Messages.Single());
    }

    [Fact]
    public void Status_WithNoLicense_IsNone()
    {
        using var provider = Build();
        var manager = provider.Manager();
        Assert.Equal(LSRLicenseStatus.None, manager.GetStatus());
        Assert.False(manager.IsTrial());
        Assert.False(manager.IsActive);
    }

    [Fact]
    public void IsLicenseValid_WithNoLicense_IsFalse()
    {
        using var provider = Build();
        var valid = provider.Manager().IsLicenseValid();
        Assert.True(valid.HasValue);
        Assert.False(valid.Value);
    }

    [Fact]
    public async Task ActivationByKey_IsRefusedWithTheServersMessage()
    {
        using var provider = Build();
        var manager = provider.Manager();
        var activated = manager.ActivateLicense(Key);
        Assert.False(activated.Value);
        Assert.Contains("not found", activated.Messages.Single());

        var byKey = await manager.ActivateLicenseByKeyAsync(Key);
        Assert.False(byKey.Value);
        Assert.StartsWith("License activation failed: ", byKey.Messages.Single());
        Assert.Contains("not found", byKey.Messages.Single());

        var noKey = await manager.ActivateLicenseByKeyAsync(null!);
        Assert.Equal("License key is null, cannot activate license", noKey.Messages.Single());
    }

    [Fact]
    public async Task Trial_IsRefused_AndCustomerEmailIsChecked()
    {
        using var provider = Build();
        var trial = await provider.Manager().GetAndActivateTrialLicenseAsync(LSRCustomer.Create("you@example.com").Value);
        Assert.False(trial.Value);
        Assert.Contains("refused the trial", trial.Messages.Single());

        var blank = LSRCustomer.Create(" ");
        Assert.False(blank.HasValue);
        Assert.Equal("Email is required.", blank.Messages.Single());
        Assert.Equal("Email is not in a valid format.", LSRCustomer.Create("not-an-email").Messages.Single());
    }

    [Fact]
    public async Task Deactivation_WithNoLicense_SucceedsAndClearsLocalStorage()
    {
        var licenseFile = Path.GetTempFileName();
        using var provider = Build(new() { [Section + "ProductCode"] = "sample-product", [Section + "ExtendedOptions:LicenseFilePath"] = licenseFile });
        var manager = provider.Manager();

        var deactivated = await manager.DeactivateLicenseAsync();
        Assert.True(deactivated.Value);
        Assert.Equal(new[] { "No activated_trial_license to deactivate" }, deactivated.Messages);
        Assert.True(File.Exists(licenseFile));

        var cleared = await manager.DeactivateAndClearLocalStorageAsync();
        Assert.True(cleared.Value);
        Assert.Equal(new[] { "License deactivated and local storage cleared successfully.", "No activated_trial_license to deactivate" }, cleared.Messages);
        Assert.False(File.Exists(licenseFile));
    }

    [Fact]
    public async Task StatusChanged_ReachesEveryHandler_WhenOneThrows()
    {
        using var provider = Build();
        var manager = provider.Manager();
        var reached = 0;
        manager.LicenseStatusChanged += _ => throw new InvalidOperationException("handler failed");
        manager.LicenseStatusChanged += l => reached += l == manager ? 1 : 0;

        var result = await manager.ActivateLicenseByKeyAsync(Key);

        Assert.False(result.Value);
        Assert.Equal(1, reached);
    }
}
