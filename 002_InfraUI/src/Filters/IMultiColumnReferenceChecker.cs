namespace Infra.UI.Filters
{
    using System;
    using System.Collections.Generic;
    
    using Infra.Helper;

    /// <summary>
    /// Interface Multi Column Reference Checker
    /// </summary>
    public interface IMultiColumnReferenceChecker
    {
        /// <summary>
        /// Determines whether the specified table exists.
        /// </summary>
        /// <param name="values">The tablecolumn and value.</param>
        /// <param name="date">The date.</param>
        /// <returns>Existence Flag</returns>
        Existence Exists(Dictionary<string, ValueType> values, DateTime? date);
    }
}
