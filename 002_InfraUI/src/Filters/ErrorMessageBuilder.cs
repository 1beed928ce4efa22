namespace Infra.UI.Filters
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Web.Mvc;

    using Infra.Helper;
    using Infra.Helper.Common;
    using Infra.Helper.Error;

    /// <summary>
    /// Error message builder
    /// </summary>
    public static class ErrorMessageBuilder
    {
        /// <summary>
        /// Build error message from attribute Error.
        /// </summary>
        /// <param name="errorAttribute">The error attribute.</param>
        /// <param name="context">The context.</param>
        /// <returns>Message from error message provider interface.</returns>
        public static string ToErrorMessage(this ErrorAttribute errorAttribute, ValidationContext context = null)
        {
            // initialization
            var substituteA = GetSubstitute(context, errorAttribute.SubstituteA);
            var substituteB = GetSubstitute(context, errorAttribute.SubstituteB);
            var substituteC = GetSubstitute(context, errorAttribute.SubstituteC);

            return ConstructMessage(errorAttribute.ErrorId, substituteA, substituteB, substituteC);
        }

        /// <summary>
        /// Gets the substitute.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="substitute">The substitute.</param>
        /// <returns>String</returns>
        private static string GetSubstitute(ValidationContext context, string substitute)
        {
            if (substitute != null && context != null)
            {
                if (substitute.ToUpper().Equals("@DISPLAYNAME"))
                {
                    return context.DisplayName;
                }
                else if (substitute.StartsWith("#") && substitute.Length > 1)
                {
                    var propertyName = substitute.Substring(1);
                    object value = ValidationContextUtility.GetPropertyValue(context, propertyName);
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
            }

            return substitute;
        }

        /// <summary>
        /// Construct message.
        /// </summary>
        /// <param name="errorid">The error id.</param>
        /// <param name="substituteA">The substitute A.</param>
        /// <param name="substituteB">The substitute B.</param>
        /// <param name="substituteC">The substituteC.</param>
        /// <returns>String</returns>
        public static string ConstructMessage(int errorid, string substituteA = "", string substituteB = "", string substituteC = "")
        {
            var errorMessageProvider = DIContainer.ResolveObject<IErrorMessageProvider>();
            if (errorMessageProvider == null)
            {
                throw new BaseException("IErrorMessageProvider not defined");
            }

            return errorMessageProvider.ConstructMessage(errorid, substituteA, substituteB, substituteC);
        }
    }
}
