using Microsoft.Extensions.DependencyInjection;
using Ralrinor.LicenseManager.ViewModels;
using static Ralrinor.LicenseManager.Tests.TestHost;

namespace Ralrinor.LicenseManager.Tests;

[Collection("LicenseManager")]
public class ViewModelTests
{
    [Fact]
    public async Task ActivateKey_FollowsKeyPattern_AndReportsARefusedKeyAsNotFound()
    {
        using var provider = Build();
        var vm = provider.GetRequiredService<ActivationViewModelFactory>().Create();
        Assert.False(vm.ActivateEnable);
        vm.EntryKey = "ab12-cd34-ef56-gh78";
        Assert.False(vm.ActivateEnable);
        vm.EntryKey = "AB12-CD34-EF56-GH78";
        Assert.True(vm.ActivateEnable);

        await vm.ActivateAsync.ExecuteAsync(null!);

        Assert.False(vm.ActivatedSuccess);
        Assert.Equal("The license key you entered was not found. Please check your key and try again.", vm.ActivatedMessage);
    }

    [Theory]
    [InlineData(false, "sample-product", "License service is not available. Please restart the application and try again.")]
    [InlineData(true, "no-such-product", "This software is not configured for license key activation.")]
    public async Task ActivateKey_StopsBeforeTheServer_WithoutManagerOrKeyBasedProduct(bool withManager, string productCode, string message)
    {
        using var provider = Build(new() { [Section + "ProductCode"] = productCode }, withManager);
        var vm = provider.GetRequiredService<ActivationViewModelFactory>().Create();
        vm.EntryKey = "AB12-CD34-EF56-GH78";

        await vm.ActivateAsync.ExecuteAsync(null!);

        Assert.False(vm.ActivatedSuccess);
        Assert.Equal(message, vm.ActivatedMessage);
    }

    [Fact]
    public async Task Trial_Refusal_SetsFailureAndMessage()
    {
        using var provider = Build();
        var vm = provider.GetRequiredService<TrialActivationViewModelFactory>().Create();

        await vm.GetTrialLicenseAsync.ExecuteAsync(null!);

        Assert.False(vm.ActivatedSuccess);
        Assert.Contains("refused the trial", vm.ActivatedMessage);
    }

    [Fact]
    public async Task CurrentLicense_ShowsValuesCaptionsAndVisibility_AndRefreshesOnStatusChange()
    {
        using var provider = Build();
        var manager = provider.Manager();
        var vm = provider.GetRequiredService<CurrentLicenseViewModelFactory>().Create(manager);
        Assert.Equal(("Sample Product", "Product Name", true), (vm.ProductName, vm.ProductNameCaption, vm.ProductNameVisible!.Value));
        Assert.Equal(("None", false), (vm.Status, vm.IsTrialVisible!.Value));

        vm.Update(new Models.LicenseInfo
        {
            ProductName = "Other",
            Days_Remaining = 5,
            SubscriptionGracePeriod = 0,
            LicenseType = Models.LSRLicenseType.TimeLimited,
            IsTrial = true,
            Validity_Period = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Local),
        });
        Assert.Equal(("5 Day(s)", true), (vm.DaysRemaining, vm.DaysRemainingVisible!.Value));
        Assert.Equal(("0 Day(s)", false), (vm.SubscriptionGracePeriod, vm.SubscriptionGracePeriodVisible!.Value));
        Assert.Equal(("Time Limited", true), (vm.LicenseType, vm.LicenseTypeVisible!.Value));
        Assert.Equal(("True", true), (vm.IsTrial, vm.IsTrialVisible!.Value));
        Assert.Equal("Until 2030-01-02 03:04:05", vm.ValidityPeriod);
        Assert.Equal("Other", vm.ProductName);

        vm.Update(new Models.LicenseInfo { LicenseType = Models.LSRLicenseType.Unknown });
        Assert.False(vm.LicenseTypeVisible);
        Assert.False(vm.DaysRemainingVisible);

        await manager.ActivateLicenseByKeyAsync("AB12-CD34-EF56-GH78");
        Assert.Equal("Sample Product", vm.ProductName);
    }

    [Fact]
    public void ProductDetails_ShowsDisplayStrings()
    {
        using var provider = Build();
        var factory = provider.GetRequiredService<ProductDetailsViewModelFactory>();
        var vm = factory.Create(provider.Manager().LicenseInfo);
        Assert.Equal(("Sample Product", "sample-product", "Yes", "14", "LicenseKey-based"), (vm.ProductName, vm.ProductCode, vm.IsTrial, vm.TrialPeriod, vm.AuthorizationType));
        Assert.Null(vm.Key);

        vm.Update(new Models.LicenseInfo { IsTrialAllowed = false, TrialPeriod = 30, AuthorizationType = AuthorizationType.UserBased, LicenseKey = "K" });
        Assert.Equal(("No", "14", "User-based", "K"), (vm.IsTrial, vm.TrialPeriod, vm.AuthorizationType, vm.Key));
        Assert.Throws<ArgumentNullException>(() => factory.Create(null));
    }

    [Fact]
    public void Portal_WithNoLicense_ShowsTheInvalidView()
    {
        using var provider = Build();
        var portal = provider.GetRequiredService<IPortalViewModel>();
        Assert.True(portal.InvalidLicenseViewVisibility);
        Assert.False(portal.ValidLicenseViewVisibility);
    }
}
