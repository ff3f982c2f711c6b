/*
 * Each instance keeps one dictionary, keyed by the member named in a lambda such as () => Name. A
 * name that was never set reads as default(T). The first SetValue for a name always raises
 * PropertyChanged, even for default(T), because there is no stored entry to compare with.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace TORREBEX.WPF.Core
{
    /// <summary>
    /// Base of the view models: a property bag keyed by the property named in the lambda, raising
    /// PropertyChanged when a stored value changes.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        protected static readonly Logger logger = UcfContext.Logger;

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public event PropertyChangedEventHandler PropertyChanged;

        protected T GetValue<T>(Expression<Func<T>> property)
        {
            object value;
            return values.TryGetValue(GetPropertyName(property), out value) ? (T)value : default(T);
        }

        protected void SetValue<T>(Expression<Func<T>> property, T value)
        {
            string name = GetPropertyName(property);
            object old;
            // EqualityComparer<T>.Default decides "unchanged", so a reference type without its own
            // Equals counts as unchanged only when it is the same instance.
            if (values.TryGetValue(name, out old) && EqualityComparer<T>.Default.Equals((T)old, value))
            {
                return;
            }
            values[name] = value;
            OnPropertyChanged(name);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so a handler removed by another thread between the null
            // check and the call cannot cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            // The lambda body must be a plain member access; any other body makes this cast throw
            // InvalidCastException.
            return ((MemberExpression)property.Body).Member.Name;
        }
    }
}
