/*
 * Closes five nested divs in a single write, when first disposed or when EndJalnoroHelperPanel is
 * called, then outputs client validation through the view context. The guard flag means a using
 * block combined with an explicit end call still writes the tags only once.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public class JalnoroHelperPanel : IDisposable
    {
        #region Fields

        private bool _disposed;
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        #endregion

        #region Constructs
        public JalnoroHelperPanel(ViewContext viewContext)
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
               
                // Exactly five tags are closed, so the view must already have opened five divs for
                // the markup to stay balanced.
                _writer.Write("</div></div></div></div></div>");
                if (_viewContext != null)
                {
                    _viewContext.OutputClientValidation();
                }
            }
        }

        public void EndJalnoroHelperPanel()
        {
            Dispose(true);
        }

        #endregion
    }
}
