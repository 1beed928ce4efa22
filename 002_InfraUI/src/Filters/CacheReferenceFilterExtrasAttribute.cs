using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;


namespace Infra.UI.Filters
{
    /// <summary>
    /// Override attribute that supports the multiplicity of cachereference filters to serve a single purpose.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CacheReferenceFilterExtrasAttribute : System.Attribute
    {
        #region initializers
        /// <summary>
        /// Constructs a CacheReferenceFilter Attribute for Client side Validation (Primarily for Required Boolean Types)
        /// </summary>
        /// <param name="key">key for Filter Collection</param>
        /// <param name="propertyname">Property Name</param>
        public CacheReferenceFilterExtrasAttribute(string key, string propertyname) 
            : this(key, propertyname, null) 
        { 
        }

        /// <summary>
        /// Constructs a CacheReferenceFilter Attribute for Client side Validation 
        /// </summary>
        /// <param name="key">key for Filter collection</param>
        /// <param name="propertyname">Property Name</param>
        /// <param name="propertyvalue">Value</param>
        public CacheReferenceFilterExtrasAttribute(string key, string propertyname, string propertyvalue) 
            : this(key, propertyname, propertyvalue, null) 
        { 
        }


        /// <summary>
        /// Constructs a CacheReferenceFilter Attribute for Client side Validation 
        /// 
        /// </summary>
        /// <param name="key">key for Filter collection</param>
        /// <param name="propertyname">Property Name</param>
        /// <param name="propertyvalue">Value</param>
        /// <param name="property4propertyvalue">Special override for when the value to filter comes from another property</param>
        public CacheReferenceFilterExtrasAttribute(string key, string propertyname, string propertyvalue, string property4propertyvalue)
        {
            this.Key = key;
            this.SearchPropertyName = propertyname;
            this.SearchPropertyValue = propertyvalue;
            this.Property4SearchPropertyValue = property4propertyvalue;
        }

        #endregion

        #region properties

        /// <summary>
        /// Name of the Property to Filter on
        /// </summary>
        public string SearchPropertyName { get; set; }
        /// <summary>
        /// Value of the Property to filter on
        /// </summary>
        public string SearchPropertyValue { get; set; }
        /// <summary>
        /// Special override for when the value to filter comes from another property
        /// </summary>
        public string Property4SearchPropertyValue { get; set; }
        /// <summary>
        /// Key for Filter Collections
        /// </summary>
        public string Key { get; set; }

        #endregion properties


    }
}
