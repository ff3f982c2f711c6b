using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Python.Runtime;

namespace QUABERIX.Core.Python
{
    /// <summary>
    /// Reads Python values into .NET models; call with the GIL held.
    /// </summary>
    public static class PyExtensions
    {
        /// <summary>
        /// Parses a Python string such as "2017-03-01 15:00:00.000000" with the given format.
        /// </summary>
        public static DateTime ToDateTime(this PyObject obj, string format)
        {
            return DateTime.ParseExact(obj.ToString(), format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The object as a dict: a dict as it is, any other object by its attributes.
        /// </summary>
        public static PyDict ToDict(this PyObject obj)
        {
            return PyDict.IsDictType(obj) ? new PyDict(obj) : new PyDict(obj.GetAttr("__dict__"));
        }

        /// <summary>
        /// Creates an object of the type and fills each property marked with PyProperty from the
        /// dict's key of that name; missing keys and None values leave the property's default.
        /// </summary>
        public static object Deserialize(this PyDict dict, Type type)
        {
            object result = Activator.CreateInstance(type);
            foreach (PropertyInfo property in type.GetProperties())
            {
                var name = property.GetCustomAttribute<PyPropertyAttribute>();
                if (name == null || !dict.HasKey(name.Name))
                    continue;
                PyObject value = dict.GetItem(name.Name);
                if (value.IsNone())
                    continue;
                if (property.GetCustomAttribute<PyArrayAttribute>() != null)
                {
                    Type itemType = property.PropertyType.GetElementType();
                    var items = new List<object>();
                    foreach (PyObject item in new PyIterable(value))
                        items.Add(Convert(item, itemType, null));
                    Array array = Array.CreateInstance(itemType, items.Count);
                    for (int i = 0; i < items.Count; i++)
                        array.SetValue(items[i], i);
                    property.SetValue(result, array);
                }
                else
                {
                    property.SetValue(result, Convert(value, property.PropertyType, property.GetCustomAttribute<PyDateTimeAttribute>()));
                }
            }
            return result;
        }

        private static object Convert(PyObject value, Type type, PyDateTimeAttribute dateTime)
        {
            if (type == typeof(string))
                return value.ToString();
            if (dateTime != null)
                return value.ToDateTime(dateTime.Format);
            if (type.IsEnum)
                return Enum.ToObject(type, PyInt.AsInt(value).ToInt64());
            if (type == typeof(bool))
                return value.IsTrue();
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                return System.Convert.ChangeType(PyFloat.AsFloat(value).ToDouble(), type);
            if (type.IsPrimitive)
                return System.Convert.ChangeType(PyInt.AsInt(value).ToInt64(), type);
            return value.ToDict().Deserialize(type);
        }
    }
}
