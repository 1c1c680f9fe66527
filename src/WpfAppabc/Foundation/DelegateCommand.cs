/*
 * Wraps an action as a WPF ICommand that is always enabled: CanExecute gives true for any
 * parameter, and the CanExecuteChanged accessors drop every handler, so bound controls are never
 * told to query again.
 */
using System;
using System.Windows.Input;

namespace WpfAppabc.Foundation
{
    /// <summary>
    /// A command that runs the action it is made with.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action<object> m_Execute;

        public DelegateCommand(Action<object> execute)
        {
            m_Execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_Execute(parameter);
        }
    }
}
