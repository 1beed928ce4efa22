/*
 * Marks an id property whose value must be one of a named collection's items, using the fixed
 * validator key Reference; several may sit on one property.
 */
using System;
using System.Web;
using Infra.UI.Filters;

namespace Infra.UI.Filters.Standard
{
    /// <summary>
    /// This is an attribute to be attached to an id property in a view model
    /// that "REFERENCES" an item specified in associated DropDown box.
    /// 
    /// The collectionname names the collection of items
    /// the referenced value is checked against.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ReferenceFilterAttribute : StandardFilterAttribute
    {
        public ReferenceFilterAttribute(int errorid, string collectionname)
            : base(errorid, "Reference")
        {
            // CollectionName has no client mark; the validator reads it from the attribute
            // instance that IsValid passes in.
            this.CollectionName = collectionname;
        }

        /// <summary>
        /// For "Reference" ValidationKey,
        /// the name of the collection holding
        /// the select list items.
        /// </summary>
        public string CollectionName { get; set; }
    }
}
