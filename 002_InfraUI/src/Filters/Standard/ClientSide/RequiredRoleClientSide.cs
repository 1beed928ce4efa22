namespace Infra.UI.Filters.Standard.ClientSide
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;

    /// <summary>
    /// class RequiredRoleClientSide
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class RequiredRoleClientSide : ValidationAttribute, IClientValidatable
    {  
        /// <summary>
        /// Initializes a new instance of the <see cref="RequiredRoleClientSide"/> class.
        /// </summary>
        public RequiredRoleClientSide()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets the editable role.
        /// </summary>
        /// <value>The editable role.</value>
        [ClientAttributeName("editable")]
        public string EditableRole { get; set; }

        /// <summary>
        /// Gets or sets the visible role.
        /// </summary>
        /// <value>The visible role.</value>
        [ClientAttributeName("visible")]
        public string VisibleRole { get; set; }

        /// <summary>
        /// Gets or sets the enabled role.
        /// </summary>
        /// <value>The enabled role.</value>
        [ClientAttributeName("enabled")]
        public string EnabledRole { get; set; }

        /// <summary>
        /// Creates the required role rule.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="context">The context.</param>
        /// <returns>ModelClientValidationRule</returns>
        private ModelClientValidationRule CreateRequiredRoleRule(ModelMetadata metadata, ControllerContext context)
        {
            var rule = new ModelClientValidationRule();
            rule.ValidationType = "role";
            AddValidationParameter(rule, "editable", EditableRole, RequiredRoleTarget.Editable);
            AddValidationParameter(rule, "visible", VisibleRole, RequiredRoleTarget.Visible);
            AddValidationParameter(rule, "enabled", EnabledRole, RequiredRoleTarget.Enabled);
            return rule;             
        } 

        /// <summary>
        /// Adds the validation parameter.
        /// </summary>
        /// <param name="rule">The rule.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <param name="target">The target.</param>
        private void AddValidationParameter(ModelClientValidationRule rule, string key, string value, RequiredRoleTarget target)
        {
            if (value != null)
            {
                value = RequiredRoleHelper.DetermineRoles(value, target);
                rule.ValidationParameters.Add(key, value);
            }
        }
      
        /// <summary>
        /// Gets the client validation rules.
        /// </summary>
        /// <param name="metadata">The metadata.</param>
        /// <param name="context">The context.</param>
        /// <returns>IEnumerable</returns>
        IEnumerable<ModelClientValidationRule> IClientValidatable.GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            return new[] { CreateRequiredRoleRule(metadata, context) };
        }

        /// <summary>
        /// Determines whether the specified object is valid.
        /// </summary>
        /// <param name="value">The value of the object to validate.</param>
        /// <param name="validationContext">The context information about the validation operation.</param>
        /// <returns>ValidationResult</returns>
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            return ValidationResult.Success;
        }
    }
}
