using System;
using System.Linq;
using System.Security.Principal;

using System.Web.Mvc;

namespace Infra.UI
{
    /// <summary>
    /// Compliments an initial JSON return for role security from the InfraBaseController , manages the interaction with the
    /// Client Side processes to manipulate the divs (dump them if there are no roles.. i.e., if security is denied)
    /// </summary>
    public class RequiredRoleSection : IDisposable
    {
        #region private data
        private bool _disposed;
        private ViewContext _viewcontext;
        #endregion private data

        #region initializers     

      
        /// <summary>
        /// Set the roles required for security access into this section
        /// </summary>
        /// <param name="viewcontext">view context</param>
        public RequiredRoleSection(ViewContext viewcontext)
        {
            if (viewcontext != null)
            {
                this._viewcontext = viewcontext;
            }
            else
            {
                throw new ArgumentNullException("ViewContext cannot be null");
            }
        }


        #endregion initializers



        #region interface implementation

       

        /// <summary>
        /// Dispose of security section - this primarily occurs when a using is closed
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);   
        }

        /// <summary>
        /// Close off the section once
        /// </summary>
        /// <param name="disposing">true when disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;

                if (_viewcontext != null && _viewcontext.Writer != null)
                {
                    // close off the div                   
                    _viewcontext.Writer.Write("</div>");
                    _viewcontext.OutputClientValidation();
                }
            }
        }



        /// <summary>
        /// Method used to close out the Required Role Section
        /// </summary>
        public void EndRequiredRoleSection()
        {
            Dispose(true);
        }
        #endregion interface implementation


    }


}
