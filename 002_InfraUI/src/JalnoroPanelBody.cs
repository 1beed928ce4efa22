/*
 * Closes a panel body: disposing it writes one closing div and then asks the view context to
 * output client validation. The guard flag makes Dispose and EndJalnoroPanelBody write this at
 * most once, so a using block plus an explicit end call still produces one closing tag.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;


namespace Infra.UI
{
    public class JalnoroPanelBody : IDisposable
    {
        #region Fields

        private bool _disposed;
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        #endregion

        #region Constructs
        public JalnoroPanelBody(ViewContext viewContext)
        {
            if (viewContext == null)
            {
                throw new ArgumentNullException("viewContext");
            }

            _viewContext = viewContext;
            _writer = viewContext.Writer;


        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region Helper Methods

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                _writer.Write("</div>");
                if (_viewContext != null)
                {
                    // Runs after the closing tag, so any validation output is written after the
                    // body markup.
                    _viewContext.OutputClientValidation();
                }
            }
        }


        public void EndJalnoroPanelBody()
        {
            Dispose(true);
        }

        #endregion
    }
}
