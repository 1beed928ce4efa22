namespace Infra.UI.Filters
{
    /// <summary>
    /// Interface for error message provider
    /// </summary>
    public interface IErrorMessageProvider
    {
        /// <summary>
        /// Constructs the message.
        /// </summary>
        /// <param name="errorId">The error id.</param>
        /// <param name="substituteA">The substitute A.</param>
        /// <param name="substituteB">The substitute B.</param>
        /// <param name="substituteC">The substitute C.</param>
        /// <returns>String</returns>
        string ConstructMessage(int errorId, string substituteA, string substituteB, string substituteC);
    }
}
