/*
 * Validates an email address against a fixed regular expression on the server and emits an MVC
 * client validation rule of type email for the page; the error message can be loaded from a
 * message id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

using Infra.Helper.Message;



namespace Infra.UI
{
   /// <summary>
   /// Email error attribute supporting client side validation.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false,
                        Inherited = true)]
    public sealed class InfraEmailAttribute : RegularExpressionAttribute, IClientValidatable
    {

        /// <summary>
        /// Message Replacement
        /// </summary>
        public int MessageId
        {
            set
            {
                ErrorMessage = Infra.Helper.Message.MessageManager.ReadMessageDesc(value);
            }

            // Setting MessageId only loads ErrorMessage from the message store; reading it always
            // returns 0.
            get { return 0; }
        }

        public InfraEmailAttribute() : base("^[a-zA-Z0-9_\\+-]+(\\.[a-zA-Z0-9_\\+-]+)*@[a-zA-Z0-9-]+(\\.[a-zA-Z0-9-]+)*\\.([a-zA-Z]{2,})$")
            {
            }

        public IEnumerable<ModelClientValidationRule> GetClientValidationRules(ModelMetadata metadata, ControllerContext context)
        {
            // FormatErrorMessage fills the error message with the property's display name taken
            // from the metadata.
            string errorMessage = FormatErrorMessage(metadata.GetDisplayName());

            yield return new EmailValidationRule(errorMessage);
        }

    }

    public class EmailValidationRule : ModelClientValidationRule
    {
        public EmailValidationRule(string errorMessage)
        {
            ErrorMessage = errorMessage;
            // ValidationType is the name the client-side validation script uses to pick the
            // matching validator for this rule.
            ValidationType = "email";
        }
    }

}
