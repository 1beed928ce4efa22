namespace Infra.UI
{
    /// <summary>
    /// Return Target on sent data from multi select component
    /// </summary>
    public enum MultiSelectReturnTarget
    {
        /// <summary>
        /// Multi Select Panel
        /// </summary>
        MultiSelectPanel = 0,

        /// <summary>
        /// Text Box
        /// </summary>
        TextBox = 1,
    }
}
