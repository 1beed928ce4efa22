namespace Infra.UI.Filters
{
    /// <summary>
    /// Existence enum reference return value
    /// </summary>
    public enum Existence
    {
        /// <summary>
        /// No value       
        /// </summary>
        No = 0,

        /// <summary>
        /// Yes value
        /// </summary>
        Yes = 1,

        /// <summary>
        /// Deleted value
        /// </summary>
        Deleted = 2,

        /// <summary>
        /// Cancelled value
        /// </summary>
        Cancelled = 3,

        /// <summary>
        /// Inactive value
        /// </summary>
        Inactive = 4,

        /// <summary>
        /// Expired value
        /// </summary>
        Expired = 5,

        /// <summary>
        /// Not Effective value
        /// </summary>
        NotEffective = 6
    }
}
