using Microsoft.Extensions.DependencyInjection;
using Ralrinor.LicenseManager.Utils;

namespace Ralrinor.LicenseManager.ViewModels;

/// <summary>
/// Factory class for creating IActivateLicenseViewModel instances with the required dependencies.
/// </summary>
/// <remarks>This class simplifies the creation of IActivateLicenseViewModel by resolving the ILicenseManager
/// dependency from the service provider. Use this factory to ensure that view models are constructed with the correct
/// service dependencies in an inversion of control (IoC) container environment.</remarks>
/// <param name="serviceProvider">The service provider used to resolve the view model dependencies.</param>
public class ActivationViewModelFactory(IServiceProvider serviceProvider)
{
    public IActivateKeyViewModel Create()
    {
        // Throws if no logger is registered. The licence manager is optional and may be null,
        // which activation reports as an unavailable service.
        var logger = serviceProvider.GetRequiredService<RalrinorLogging.IRalrinorLogger>();
        
        return new ActivateKeyViewModel(serviceProvider.GetService<ILSRLicManager>(), logger);
    }
}
