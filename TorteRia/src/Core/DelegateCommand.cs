/*
 * Adapts delegates to WPF's ICommand. Execute calls the stored action, and CanExecute calls the
 * optional predicate, treating a missing one as enabled. Both classes forward CanExecuteChanged
 * subscriptions to CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own
 * input-driven schedule. The generic form casts the command parameter to T.
 */
using System;
using System.Windows.Input;

namespace TorteRia.Core
{
    public class DelegateCommand : ICommand
    {
        public Action CommandAction { get; set; }
        public Func<bool> CanExecuteFunc { get; set; }

        /// <summary>
        /// This constructor leaves CommandAction null, so Execute throws NullReferenceException
        /// until CommandAction is set.
        /// </summary>
        public DelegateCommand() { }

        public DelegateCommand(Action execute)
            : this(execute, null)
        { }

        public DelegateCommand(Action execute, Func<bool> canExecute)
        {
            CommandAction = execute;
            CanExecuteFunc = canExecute;
        }

        public void Execute(object parameter)
        {
            CommandAction();
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteFunc == null || CanExecuteFunc();
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;

        public DelegateCommand(Action<T> execute)
            : this(execute, null)
        { }

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            // The cast throws InvalidCastException for a parameter of another type; for a
            // value-type T, a null parameter throws NullReferenceException on unboxing.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
