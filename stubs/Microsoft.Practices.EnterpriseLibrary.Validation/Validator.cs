// Stand-in for Enterprise Library Validation (Microsoft.Practices.EnterpriseLibrary.Validation): the base of every validator.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    public abstract class Validator
    {
        protected Validator(string messageTemplate, string tag)
        {
            MessageTemplate = messageTemplate;
            Tag = tag;
        }

        /// <summary>Message of a failure; {0} is replaced by the value, {1} by the key (member name), {2} by the tag.</summary>
        public string MessageTemplate { get; set; }

        public string Tag { get; set; }

        /// <summary>Validates the target and returns the failures (none when valid).</summary>
        public ValidationResults Validate(object target)
        {
            ValidationResults results = new ValidationResults();
            Validate(target, results);
            return results;
        }

        public void Validate(object target, ValidationResults validationResults)
        {
            if (validationResults == null) throw new ArgumentNullException("validationResults");
            DoValidate(target, target, null, validationResults);
        }

        /// <summary>Checks <paramref name="objectToValidate"/> (a member of <paramref name="currentTarget"/> named <paramref name="key"/>) and adds failures.</summary>
        public abstract void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults);

        /// <summary>Message used when no template is configured.</summary>
        protected abstract string DefaultMessageTemplate { get; }

        protected void LogValidationResult(ValidationResults validationResults, string message, object target, string key)
        {
            validationResults.AddResult(new ValidationResult(message, target, key, Tag, this));
        }

        protected virtual string GetMessage(object objectToValidate, string key)
        {
            string template = string.IsNullOrEmpty(MessageTemplate) ? DefaultMessageTemplate : MessageTemplate;
            return template
                .Replace("{0}", objectToValidate == null ? string.Empty : objectToValidate.ToString())
                .Replace("{1}", key ?? string.Empty)
                .Replace("{2}", Tag ?? string.Empty);
        }
    }
}
