/*
 * Wraps an execute delegate and an optional predicate as ICommand, with no state beyond those two
 * delegates. The plain form hands the command parameter on as object; the generic form converts it
 * to T before calling either delegate. A null predicate leaves the command always enabled.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Command over delegates; WPF re-queries CanExecute as for its own commands (CommandManager.RequerySuggested).
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public event EventHandler CanExecuteChanged
        {
            // Handlers go straight to the static RequerySuggested event, so the command keeps no
            // handler list and has no method to raise the event for itself alone.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        /// <summary>
        /// The parameterless action is wrapped in a lambda that ignores the parameter, and the null
        /// predicate makes CanExecute return true.
        /// </summary>
        public RelayCommand(Action execute)
            : this(o => execute(), null)
        {
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            execute(parameter);
        }
    }

    /// <summary>
    /// Typed command: a parameter of another type, such as the string a XAML CommandParameter gives,
    /// is converted to T first ("10" becomes 10 for RelayCommand&lt;int&gt;).
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Convert(parameter));
        }

        public void Execute(object parameter)
        {
            execute(Convert(parameter));
        }

        private static T Convert(object parameter)
        {
            // Null gives default(T), for example 0 for int and null for a reference type; a value
            // already of type T is only cast.
            if (parameter == null || parameter is T)
                return parameter == null ? default(T) : (T)parameter;
            // Otherwise the type converter for T does the work, so "10" becomes 10 for int; a
            // value it cannot convert throws from CanExecute or Execute.
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFrom(parameter);
        }
    }
}
