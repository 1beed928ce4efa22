namespace Infra.UI
{
    using System;
    using System.IO;
    using System.Web.Mvc;

    /// <summary>
    /// Represents support for nested JalnoroPanel in view.
    /// </summary>
    public class JalnoroPanel : IDisposable
    {
        private bool _disposed;
        private bool _startTagOnly;
        private readonly ViewContext _viewContext;
        private readonly TextWriter _writer;

        /// <summary>
        /// Initializes a new instance of the <see cref="JalnoroPanel"/> class.
        /// </summary>
        /// <param name="viewContext">The view context.</param>
        /// <param name="startTagOnly">if set to <c>true</c> [start tag only].</param>
        /// <exception cref="System.ArgumentNullException">viewContext</exception>
        public JalnoroPanel(ViewContext viewContext, bool startTagOnly = false)
        {
            if (viewContext == null)
            {
                throw new ArgumentNullException("viewContext");
            }
            _viewContext = viewContext;
            _writer = viewContext.Writer;
            _startTagOnly = startTagOnly;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (!_startTagOnly)
                {
                    _writer.Write("</div>");
                }
                _writer.Write("<div class=\"clearer\"></div></div>");
                if (_viewContext != null)
                {
                    _viewContext.OutputClientValidation();
                }
            }
        }

        public void EndJalnoroPanel()
        {
            this.Dispose(true);
        }
    }
}
