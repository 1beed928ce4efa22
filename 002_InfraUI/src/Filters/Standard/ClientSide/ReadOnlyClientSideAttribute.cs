/*
 * Sends a read-only flag to the browser: the rule type is readonly, and its one parameter, also
 * named readonly, carries IsReadOnly as lowercase true or false, while server-side validation
 * always passes.
 */
using System;

namespace Infra.UI.Filters.Standard.ClientSide
{
    /// <summary>
    /// Readonly ClientSide custom HTML5 'data-*' attribute constructor.
    /// 
    /// This ClientSideAttribute will be rendered as if 
    /// 'data-val-readonly=true/false'
    /// and it would be used to check using jQuery-validate script
    /// using ModelValidationRule.
    /// </summary>
    public class ReadOnlyClientSideAttribute : ClientSideAttribute
    {
        /// <summary>
        /// Constructor for ClientAttribute Build
        /// </summary>
        /// <param name="isreadonly">Boolean parameter passed to ClientAttribute</param>
        public ReadOnlyClientSideAttribute(bool isreadonly) : base("readonly")
        {
            // Kept in a property rather than a field because SetupValidationRule reads only marked
            // properties.
            IsReadOnly = isreadonly;
        }

        /// <summary>
        /// 'readonly' client attribute for the input element,
        /// checked by the corresponding "readonly" validation method in client-side Javascript.
        /// </summary>
        [ClientAttributeName("readonly")]
        public bool IsReadOnly { get; set; }
    }
}
