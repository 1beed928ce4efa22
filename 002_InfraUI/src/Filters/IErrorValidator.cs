namespace Infra.UI.Filters
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Interface for error validator
    /// </summary>
    public interface IErrorValidator
    {
        /// <summary>
        /// Determines whether the specified value is valid.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="validationContext">The validation context.</param>
        /// <param name="errorattribute">The errorattribute.</param>
        /// <returns>ValidationResult</returns>
        ValidationResult IsValid(object value, ValidationContext validationContext, ErrorAttribute errorattribute);
    }
}
