namespace Infra.Helper.Sequence
{
    /// <summary>
    /// Unique ID type
    /// </summary>
    public class UID
    {
        /// <summary>
        /// Gets or sets the UID value
        /// </summary>
        public long? Value { get; set; }
    }
}
