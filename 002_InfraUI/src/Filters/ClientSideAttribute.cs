/*
 * Base for attributes that only feed browser-side checks. MVC calls GetClientValidationRules,
 * which builds one rule whose validation type is Key and whose parameters come from every property
 * marked with ClientAttributeName, while server-side IsValid always succeeds. SetupValidationRule
 * first lets a subclass adjust the rule through SetCustomValidationRule and only then fills in the
 * fixed parts. A subclass can therefore add parameters or a message, but it cannot keep a
 * validation type of its own.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Infra.Helper.Common;

namespace Infra.UI.Filters
{
    /// <summary>
    /// A base class that automatically renders client-side HTML5 'data-*' attribute
    /// for validation rendering.
    /// 
    /// The validation rule is provided through IClientValidatable;
    /// server-side validation always succeeds.
    /// </summary>
    /// 
    public abstract class ClientSideAttribute : ValidationAttribute, IClientValidatable, IMetadataAware
    {
        #region constructor & public properties

        public ClientSideAttribute(string key)
        {
            // A null or empty key throws here, since the key becomes the rule's validation type
            // and so the data-val-* attribute name on the element.
            if (string.IsNullOrEmpty(key)) {
                throw new ClientSideAttributeException(this, "key cannot be blank");
            }
            this.Key = key;
        }

        public string Key { get; set; }

        #endregion constructor & public properties

        #region public static and internal methods

        /// <summary>
        /// Method executor that constructs a ModelClientValidationRule.
        /// </summary>
        /// <param name="metadata">ModelMetadata</param>
        /// <param name="context">ControllerContext</param>
        /// <returns></returns>
        protected ModelClientValidationRule CreateClientValidationRule(
            ModelMetadata metadata = null,
            ControllerContext context = null
        )
        {
            // A new rule on each call, so metadata-dependent values such as a display name are
            // never shared between fields.
            ModelClientValidationRule validation = new ModelClientValidationRule();
            SetupValidationRule(validation, metadata, context);
            return validation;
        }

        /// <summary>
        /// Virtual method for customizing client-side ModelValidationRule.
        /// </summary>
        /// <param name="rule">ModelValidationRule</param>
        protected virtual void SetCustomValidationRule(ModelClientValidationRule rule)
        { 
        }

        /// <summary>
        /// Main modelvalidation rule executor.
        /// 
        /// Custom attributes will use reflection to access properties which
        /// are annotated by the custom ClientAttributeNameAttribute.
        /// These properties will be used in building HTML5 data-* attributes
        /// in the HTML output, and this data will be used for additional validation
        /// configuration performed in the client-side JavaScript. 
        /// </summary>
        /// <param name="rule">ModelValidationRule</param>
        /// <param name="metadata">ModelMetadata</param>
        /// <param name="context">ControllerContext</param>
        protected void SetupValidationRule(
            ModelClientValidationRule rule,
            ModelMetadata metadata = null,
            ControllerContext context = null
        )
        { 
            // custom rule constructions
            this.SetCustomValidationRule(rule);

            // general/fixed rule constructions
            rule.ValidationType = Key;
            // Public instance properties of the runtime type, so properties declared in subclasses
            // such as ErrorClientSideAttribute are included.
            PropertyInfo[] properties = this.GetType().GetProperties();
            if (properties != null) 
            {
                for (int j = 0; j < properties.Length; j++)
                {
                    // Inherited marks count too; AllowMultiple is false on the mark, so a property
                    // normally carries at most one.
                    object[] custom = properties[j].GetCustomAttributes
                                            (typeof(ClientAttributeNameAttribute), true);
                    if (custom != null && custom.Length > 0) 
                    {
                        for (int i = 0; i < custom.Length; i++)
                        {
                            ClientAttributeNameAttribute attribute = custom[i] as ClientAttributeNameAttribute;
                            // Parameters are added with Add, so a name already added by
                            // SetCustomValidationRule or by another marked property makes the
                            // dictionary throw.
                            if (attribute != null &&
                                !string.IsNullOrEmpty(attribute.AttributeName))
                            {
                                // getting value using Reflection
                                object propertyvalue = properties[j].GetValue(this, null);
                                string value = StringHelper.NVL(propertyvalue);
                                // A bool's text is lowercased, so a true value reaches the client
                                // script in lowercase.
                                if (propertyvalue is bool) { 
                                    value = value.ToLower(); 
                                }

                                // The @DISPLAYNAME placeholder is matched in any letter case, only
                                // for the three substitute properties and only when metadata is
                                // given; for example, SubstituteA set to @DisplayName on a field
                                // whose display name is Start Date sends substa as Start Date.
                                if (metadata != null && "@DISPLAYNAME".Equals(value.ToUpper()))
                                {
                                    if ("SubstituteA".Equals(properties[j].Name) ||
                                        "SubstituteB".Equals(properties[j].Name) ||
                                        "SubstituteC".Equals(properties[j].Name))
                                    {
                                        value = metadata.GetDisplayName();
                                    }
                                }
                                
                                // validationparameters Defintion
                                rule.ValidationParameters.Add(attribute.AttributeName, value);
                            }
                        }
                    }
                }
            }
        }

        #endregion public static and internal methods
        #region Interface Implementation

        IEnumerable<ModelClientValidationRule> IClientValidatable.GetClientValidationRules
            (ModelMetadata metadata, ControllerContext context)
        {
            // Always exactly one rule per attribute instance.
            return (new[] { CreateClientValidationRule(metadata, context) });
        }

        void IMetadataAware.OnMetadataCreated(ModelMetadata metadata)
        {
        }

        /// <summary>
        /// For server-side (non-Ajax mode) validation.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            // Server-side validation never fails for these attributes; the check happens only in
            // the browser.
            return ValidationResult.Success;
        }

        #endregion Interface Implementation
    }
}
