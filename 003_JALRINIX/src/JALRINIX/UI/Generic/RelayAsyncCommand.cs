/*
 * Wraps an asynchronous delegate as an ICommand. Execute awaits ExecuteAsync, and ExecuteAsync
 * skips the delegate when the parameter is null. CanExecute is always true, and CanExecuteChanged
 * subscribers are attached to CommandManager.RequerySuggested.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace JALRINIX.UI.Generic
{
    public class RelayAsyncCommand : ICommand
    {
        private readonly Func<object, Task> _command;


        public RelayAsyncCommand(Func<object, Task> command)
        {
            _command = command;
        }
        public bool CanExecute(object parameter)
        {
            return true;
        }
        public Task ExecuteAsync(object parameter)
        {
            // A null parameter completes at once without calling the delegate, so a binding with
            // no CommandParameter does nothing.
            if (parameter == null)
                return Task.CompletedTask;
            else
                return _command(parameter);
        }
        /// <summary>
        /// Because this method is async void, its caller cannot observe completion or exceptions.
        /// Code that needs either should await ExecuteAsync directly.
        /// </summary>
        public async void Execute(object parameter)
        {
            await ExecuteAsync(parameter);
        }
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        protected void RaiseCanExecuteChanged()
        {
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
