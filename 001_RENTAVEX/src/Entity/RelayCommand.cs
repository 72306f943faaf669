/*
 * ICommand that forwards Execute to a supplied delegate and answers CanExecute through an optional
 * predicate.
 */
using System;
using System.Windows.Input;

namespace RENTAVEX.Entity
{
    /// <summary>
    /// Create ICommand use to binding command in VM
    /// </summary>
    public class RelayCommand : ICommand
    {
        private Func<object, bool> _canExecute;
        private Action<object> _execute;

        public RelayCommand(Action<object> execute,
            Func<object, bool> canExecute = null)
        {
            // A null execute throws ArgumentException, with "execute" as its message.
            if (execute == null)
            {
                throw new ArgumentException("execute");
            }
            _execute = execute;

            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the command is always enabled; otherwise the predicate decides for
            // each parameter.
            return _canExecute == null ||
            _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        /// <summary>
        /// Nothing here raises CanExecuteChanged automatically, so callers must call this to make
        /// bound controls re-query CanExecute.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
