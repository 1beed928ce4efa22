/*
 * Closes an inner panel when disposed or when EndJalnoroInnerPanel is called, writing the close
 * once and then outputting client validation. The number of closing divs depends on the flag given
 * at construction.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public class JalnoroInnerPanel : IDisposable
    {
        #region Fields

        private bool _disposed;
        /// <summary>
        /// When true, Dispose writes one closing div instead of two.
        /// </summary>
        private bool _startTagOnly;  
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        #endregion

        #region Constructs
        /// <summary>
        /// startTagOnly defaults to false, so the two-tag close is the default.
        /// </summary>
        public JalnoroInnerPanel(ViewContext viewContext, bool startTagOnly=false)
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
                // For example, startTagOnly false writes "</div></div>", while true writes just
                // "</div>".
                if(!_startTagOnly)
                    _writer.Write("</div>");                
                _writer.Write("</div>");
                if (_viewContext != null)
                {
                    _viewContext.OutputClientValidation();
                }
            }
        }

        public void EndJalnoroInnerPanel()
        {
            Dispose(true);
        }

        #endregion
    }
}
