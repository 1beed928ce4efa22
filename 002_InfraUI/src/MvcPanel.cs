/*
 * Writes three closing div tags to a view's writer, so a view that has opened three nested divs
 * can wrap the panel content in a using block and have the tags close at its end. Dispose and
 * EndPanel share one guarded method, so the closing markup is written at most once, whichever is
 * called and in any order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    /// <summary>
    /// Responsible for writing the ending tags of an MvcPanel.
    /// The class writes the closing tags to the given writer in its Dispose() method,
    /// so a using statement in the view puts the end tags in the correct place in the HTML.
    /// </summary>
    public class MvcPanel: IDisposable
    {
        private readonly TextWriter _writer;
        /// <summary>
        /// Set on the first close, so later Dispose or EndPanel calls write nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Constructs a new instance of the MvcPanel class
        /// </summary>
        /// <param name="writer">HtmlHelper.ViewContext.Writer</param>
        public MvcPanel(TextWriter writer)
        {
            // Rejected at construction so that the close step never writes to a null writer.
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            _writer = writer;
        }

        /// <summary>
        /// The dispose method is called implicitly at the end of the using statement.
        /// The Dispose method calls an internal method that writes out the end tags of the panel.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the panel without a using block; a later Dispose then writes nothing.
        /// </summary>
        public void EndPanel()
        {
            Dispose(true);
        }


        /// <summary>
        /// This protected method is called from Dispose and writes out the
        /// end tags to the HTML output once.
        /// </summary>
        /// <param name="disposing">
        /// True if Dispose was called explicitly by the developer otherwise false.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                disposed = true;
                _writer.Write("</div>");
                _writer.Write("</div>");
                _writer.Write("</div>");
            }
        }
    }
}
