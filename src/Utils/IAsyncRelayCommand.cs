/*
 * Async command contracts: one extends ICommand with awaitable ExecuteAsync; the generic one, not
 * an ICommand, exposes IsRunning and typed CanExecute.
 */
using System.Windows.Input;

namespace Ralrinor.LicenseManager.Utils
{
    public interface IAsyncRelayCommand : ICommand
    {
        #region Methods

        Task ExecuteAsync(object value);

        #endregion Methods

    }

    public interface IAsyncRelayCommand<TParameter>
    {
        #region Properties

        bool IsRunning { get; }

        #endregion Properties

        #region Methods

        bool CanExecute(TParameter parameter);

        #endregion Methods

    }
}
