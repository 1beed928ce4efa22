/*
 * Marks a view-model property for server-side validation by a validator looked up by key. IsValid
 * resolves an IErrorValidator from the container under ValidatorKey and hands it the value, the
 * validation context and this attribute, so the validator can read the error id, group,
 * substitutes and other settings straight from the attribute. A blank key, or a key that yields no
 * validator, throws ErrorAttributeException instead of returning a result. Several instances may
 * sit on one property.
 */
using System;
using System.Web;
using System.ComponentModel.DataAnnotations;
using Infra.Helper.Common;
using Infra.Helper.Error;

namespace Infra.UI.Filters
{
    /// <summary>
    /// This is an attribute to be attached to a property in a view model
    /// that needs to be validated using Managed logic in Server layer
    /// 
    /// The ErrorAttribute is used to specify a validator that will validate
    /// the property in a view model.
    /// The validation logic executed in the server will be based on the validator
    /// that is specified using validatorkey
    /// 
    /// This validatorkey is a logic/DI-key (it is not an actual http/file path).
    /// The validator registered in the DI container under this key
    /// is resolved as an IErrorValidator and performs the validation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=true)]
    public class ErrorAttribute : System.ComponentModel.DataAnnotations.ValidationAttribute
    {
        #region constructor

        public ErrorAttribute(int errorid, string validatorkey)
        {
            ErrorId = errorid;
            ValidatorKey = validatorkey;
        }

        #endregion constructor
        #region public properties

        /// <summary>
        /// Each ClientAttributeName mark gives a setting the same client parameter name that
        /// ErrorClientSideAttribute uses; ValidatingPropertyName has no mark.
        /// </summary>
        [ClientAttributeName("groupname")]
        public string GroupName { get; set; }

        [ClientAttributeName("errorid")]
        public int ErrorId { get; set; }

        [ClientAttributeName("substa")]
        public string SubstituteA { get; set; }

        [ClientAttributeName("substb")]
        public string SubstituteB { get; set; }

        [ClientAttributeName("substc")]
        public string SubstituteC { get; set; }

        [ClientAttributeName("extrainfo")]
        public string ExtraInfo { get; set; }

        [ClientAttributeName("validatorkey")]
        public virtual string ValidatorKey { get; set; }

        [ClientAttributeName("checkcase")]
        public bool CaseSensitive { get; set; }

        public string ValidatingPropertyName { get; set; }

        // Each instance is its own TypeId, so MVC keeps every one of several on a property.
        public override object TypeId { get { return this; } }

        #endregion public properties
        #region Override methods

        protected override ValidationResult IsValid(object value, 
                                                    ValidationContext validationContext)
        {
            // A null or empty key throws at once, and the exception carries this attribute and the
            // validation context for whoever handles it.
            if (string.IsNullOrEmpty(this.ValidatorKey))
                throw new ErrorAttributeException() { ErrorAttribute = this, 
                                                      ValidationContext = validationContext };

            Validators.IErrorValidator validator = null;
            try
            {
                validator = DIContainer.ResolveObject<Validators.IErrorValidator>(this.ValidatorKey);
            }
            catch (Microsoft.Practices.ServiceLocation.ActivationException)
            {
                // the container throws for a key it has no registration for
                validator = null;
            }
            if (validator == null)
                throw new ErrorAttributeException() { ErrorAttribute = this, 
                                                      ValidationContext = validationContext };

            // The validator's result is returned as is; passing this attribute gives the validator
            // every setting above.
            return validator.IsValid(value, validationContext, this);
        }

        #endregion Override methods
    }
}
