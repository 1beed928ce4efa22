/*
 * Turns a role setting into a comma-separated role list for the Editable, Enabled or Visible
 * target: a value starting with @ names an IRequiredRoleList in the container, and anything else
 * is returned unchanged.
 */
using Infra.Helper.Common;
using Infra.UI.Filters.Standard.ClientSide;
using System;
using System.Linq;
using System.Web;

namespace Infra.UI.Filters
{
    /// <summary>
    /// Implementation of helper function to extract
    /// required role list.
    /// 
    /// In OBVINEX project, role list is registered from 
    /// DI, to maintain role management at business logic layer (Common library).
    /// </summary>
    public static class RequiredRoleHelper
    {
        public static string DetermineRoles(string roledetails, RequiredRoleTarget target)
        {
            // Keeps the original text, so when no role list is found under the key the value comes
            // back with its @ still on.
            string roles = roledetails;
            if (roledetails != null &&
                roledetails.Length > 0 &&
                roledetails.StartsWith("@"))
            {
                // For example, @OrderRoles is looked up under OrderRoles, and with EditableRoles
                // of Admin and Clerk the Editable target yields Admin,Clerk.
                roledetails = roledetails.Substring(1);

                IRequiredRoleList roleList =
                       DIContainer.ResolveObject<IRequiredRoleList>(roledetails);

                if (roleList != null)
                {
                    string[] roleStringList = null;
                    if (target == RequiredRoleTarget.Editable)
                    {
                        roleStringList = roleList.EditableRoles;
                    }
                    else if (target == RequiredRoleTarget.Enabled)
                    {
                        roleStringList = roleList.EnabledRoles;
                    }
                    else if (target == RequiredRoleTarget.Visible)
                    {
                        roleStringList = roleList.VisibleRoles;
                    }
                    roles = string.Join(",", roleStringList);
                }
            }

            return roles;
        }
    }
}
