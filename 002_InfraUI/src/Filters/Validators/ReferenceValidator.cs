/*
 * Validates a value against a reference collection that the DI container resolves by the
 * attribute's CollectionName. Empty values pass. A missing ReferenceFilterAttribute or collection
 * name throws ErrorAttributeException, and any Existence other than Yes fails validation. The
 * failure message comes from ErrorMessageBuilder; its first '$' is replaced by a phrase from an
 * IExistenceDescriber, which is taken from the container or falls back to ExistenceDescriber.
 */
using System.ComponentModel.DataAnnotations;
using Infra.Helper.Common;
using Infra.UI.Filters.Standard;

namespace Infra.UI.Filters.Validators
{
    public class ReferenceValidator : IErrorValidator
    {
        ValidationResult IErrorValidator.IsValid(object value, ValidationContext validationContext,
                                                   ErrorAttribute errorattribute)
        {
            // Null or a value whose ToString is empty is accepted without a lookup, so blank input
            // is never checked against the reference collection.
            if ((value == null) || string.IsNullOrEmpty(value.ToString()))
            {
                return ValidationResult.Success;
            }
            // This validator only works with ReferenceFilterAttribute, which supplies the
            // collection name.
            var referenceAttribute = errorattribute as ReferenceFilterAttribute;
            if (referenceAttribute == null)
            {
                //Type of error attribute applied to this validator does not match required type
                //throw error
                throw new ErrorAttributeException()
                {
                    ErrorAttribute = errorattribute,
                    ValidationContext = validationContext,
                };
            }
            if(referenceAttribute != null)
            {
                // Without a collection name there is no key for resolving the IReferenceChecker,
                // so this is treated as a configuration error and thrown rather than reported as a
                // validation failure.
                if (string.IsNullOrEmpty(referenceAttribute.CollectionName))
                {
                    //Reference attribute does not have collection name.
                    //Collection name contain name of IOC register collection
                    //If its not there, we cant resolve IReferenceChecker for validations
                    throw new ErrorAttributeException()
                    {
                        ErrorAttribute = errorattribute,
                        ValidationContext = validationContext,
                    };
                }
                // If the container returns null, the value is accepted unchecked.
                var checker = DIContainer.ResolveObject<IReferenceChecker>(referenceAttribute.CollectionName);
                if(checker != null)
                {
                    Existence existence = checker.Exists(value);
                    if (existence != Existence.Yes)
                    {
                        string errorMessage = ErrorMessageBuilder.ToErrorMessage(errorattribute, validationContext);
                        // Only a message containing '$' is rewritten, and only its first '$'.
                        // "Country $" with Existence.Deleted becomes "Country Value is deleted".
                        if (errorMessage != null && errorMessage.Contains("$"))
                        {
                            IExistenceDescriber describer = null;
                            // Any exception from resolving a describer is swallowed, and the
                            // built-in ExistenceDescriber is used instead.
                            try
                            {
                                describer = DIContainer.ResolveObject<IExistenceDescriber>();
                            }
                            catch
                            { 
                                //ignore
                                describer = null;
                            }
                            if(describer == null)
                            {
                                describer = new ExistenceDescriber();
                            }
                            errorMessage = StringHelper.ReplaceFirstOccurance(errorMessage, "$", describer.DescribeExistence(existence));
                        }
                        return new ValidationResult(errorMessage);
                    }
                }
            }
            return ValidationResult.Success;
        }
    }
}
