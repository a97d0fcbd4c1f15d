/*
 * Trial request contract: a trial-fetching command plus settable result message and success flag,
 * without INotifyPropertyChanged.
 */
using Ralrinor.LicenseManager.Utils;
using System.ComponentModel;

namespace Ralrinor.LicenseManager.ViewModels
{
    public interface ITrialActivationViewModel
    {
        #region Properties

        string? ActivatedMessage { get; set; }

        bool? ActivatedSuccess { get; set; }

        IAsyncRelayCommand GetTrialLicenseAsync { get; }

        #endregion Properties
    }
}
