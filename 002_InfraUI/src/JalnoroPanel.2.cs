/*
 * Closes a panel started by BeginJalnoroPanel. The first Dispose or EndJalnoroPanel call writes
 * a clearer div followed by one closing div, then outputs client validation through the view
 * context; later calls write nothing.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public class JalnoroPanel : IDisposable
    {
        #region Fields

        private bool _disposed;
        private bool _startTagOnly;  
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        #endregion

        #region Constructs
        public JalnoroPanel(ViewContext viewContext, bool startTagOnly=false)
        {
            if (viewContext == null)
            {
                throw new ArgumentNullException("viewContext");
            }

            _viewContext = viewContext;
            _writer = viewContext.Writer;
            _startTagOnly = startTagOnly;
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
                
                // The empty clearer div sits inside the panel just before it closes. This is the
                // same markup the EndJalnoroPanel extension writes, so both ways of ending
                // produce identical HTML.
                _writer.Write("<div class=\"clearer\"></div></div>");
                if (_viewContext != null)
                {
                    _viewContext.OutputClientValidation();
                }
            }
        }

        public void EndJalnoroPanel()
        {
            Dispose(true);
        }

        #endregion
    }
}
