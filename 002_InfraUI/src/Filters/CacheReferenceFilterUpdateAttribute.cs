/*
 * Marks a model property with a cache key and the names of a target and a source property, plus an
 * optional value the target must also match. The attribute only carries these strings, and because
 * AllowMultiple is set, one property can carry several of them.
 */
using System;
using System.Linq;

namespace Infra.UI.Filters
{
    /// <summary>
    /// Use this attribute on model's property, which loads from cache
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CacheReferenceFilterUpdateAttribute : Attribute
    {
        /// <summary>
        /// Chains to the four-argument constructor with a null target value, so no extra condition
        /// on the target is recorded.
        /// </summary>
        public CacheReferenceFilterUpdateAttribute(string key, string targetpropertyname, string sourcepropertyname)
            : this(key, targetpropertyname, sourcepropertyname, null)
        {
        }

        public CacheReferenceFilterUpdateAttribute(string key, string targetpropertyname, string sourcepropertyname, string targetpropertyvalue)
        {
            // Stores the arguments unchanged and checks none of them, so null or empty names are
            // kept as given.
            Key = key;
            TargetPropertyName = targetpropertyname;
            SourcePropertyName = sourcepropertyname;
            TargetPropertyValue = targetpropertyvalue;
        }
        /// <summary>
        /// Name of the property which should update its reference with the collection of this property
        /// </summary>
        public string TargetPropertyName { get; set; }
        /// <summary>
        /// Values of this property will be used to update the other property
        /// </summary>
        public string SourcePropertyName { get; set; }
        /// <summary>
        /// In combination with TargetPropertyName, have to check additionable condition of the property which will be update
        /// </summary>
        public string TargetPropertyValue { get; set; }
        /// <summary>
        /// Key in the dll config.xml
        /// </summary>
        public string Key { get; set; }
    }
}
