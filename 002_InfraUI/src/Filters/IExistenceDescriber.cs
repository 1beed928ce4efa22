namespace Infra.UI.Filters
{
    /// <summary>
    /// Interface to describe existence
    /// </summary>
    public interface IExistenceDescriber
    {
        /// <summary>
        /// Describes the existence.
        /// </summary>
        /// <param name="existence">The existence.</param>
        /// <returns>String</returns>
        string DescribeExistence(Existence existence);
    }
}
