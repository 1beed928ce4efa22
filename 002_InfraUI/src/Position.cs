namespace Infra.UI
{
    /// <summary>
    /// Position of layout 
    /// </summary>
    public enum Position
    {
        /// <summary>
        /// Horizontal aligned
        /// </summary>
        Horizontal,

        /// <summary>
        /// vertical aligned
        /// </summary>
        Vertical
    }
}
