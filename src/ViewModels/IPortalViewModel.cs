/*
 * Shows valid or invalid license views through two flags, offers async deactivation, and raises
 * property-change notifications.
 */
using Ralrinor.LicenseManager.Utils;
using System.ComponentModel;

namespace Ralrinor.LicenseManager.ViewModels
{
    public interface IPortalViewModel : INotifyPropertyChanged
    {
        #region Properties
        bool InvalidLicenseViewVisibility { get; }

        bool ValidLicenseViewVisibility { get; }

        IAsyncRelayCommand DeactivateLicenseAsync { get; }

        #endregion Properties

    }
}
