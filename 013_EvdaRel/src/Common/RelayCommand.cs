/*
 * An ICommand whose Execute and CanExecute forward to the supplied delegates. Consumers learn that
 * executability has changed only when RaiseCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace EvdaRel.Common
{
    public class RelayCommand : ICommand
    {
        private Func<object, bool> _canExecute;
        private Action<object> _execute;

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute = null)
        {
            // Rejects a missing action up front, so Execute never calls a null delegate.
            if (execute == null)
            {
                throw new ArgumentException("execute");
            }

            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command is always enabled.
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
