// Stands in for Prism's Prism.Commands.DelegateCommand (Prism is not served here): only the members this program calls.
using System;

namespace Prism.Commands
{
    /// <summary>
    /// Command that runs an action, enabled while the given condition holds.
    /// </summary>
    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public bool CanExecute() => _canExecuteMethod();

        public void Execute() => _executeMethod();

        protected override bool CanExecute(object parameter) => CanExecute();

        protected override void Execute(object parameter) => Execute();
    }
}
