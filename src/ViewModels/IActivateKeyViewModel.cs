/*
 * Key-entry contract: EntryKey holds the typed key, ValidateKeyEntry reports pass/fail with
 * results, ActivateAsync activates, and changes raise notifications.
 */
using LicenseSpring;
using Ralrinor.LicenseManager.Utils;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace Ralrinor.LicenseManager.ViewModels
{
    public interface IActivateKeyViewModel : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Both patterns require four groups of four uppercase letters or digits, but only
        /// VALIDATIONREGEX is anchored, so XABCD-1234-EFGH-5678 contains a mask match yet fails
        /// validation.
        /// </summary>
        const string ENTRYKEYMASK = @"[A-Z0-9]{4}-[A-Z0-9]{4}-[A-Z0-9]{4}-[A-Z0-9]{4}";
        const string VALIDATIONREGEX = @"^[A-Z0-9]{4}-[A-Z0-9]{4}-[A-Z0-9]{4}-[A-Z0-9]{4}$";

        IAsyncRelayCommand ActivateAsync { get; }

        string? ActivatedMessage { get; }

        bool? ActivatedSuccess { get; }

        bool ActivateEnable
        {
            get;
        }

        string ActivateToolTip { get; }

        string EntryKey { get; set; }

        string EntryKeyCaption { get; }

        string EntryKeyToolTip { get; }

        (bool ok, List<ValidationResult> results) ValidateKeyEntry();

        #endregion Properties

    }
}
