/*
 * Wraps either a delegate that takes the command parameter or a parameterless one as an ICommand.
 * Which one is used depends on the constructor that ran. Execute calls the parameter delegate when
 * it is set and otherwise the parameterless one. CanExecute consults a predicate only when the
 * two-argument constructor supplied one.
 */
using System;
using System.Windows.Input;

namespace JALRINIX.UI.Generic
{
    public class RelayCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        private Action<object> _Execute { get; set; } = null;

        private Action _ExecuteWithNoParameter { get; set; } = null;

        private Predicate<object> _CanExecute { get; set; } = null;

        public RelayCommand(Action<object> executeMethod)
        {
            _Execute = executeMethod;
        }

        public RelayCommand(Action<object> executeMethod, Predicate<object> canExecuteMethod)
        {
            _Execute = executeMethod;
            _CanExecute = canExecuteMethod;
        }

        public RelayCommand(Action executeMethod)
        {
            _ExecuteWithNoParameter = executeMethod;
        }

        public bool CanExecute(object parameter)
        {
            if (_CanExecute != null)
            {
                return _CanExecute(parameter);
            }
            // With no predicate, the command always reports itself as enabled.
            return true;
        }

        public void Execute(object parameter)
        {
            if (_Execute == null)
            {
                // Reached after the parameterless constructor, which leaves _Execute null. In this
                // branch the command parameter is ignored.
                _ExecuteWithNoParameter();
            }
            else
            {
                _Execute(parameter);
            }
        }
    }
}
