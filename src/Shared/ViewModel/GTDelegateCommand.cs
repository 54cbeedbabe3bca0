/*
 * Wraps a parameterless action as an ICommand: Execute runs it only when the optional predicate
 * allows, and bound controls learn of changes only when RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace Shared.ViewModel
{
    public class GTDelegateCommand : ICommand
    {
        private readonly Action _execute;
        private Func<bool> _canExecute;

        public GTDelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // With no predicate set, the command is always executable; the parameter is ignored.
            return _canExecute?.Invoke() ?? true;
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                _execute();
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public void SetCanExecute(Func<bool> canExecute)
        {
            // This does not raise CanExecuteChanged, so call RaiseCanExecuteChanged afterwards to
            // refresh bound controls.
            _canExecute = canExecute;
        }
    }
}
