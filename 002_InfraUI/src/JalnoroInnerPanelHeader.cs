/*
 * Closes an inner panel header, writes two divider divs after it, then outputs client validation
 * through the view context. Only the first of Dispose or EndJalnoroInnerPanelHeader writes anything.
 * The markup matches what the helper EndJalnoroInnerPanelHeader writes, so either way of closing gives
 * the same HTML.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;


namespace Infra.UI
{
    public class JalnoroInnerPanelHeader : IDisposable
    {
        #region Fields

        private bool _disposed;
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        #endregion

        #region Constructs
        public JalnoroInnerPanelHeader(ViewContext viewContext)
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
                // One write keeps the header close and both dividers together; the divider divs
                // are self-contained siblings placed after the header, not inside it.
                _writer.Write("</div><div class=\"inner_panel_divider1\"></div><div class=\"inner_panel_divider2\"></div>");
                if (_viewContext != null)
                {
                    _viewContext.OutputClientValidation();
                }
            }
        }


        public void EndJalnoroInnerPanelHeader()
        {
            Dispose(true);
        }
        #endregion
    }
}
