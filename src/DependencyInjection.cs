/*
 * Registers license settings bound from configuration and one shared license manager in a service
 * collection.
 */
namespace Ralrinor.LicenseManager;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

public static class DependencyInjection
{
    public static void AddLicenseManager(this IServiceCollection services, IConfiguration config)
    {
        services.Configure<LSRLICConifg>(b =>
        {
            // A missing section binds nothing, so defaults such as seven days for server checks
            // remain.
            config.GetSection("LSRLICConifg").Bind(b);
        });
        services.AddSingleton<ILSRLicManager, LSRLicManager>();
       
    }
}
