using Microsoft.Extensions.DependencyInjection;

namespace Ralrinor.LicenseManager.ViewModels;

/// <summary>
/// Provides a method for registering view model and factory instances with a dependency injection service
/// collection.
/// </summary>
/// <remarks>
/// Use this static class to configure view model and factory services in a consistent manner.
/// These methods simplify the registration process and ensure correct lifetime management for each type.
/// </remarks>
public static class DependencyInjection
{
    public static IServiceCollection AddActivationViewModelFactory(this IServiceCollection services)
    {
        // Singleton, so one factory serves the container's lifetime while each Create call builds
        // a new view model.
        services.AddSingleton<ActivationViewModelFactory>();
        return services;
    }


    public static IServiceCollection AddCurrentLicenseViewModelFactory(this IServiceCollection services)
    {
        services.AddSingleton<CurrentLicenseViewModelFactory>();
        return services;
    }

    public static IServiceCollection AddPortalViewModel(this IServiceCollection services)
    {
        // Register the view model as transient to ensure a new instance is created each time it is requested.
        services.AddTransient<IPortalViewModel, PortalViewModel>();
        // Each method returns the same collection so registrations can be chained.
        return services;
    }

    public static IServiceCollection AddProductDetailsViewModelFactory(this IServiceCollection services)
    {
        // Calling this twice adds a second registration; nothing here checks for an existing one.
        services.AddSingleton<ProductDetailsViewModelFactory>();
        return services;
    }

    public static IServiceCollection AddTrialActivationViewModelFactory(this IServiceCollection services)
    {
        services.AddSingleton<TrialActivationViewModelFactory>();
        return services;
    }
}
