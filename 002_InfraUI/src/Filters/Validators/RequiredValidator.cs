using System;
using System.Reflection;
using System.ComponentModel.DataAnnotations;

using Infra.UI.Filters.Standard;

namespace Infra.UI.Filters.Validators
{
    /// <summary>
    /// Initial Validator to handle Required situations
    /// </summary>
    public class RequiredValidator : IErrorValidator
    {
        #region IErrorValidator implementation


        /// <summary>
        /// Determine if validation succeeds
        /// </summary>
        /// <param name="value">new value to validate</param>
        /// <param name="validationContext">validation context</param>
        /// <param name="errorattribute">calling error attribute</param>
        /// <returns>true if successful, false if not successful</returns>
        ValidationResult IErrorValidator.IsValid(object value, ValidationContext validationContext, ErrorAttribute errorattribute)
        {
            if (value != null && !String.IsNullOrEmpty(value.ToString()))
                return ValidationResult.Success;
            // cast to our required filter to determine if we have a group name!
            RequiredFilterAttribute attribute = errorattribute as RequiredFilterAttribute;
            if (attribute != null && !String.IsNullOrEmpty(attribute.GroupName))
            {
                Type objtype = validationContext.ObjectType;
                object obj = validationContext.ObjectInstance;

                // determine if this group requirement is fulfilled.
                PropertyInfo[] pis = objtype.GetProperties();
                if (pis != null)
                {
                    foreach (PropertyInfo pi in pis)
                    {
                        ErrorAttribute[] attributes = pi.GetCustomAttributes(typeof(ErrorAttribute), true) as ErrorAttribute[];
                        if (attributes != null)
                        {
                            foreach (ErrorAttribute attr in attributes)
                            {
                                if (attribute.GroupName.Equals(attr.GroupName))
                                {
                                    // retrieve the actual value for this property.
                                    object bound = pi.GetValue(obj, null);
                                    if (bound != null && !String.IsNullOrEmpty(bound.ToString()))
                                        return ValidationResult.Success;

                                }

                            }

                        }

                    }
                }
                // get here, then failed to find a group that matched.

            }

            return new ValidationResult(ErrorMessageBuilder.ToErrorMessage(errorattribute, validationContext));

        }

        #endregion
    }
}
