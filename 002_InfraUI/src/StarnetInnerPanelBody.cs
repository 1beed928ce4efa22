/*
 * Writes the closing div of an inner panel body into the view's output, either when a using block
 * disposes it or when EndStarnetInnerPanelBody is called; the constructor writes nothing, so the
 * opening tag must already be in the output.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Infra.UI
{
    /// <summary>
    /// Starnet custom extension for inner panel body style div.
    /// </summary>
    public class StarnetInnerPanelBody : IDisposable
    {
        /// <summary>
        /// Set on the first close, so a second Dispose or End call writes no extra closing tag.
        /// </summary>
        private bool _disposed;
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        public StarnetInnerPanelBody(ViewContext viewContext)
        {
            if (viewContext != null)
            {
                this._viewContext = viewContext;
                this._writer = viewContext.Writer;
            }
            else { throw new ArgumentNullException("viewContext"); }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                this._writer.Write("</div>");

                if (this._viewContext != null) { this._viewContext.OutputClientValidation(); }
            }
        }

        public void EndStarnetInnerPanelBody()
        {
            this.Dispose(true);
        }
    }
}
