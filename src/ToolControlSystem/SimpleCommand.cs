/*
 * Wraps two optional delegates as an ICommand. With no CanExecuteDelegate the command always
 * counts as executable, and with no ExecuteDelegate, Execute does nothing. Nothing in this class
 * raises CanExecuteChanged.
 */
using System;
using System.Windows.Input;

namespace ToolControlSystem
{
    /// <summary>
    /// A command that runs the delegates it is given.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        public Predicate<object> CanExecuteDelegate { get; set; }
        public Action<object> ExecuteDelegate { get; set; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return CanExecuteDelegate == null || CanExecuteDelegate(parameter);
        }

        public void Execute(object parameter)
        {
            ExecuteDelegate?.Invoke(parameter);
        }
    }
}
