using System;
using System.Reflection;

namespace Infra.UI.Filters
{
    /// <summary>
    /// Pairs an error attribute with the property it decorates and the values found on the object
    /// </summary>
    public class ErrorAttributePropertyValue
    {
        /// <summary>
        /// Error attribute found on the property
        /// </summary>
        public ErrorAttribute ErrorAttribute { get; set; }

        /// <summary>
        /// Property decorated by the error attribute
        /// </summary>
        public PropertyInfo PropertyInfo { get; set; }

        /// <summary>
        /// Current value of the property
        /// </summary>
        public object PropertyValue { get; set; }

        /// <summary>
        /// Object holding the property
        /// </summary>
        public object Value { get; set; }
    }
}
