/*
 * Marks a property as required by passing the fixed validator key Required to ErrorAttribute; the
 * second constructor also sets the group the error message falls under, and only one may sit on a
 * property.
 */
using System;
using System.Web;
using Infra.UI.Filters;

namespace Infra.UI.Filters.Standard
{
    /// <summary>
    /// This is an attribute to be attached to a property in a view model
    /// that needs to be validated using Managed logic in Server layer
    /// 
    /// The ErrorAttribute is used to specify a validator that will validate
    /// the property in a view model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class RequiredFilterAttribute : StandardFilterAttribute
    {
        public RequiredFilterAttribute(int errorid)
            : base(errorid, "Required")
        {
        }
        public RequiredFilterAttribute(int errorid, string groupname)
            : this(errorid)
        {
            this.GroupName = groupname;
        }
    }
}
