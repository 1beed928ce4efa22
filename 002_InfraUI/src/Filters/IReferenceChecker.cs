namespace Infra.UI.Filters
{
    using System;

    using Infra.Helper;

    /// <summary>
    /// Interface Reference Checker
    /// </summary>
    public interface IReferenceChecker
    {
        /// <summary>
        /// Determines whether the specified table exists.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="date">The date.</param>
        /// <returns>Existency Flag</returns>
        Existence Exists(object value, DateTime? date = null);
    }
}
