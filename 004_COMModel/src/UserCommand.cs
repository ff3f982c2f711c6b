/*
 * Two ICommand implementations that wrap delegates: one passes the parameter through as object,
 * and the other casts it to T first. Execute runs the action only when the action is set and
 * CanExecute allows it. CanExecute is true whenever no predicate was given. CanExecuteChanged
 * subscriptions are forwarded to WPF's CommandManager.RequerySuggested only for commands built
 * with a predicate, so commands without one never raise the event.
 */
using System;
using System.Windows.Input;

namespace COM.Model
{
    public class UserCommand : ICommand
    {
        #region ICommand Members
        Func<Object, bool> canExecute;

        Action<Object> execute;

        public event EventHandler CanExecuteChanged
        {
            add
            {
                // With no predicate CanExecute can only return true, so the handler is not
                // subscribed. canExecute is set only in the constructor, so the add and remove
                // checks always agree.
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        /// <summary>
        /// Builds a command with no predicate, so CanExecute always returns true and
        /// CanExecuteChanged never fires.
        /// </summary>
        public UserCommand(Action<Object> execute)
            : this(execute, null)
        {
        }

        public UserCommand(Action<Object> execute,
                       Func<Object, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        #endregion



        #region ICommand Members


        public bool CanExecute(object parameter)
        {
            if (canExecute == null)
            {
                return true;
            }
            return (bool)canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // Checking CanExecute here means a direct call to Execute still respects the
            // predicate, even when the caller skipped CanExecute.
            if (execute != null && CanExecute(parameter))
            {
                execute(parameter);
            }
        }

        #endregion
    }



    public class UserCommand<T> : ICommand
    {
        #region ICommand Members
        Func<T, bool> canExecute;

        Action<T> execute;

        public event EventHandler CanExecuteChanged
        {
            add
            {
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested += value;
                }
            }
            remove
            {
                if (canExecute != null)
                {
                    CommandManager.RequerySuggested -= value;
                }
            }
        }

        public UserCommand(Action<T> execute)
            : this(execute, null)
        {
        }



        public UserCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        #endregion

        #region ICommand Members

        public void Execute(object parameter)
        {
            // Runs only when an action is set and the predicate, if any, allows the parameter.
            if (execute != null && CanExecute(parameter))
            {
                // The parameter is cast to T here as well, so Execute throws on a parameter of the
                // wrong type even when no predicate exists.
                execute((T)parameter);
            }
        }

        public bool CanExecute(object parameter)
        {
            // With no predicate the short-circuit skips the cast. Otherwise (T)parameter throws
            // InvalidCastException for a wrong type, and NullReferenceException for a null
            // parameter when T is a value type.
            return canExecute == null || canExecute((T)parameter);
        }

        #endregion
    }
}
