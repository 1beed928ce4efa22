// Stand-in for Enterprise Library Validation (Microsoft.Practices.EnterpriseLibrary.Validation): one failed check.
namespace Microsoft.Practices.EnterpriseLibrary.Validation
{
    public class ValidationResult
    {
        public ValidationResult(string message, object target, string key, string tag, Validator validator)
        {
            Message = message;
            Target = target;
            Key = key;
            Tag = tag;
            Validator = validator;
        }

        /// <summary>The failure text (the validator's messageTemplate, formatted).</summary>
        public string Message { get; private set; }

        /// <summary>The name of the validated member (property name).</summary>
        public string Key { get; private set; }

        public string Tag { get; private set; }

        /// <summary>The object whose member failed.</summary>
        public object Target { get; private set; }

        public Validator Validator { get; private set; }
    }
}
