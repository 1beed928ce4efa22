namespace Infra.UI.Filters.Standard.ClientSide
{
    using System.Collections.Generic;
    using System.Web;
    using System.Web.Mvc;

    /// <summary>
    /// RequiredRole List
    /// </summary>
    public interface IRequiredRoleList
    {
        /// <summary>
        /// Gets the editable roles.
        /// </summary>
        /// <value>The editable roles.</value>
        string[] EditableRoles { get; }

        /// <summary>
        /// Gets the enabled roles.
        /// </summary>
        /// <value>The enabled roles.</value>
        string[] EnabledRoles { get; }

        /// <summary>
        /// Gets the visible roles.
        /// </summary>
        /// <value>The visible roles.</value>
        string[] VisibleRoles { get; }
    }
}
