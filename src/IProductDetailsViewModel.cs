/*
 * Product details held as editable strings, including trial flag, authorization type and trial
 * period, refreshed from a LicenseInfo through Update.
 */
using Ralrinor.LicenseManager.Models;
using System.ComponentModel;

namespace Ralrinor.LicenseManager
{
    public interface IProductDetailsViewModel
    {
        string Key { get; set; }
        string AuthorizationType { get; set; }
        string IsTrial { get; set; }
        string ProductCode { get; set; }
        string ProductName { get; set; }
        string TrialPeriod { get; set; }

        void Update(Models.LicenseInfo value);

    }
}
