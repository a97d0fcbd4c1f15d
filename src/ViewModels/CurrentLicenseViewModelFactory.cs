using Microsoft.Extensions.DependencyInjection;

namespace Ralrinor.LicenseManager.ViewModels;

/// <summary>
/// Factory class for creating instances of ICurrentLicenseViewModel with required dependencies.
/// </summary>
/// <remarks>Use this factory to encapsulate the instantiation logic for ICurrentLicenseViewModel, ensuring that
/// all required dependencies are properly resolved from the service provider. This approach promotes consistency and
/// simplifies dependency management when creating view model instances.</remarks>
/// <param name="serviceProvider">The service provider used to resolve dependencies for ICurrentLicenseViewModel instances.</param>
public class CurrentLicenseViewModelFactory(IServiceProvider serviceProvider)
{
    /// <summary>
    /// The caller supplies the licence manager and only the logger is resolved; a missing logger
    /// registration throws. Each call returns a new view model.
    /// </summary>
    public ICurrentLicenseViewModel Create(ILSRLicManager lm)
    {
        var logger = serviceProvider.GetRequiredService<RalrinorLogging.IRalrinorLogger>();
        return new CurrentLicenseViewModel(logger, lm);
    }
}
