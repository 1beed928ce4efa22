/*
 * Ends a panel header. The first Dispose or EndJalnoroPanelHeader call writes the header's
 * closing div, then a panel_divider div, then client validation output, and the guard flag stops
 * repeats. The markup matches what the EndJalnoroPanelHeader extensions write.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Infra.UI
{
    public class JalnoroPanelHeader : IDisposable
    {
        #region Fields

        /// <summary>
        /// Set before anything is written, so a second close call writes nothing even if the first
        /// one threw.
        /// </summary>
        private bool _disposed;
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        #endregion

        #region Constructs
        public JalnoroPanelHeader(ViewContext viewContext)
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
                // Closing first places the divider as a sibling after the header rather than
                // inside it.
                _writer.Write("</div>");
                _writer.Write("<div class=\"panel_divider\"></div>");
                if (_viewContext != null)
                {
                    _viewContext.OutputClientValidation();
                }
            }
        }


        public void EndJalnoroPanelHeader()
        {
            Dispose(true);
        }
        #endregion
    }
}
