using System.ComponentModel.DataAnnotations;

namespace Infra.UI.Filters.Validators
{
    /// <summary>
    /// Error validator interface acheives several things;
    /// 
    /// 1) Allows us to compile by type our validators contained within an error attribute
    /// 2) Centralizes our ability to external manage validation logic
    /// </summary>
    public interface IErrorValidator
    {

        /// <summary>
        /// Determine if validation succeeds
        /// </summary>
        /// <param name="value">new value to validate</param>
        /// <param name="validationContext">validation context</param>
        /// <param name="errorattribute">calling error attribute</param>
        /// <returns>true if successful, false if not successful</returns>
        ValidationResult IsValid(object value, ValidationContext validationContext, ErrorAttribute errorattribute);
    }
}
