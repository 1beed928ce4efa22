/*
 * Bootstrapper task that adds an MVC HandleErrorAttribute to a global filter collection; each call
 * to Execute adds one more instance.
 */
using System.Web.Mvc;

namespace Infra.UI
{
    public class RegisterFilters : IBootstrapperTask
    {
        private GlobalFilterCollection _filters;

        /// <summary>
        /// The parameterless form targets the application-wide GlobalFilters.Filters; the other
        /// constructor accepts any collection.
        /// </summary>
        public RegisterFilters()
            : this(GlobalFilters.Filters)
        {
        }

        public RegisterFilters(GlobalFilterCollection filters)
        {
            _filters = filters;
        }

        public void Execute()
        {
            _filters.Add(new HandleErrorAttribute());
        }
    }
}
