namespace Ralrinor.LicenseManager.Utils
{
    /// <summary>
    /// Runs a parameterless asynchronous delegate as a command. ExecuteAsync returns the delegate's
    /// task, so a host can await the command.
    /// </summary>
    internal class AsyncRelayCommand : CommandBase
    {
        private readonly Func<Task> _execute;

        public AsyncRelayCommand(Func<Task> execute)
        {
            _execute = execute;
        }

        public override bool CanExecute => true;

        protected override Task Execute() => _execute();

        public override Task ExecuteAsync(object value) => _execute();
    }
}
