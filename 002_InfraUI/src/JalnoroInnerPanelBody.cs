/*
 * Ends an inner panel body opened by BeginJalnoroInnerPanelBody. On the first Dispose or
 * EndJalnoroInnerPanelBody call, it writes one closing div and then outputs client validation
 * through the view context; later calls write nothing.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Infra.UI
{
    public class JalnoroInnerPanelBody : IDisposable
    {
        #region Fields

        private bool _disposed;
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        #endregion

        #region Constructs
        public JalnoroInnerPanelBody(ViewContext viewContext)
        {
            if (viewContext == null)
            {
                throw new ArgumentNullException("viewContext");
            }

            _viewContext = viewContext;
            // The writer is captured once, so the closing tag goes to the writer the view had when
            // the body was opened.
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
                    _viewContext.OutputClientValidation();
                }
            }
        }

        public void EndJalnoroInnerPanelBody()
        {
            Dispose(true);
        }

        #endregion
    }
}
