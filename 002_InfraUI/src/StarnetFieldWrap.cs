/*
 * Closes a field wrap div in the view's output: the constructor only captures the view context and
 * its writer, and the closing tag plus any client validation output are written once, on Dispose
 * or EndStarnetFieldWrap, whichever comes first.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;

namespace Infra.UI
{
    /// <summary>
    /// Starnet custom extension for field wrap style div.
    /// </summary>
    public class StarnetFieldWrap : IDisposable
    {
        /// <summary>
        /// Guards the close: once true, further Dispose or End calls write nothing, so a using
        /// block around an explicit End call still yields one closing tag.
        /// </summary>
        private bool disposed;
        private readonly ViewContext viewContext;
        private readonly TextWriter writer;

        /// <summary>
        /// The StarnetFieldWrap constructor.
        /// </summary>
        /// <param name="viewContext"></param>
        public StarnetFieldWrap(ViewContext viewContext)
        {
            if (viewContext != null)
            {
                this.viewContext = viewContext;
                this.writer = viewContext.Writer;
            }
            else
            {
                throw new ArgumentNullException("viewContext");
            }
        }

        /// <summary>
        /// Method used to force end the StarnetFieldWrap markup.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Explicit iplementation method to end StarnetFieldWrap markup.
        /// </summary>
        public void EndStarnetFieldWrap()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Disposal function that writes the closing HTML to the view.
        /// </summary>
        /// <param name="disposing">Boolean value : If called through IDisposable.Dispose(True)</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
                this.writer.Write("</div>");

                if (this.viewContext != null)
                {
                    // Runs after the closing tag is written, so whatever it emits follows the
                    // closed div.
                    this.viewContext.OutputClientValidation();
                }
            }
        }
    }
}
