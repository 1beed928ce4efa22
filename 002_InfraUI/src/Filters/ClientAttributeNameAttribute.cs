/*
 * Carries the client parameter name for one property; ClientSideAttribute.SetupValidationRule
 * reads it by reflection and adds the property's value to the client validation rule under this
 * name.
 */
using System;
using System.Web;

namespace Infra.UI.Filters
{
    /// <summary>
    /// ClientAttributeNameAttribute marks a property whose value is rendered
    /// as a client-side HTML5 data-* attribute parameter.
    /// 
    /// This will be useful for a client script that depends on the 'data-*' HTML5 attribute to recognize
    /// which validator is in charge of validating this element, and what parameters to specify for the
    /// validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ClientAttributeNameAttribute : Attribute
    {
        #region constructor

        public ClientAttributeNameAttribute(string attributename)
        {
            // A null or empty name makes SetupValidationRule skip the property.
            AttributeName = attributename;
        }

        #endregion constructor
        #region public properties

        public string AttributeName { get; set; }

        #endregion public properties
    }
}
