namespace Infra.UI
{
    /// <summary>
    /// Enumeration for label orientation.
    /// </summary>
    public enum LabelOrientation
    {
        /// <summary>
        /// Label at the top of component.
        /// </summary>
        Top,

        /// <summary>
        /// Label at the left of component.
        /// </summary>
        Left
    }
}
