// Stand-in for Enterprise Library Logging's Logger facade (Microsoft.Practices.EnterpriseLibrary.Logging):
// writes each entry to System.Diagnostics.Trace, so the listeners named in the app's config receive it.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private static readonly object sync = new object();

        /// <summary>
        /// Hands the entry to every listener in Trace.Listeners through TraceListener.TraceData, with the
        /// entry's severity and event id, the first category as source and the LogEntry as data
        /// (listeners write data.ToString(): time, severity, categories, title, message, extended properties).
        /// Listener filters are honoured.
        /// </summary>
        public static void Write(LogEntry log)
        {
            if (log == null) throw new ArgumentNullException("log");

            string source = "General";
            foreach (string c in log.Categories) { if (!string.IsNullOrEmpty(c)) { source = c; break; } }

            TraceEventCache eventCache = new TraceEventCache();
            lock (sync)
            {
                foreach (TraceListener listener in Trace.Listeners)
                {
                    if (listener == null) continue;
                    if (listener.Filter != null &&
                        !listener.Filter.ShouldTrace(eventCache, source, log.Severity, log.EventId, null, null, log, null))
                        continue;
                    if (listener.IsThreadSafe)
                        listener.TraceData(eventCache, source, log.Severity, log.EventId, log);
                    else
                        lock (listener) { listener.TraceData(eventCache, source, log.Severity, log.EventId, log); }
                    if (Trace.AutoFlush) listener.Flush();
                }
            }
        }
    }
}
