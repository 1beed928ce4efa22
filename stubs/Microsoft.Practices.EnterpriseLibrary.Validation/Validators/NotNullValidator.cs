// Stand-in for Enterprise Library Validation's NotNullValidator (Microsoft.Practices.EnterpriseLibrary.Validation.Validators):
// fails on null, or (negated) on anything but null.
namespace Microsoft.Practices.EnterpriseLibrary.Validation.Validators
{
    public class NotNullValidator : Validator
    {
        public NotNullValidator() : this(false, null) { }

        public NotNullValidator(bool negated) : this(negated, null) { }

        public NotNullValidator(bool negated, string messageTemplate) : base(messageTemplate, null)
        {
            Negated = negated;
        }

        /// <summary>When true the check is reversed: the value must be null.</summary>
        public bool Negated { get; private set; }

        public override void DoValidate(object objectToValidate, object currentTarget, string key, ValidationResults validationResults)
        {
            bool isNull = objectToValidate == null;
            if (isNull == Negated) return;
            LogValidationResult(validationResults, GetMessage(objectToValidate, key), currentTarget, key);
        }

        protected override string DefaultMessageTemplate
        {
            get { return Negated ? "The value must be null." : "The value cannot be null."; }
        }
    }
}
