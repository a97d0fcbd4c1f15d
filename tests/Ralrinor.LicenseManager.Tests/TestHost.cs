using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Ralrinor.LicenseManager.ViewModels;
using RalrinorLogging;

namespace Ralrinor.LicenseManager.Tests;

/// <summary>
/// Joins the library as a host does: the logger, AddLicenseManager on an in-memory configuration,
/// and the view-model registrations.
/// </summary>
internal static class TestHost
{
    public const string Section = "LSRLICConifg:";

    public static ServiceProvider Build(Dictionary<string, string?>? settings = null, bool withManager = true)
    {
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(settings ?? new() { [Section + "ProductCode"] = "sample-product" })
            .Build();
        var services = new ServiceCollection();
        services.AddSingleton<IRalrinorLogger, ConsoleLogger>();
        if (withManager)
            services.AddLicenseManager(configuration);
        services.AddActivationViewModelFactory()
            .AddCurrentLicenseViewModelFactory()
            .AddPortalViewModel()
            .AddProductDetailsViewModelFactory()
            .AddTrialActivationViewModelFactory();
        return services.BuildServiceProvider();
    }

    public static ILSRLicManager Manager(this IServiceProvider provider) => provider.GetRequiredService<ILSRLicManager>();
}
