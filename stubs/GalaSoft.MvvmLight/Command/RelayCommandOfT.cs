// Stand-in for MVVM Light's RelayCommand<T> (V4 WPF shapes): CanExecuteChanged follows CommandManager.RequerySuggested.
using System;
using System.Windows.Input;

namespace GalaSoft.MvvmLight.Command
{
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            this.execute = execute;
            this.canExecute = canExecute;
        }

        /// <summary>
        /// MVVM Light adds RaiseCanExecuteChanged to force a requery; this stub lacks it, so only
        /// CommandManager requeries reach handlers.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Cast(parameter));
        }

        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute(Cast(parameter));
        }

        private static T Cast(object parameter)
        {
            if (parameter == null)
                return default(T);

            return (T)parameter;
        }
    }
}
