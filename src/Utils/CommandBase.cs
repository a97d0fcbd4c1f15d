/*
 * Provides two abstract command bases for UI binding. The parameterless one starts an asynchronous
 * Execute without awaiting it and also reports CanExecute as a changeable property. The typed one
 * casts the bound parameter to T and runs a synchronous Execute. In both, RaiseCanExecuteChanged
 * is how a subclass tells bound controls to query CanExecute again. Nothing here raises it on its
 * own, so a subclass must call it whenever the inputs to CanExecute change.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Ralrinor.LicenseManager.Utils
{
    public abstract class CommandBase : ICommand, INotifyPropertyChanged, IAsyncRelayCommand
    {
        /// <summary>
        /// This is a property rather than a method so that RaiseCanExecuteChanged can also announce
        /// it through PropertyChanged; the ICommand parameter is ignored.
        /// </summary>
        public abstract bool CanExecute { get; }
        protected abstract Task Execute();

        public abstract Task ExecuteAsync(object value);

        /// <summary>
        /// Executes the command asynchronously if it can be executed.
        /// </summary>
        /// <returns>True if the command was executed, false otherwise.</returns>
        public bool TryExecute()
        {
            if (!this.CanExecute)
            {
                return false;
            }

            // Fire-and-forget pattern
            _ = Execute();

            // True means the task was started, not that it finished or succeeded; the task is
            // discarded, so callers cannot await it or see its outcome through this method.
            return true;
        }

        public virtual void RaiseCanExecuteChanged()
        {
            // Both notifications are sent: PropertyChanged serves bindings on the CanExecute
            // property, and CanExecuteChanged serves controls bound through ICommand.
            RaisePropertyChanged(nameof(CanExecute));
            this.CanExecuteChanged?.Invoke(this, new EventArgs());
        }

        public void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The property name is resolved from the given lambda through
        /// ExpressionUtilities.GetPropertyName instead of being passed as a string.
        /// </summary>
        public void RaisePropertyChanged(Expression<Func<object>> propertyNameExpression)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(ExpressionUtilities.GetPropertyName(propertyNameExpression)));
        }

        public void RaisePropertyChanged<TClass>(Expression<Func<TClass, object>> propertyNameExpression)
        {
            RaisePropertyChanged(new PropertyChangedEventArgs(ExpressionUtilities.GetPropertyName(propertyNameExpression)));
        }

        /// <summary>
        /// Every overload ends here, so a subclass that overrides this sees all property
        /// notifications.
        /// </summary>
        protected virtual void RaisePropertyChanged(PropertyChangedEventArgs args)
        {
            this.PropertyChanged?.Invoke(this, args);
        }

        #region NotifyPropertyChanged members

        public event EventHandler? CanExecuteChanged;

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Unlike TryExecute, this does not check CanExecute first; it relies on the caller having
        /// done so.
        /// </summary>
        void ICommand.Execute(object? parameter)
        {
            _ = Execute();
        }

        bool ICommand.CanExecute(object? parameter)
        {
            return this.CanExecute;
        }

        #endregion
    }

    /// <summary>
    /// Unlike the parameterless base, Execute here runs synchronously and CanExecute receives the
    /// parameter, so availability can depend on it.
    /// </summary>
    public abstract class CommandBase<T> : ICommand
    {
        /// <summary>
        /// Executes the command if it can be executed.
        /// </summary>
        /// <returns>True if the command was executed, false otherwise.</returns>
        public bool TryExecute(T parameter)
        {
            if (!this.CanExecute(parameter))
            {
                return false;
            }

            Execute(parameter);

            return true;
        }

        public virtual void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, new EventArgs());
        }

        protected abstract void Execute(T parameter);

        protected CommandBase()
        {
        }

        #region Explicit implementation of ICommand
        
        public event EventHandler CanExecuteChanged;

        [DebuggerStepThrough]
        bool ICommand.CanExecute(object parameter)
        {
            // The object parameter is cast to T. A parameter of another type throws
            // InvalidCastException, and null throws when T is a non-nullable value type.
            return this.CanExecute((T)parameter);
        }

        void ICommand.Execute(object parameter)
        {
            Execute((T)parameter);
        }

        [DebuggerStepThrough]
        public abstract bool CanExecute(T parameter);

        #endregion
    }
}
