namespace Infra.UI.Filters
{
    /// <summary>
    /// Enum for required role target
    /// </summary>
    public enum RequiredRoleTarget
    {
        /// <summary>
        /// Editable enum
        /// </summary>
        Editable = 0,

        /// <summary>
        /// Enabled enum
        /// </summary>
        Enabled = 1,

        /// <summary>
        /// Visible enum.
        /// </summary>
        Visible = 2
    }
}
