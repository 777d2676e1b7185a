/*
 * Adapts two delegates to WPF's ICommand, so a view model can bind a button to a method without
 * writing its own command class.
 */
using System;
using System.Windows.Input;

namespace ConfigurationSoftware
{
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// Forwarding to CommandManager.RequerySuggested lets WPF ask CanExecute again on its own
        /// input events, so there is no manual raise.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate set the command is always enabled, and with no action Execute does
            // nothing.
            if (CanExecuteFunc == null)
            {
                return true;
            }
            return CanExecuteFunc(parameter);
        }

        public void Execute(object parameter)
        {
            if (ExecuteAction == null)
            {
                return;
            }
            ExecuteAction(parameter);
        }

        public Action<object> ExecuteAction { get; set; }
        public Func<object, bool> CanExecuteFunc { get; set; }
    }
}
