/*
 * Base for the fixed-key filters: its protected constructor passes a fixed validator key to
 * ErrorAttribute, and its ValidatorKey only forwards to the base property.
 */
using System.Linq;
using System.Web;
using Infra.UI.Filters;

namespace Infra.UI.Filters.Standard
{
    public class StandardFilterAttribute : ErrorAttribute
    {
        protected StandardFilterAttribute(int errorid, string validatorkey) : base(errorid, validatorkey) { 
        }

        /// <summary>
        /// This property is to be hidden from the child class
        /// </summary>
        protected new string ValidatorKey { 
            get { return base.ValidatorKey; }
            set { base.ValidatorKey = value; } 
        }
    }
}
