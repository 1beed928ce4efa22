/*
 * Validates that a checkbox-group property holds at least one selected item, accepting a string
 * array or an EntityCollection of strings and throwing for any other non-null type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;

using Infra.Helper.Common;
using Infra.Helper.Error;

namespace Infra.UI
{
    /// <summary>
    /// Specific Validation rule for checkbox required
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class CheckBoxRequiredAttribute : ValidationAttribute
    {
        
        #region functions

        public override bool IsValid(object value)
        {
           // A null value means nothing was checked and falls through to false.
           if (value != null)
            {
                if (value is string[])
                {
                    string[] items = value as string[];
                    if (items.Count() > 0)
                        return true;
                }
                else if (value is EntityCollection<string>)
                {
                    EntityCollection<string> items = value as EntityCollection<string>;
                    if (items.Count() > 0)
                        return true;
                }
                else
                throw new BaseException("Value should be either strin[] or EntityCollection<string>.");

            }


           // An empty array or an empty collection also reaches here and fails validation.
           return false;
        }

        #endregion
    }
}
