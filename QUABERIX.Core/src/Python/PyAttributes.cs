using System;

namespace QUABERIX.Core.Python
{
    /// <summary>
    /// Names the key of a Python dict that fills the property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PyPropertyAttribute : Attribute
    {
        public string Name { get; }

        public PyPropertyAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// The property is a DateTime sent as a string in this format.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PyDateTimeAttribute : Attribute
    {
        public string Format { get; }

        public PyDateTimeAttribute(string format)
        {
            Format = format;
        }
    }

    /// <summary>
    /// The property is an array filled from a Python list, item by item.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PyArrayAttribute : Attribute
    {
    }
}
