/*
 * Stores a single service provider in a static field shared by the whole process.
 */
namespace Ralrinor.LicenseManager;

using System;

public static class DIServiceProvider
{
    private static IServiceProvider _service_Provider;

    public static IServiceProvider Instance
    {
        get => _service_Provider;
        // Assigning null throws, but reading before any assignment returns null.
        set => _service_Provider = value ?? throw new ArgumentNullException(nameof(value));
    }
}
