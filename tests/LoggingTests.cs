/*
 * Tests that LoggerManager and ExceptionManager write log entries through Enterprise Library
 * logging to the trace listeners. RecordingListener keeps each LogEntry it is handed.
 * SignedInSiteWithListener registers a session, stores an AppContext in it and adds a listener to
 * the process-wide Trace.Listeners, so entries carry that context's program names. Each test body
 * runs inside Isolated.Run, and its assertions read the listener's entries in the order they were
 * written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Infra.Helper.Log;
using Infra.Helper.Session;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Unity;
using Xunit;
using AppContext = Infra.Helper.Common.AppContext;
using Log = Infra.Helper.Log.Log;

namespace Infra.Tests
{
    public class LoggingTests
    {
        /// <summary>A trace listener as a site's config would name; keeps the log entries it receives.</summary>
        internal sealed class RecordingListener : TraceListener
        {
            /// <summary>
            /// Entries are appended in the order received, so the tests can match them by index.
            /// </summary>
            public readonly List<LogEntry> Entries = new List<LogEntry>();
            /// <summary>
            /// Plain text writes are discarded, so only entries given through TraceData are kept.
            /// </summary>
            public override void Write(string message) { }
            public override void WriteLine(string message) { }
            public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
            {
                // Only LogEntry data is expected here. The cast would throw for any other object.
                Entries.Add((LogEntry)data);
            }
        }

        /// <summary>A signed-in request: the session (through the container) holds the AppContext.</summary>
        private static RecordingListener SignedInSiteWithListener()
        {
            // A new container with the session comes first, because SetAppContext stores the
            // context through the session.
            TestSupport.NewContainer().RegisterType<IApplicationSession, SingleToneSession>();
            Utility.SetAppContext(new AppContext("PARENT", "PROG", "tester"));
            RecordingListener listener = new RecordingListener();
            // Trace.Listeners is shared by the whole process, so each call adds one more listener.
            Trace.Listeners.Add(listener);
            return listener;
        }

        [Fact]
        public void LoggerManagerWritesEachKindToTheTraceListeners()
        {
            Isolated.Run(() =>
            {
                RecordingListener listener = SignedInSiteWithListener();
                // Each kind is logged through both overloads, the title and message overload and
                // the Log overload.
                LoggerManager.LogError("log title", "log error");
                LoggerManager.LogError(new Log { Title = "log title", Message = "log error" });
                LoggerManager.LogWarning("log title", "log warning");
                LoggerManager.LogWarning(new Log { Title = "log title", Message = "log warning" });
                LoggerManager.LogInformation("log title", "log info");
                // This Log brings its own AppContext, so its entry names OWN as the program
                // instead of the session's PROG.
                LoggerManager.LogInformation(new Log { Title = "log title", Message = "log info", AppContext = new AppContext("P", "OWN", "other") });

                var expected = new[]
                {
                    Tuple.Create(TraceEventType.Error, LogCategory.Error, "log error", "PROG"),
                    Tuple.Create(TraceEventType.Error, LogCategory.Error, "log error", "PROG"),
                    Tuple.Create(TraceEventType.Warning, LogCategory.Warning, "log warning", "PROG"),
                    Tuple.Create(TraceEventType.Warning, LogCategory.Warning, "log warning", "PROG"),
                    Tuple.Create(TraceEventType.Information, LogCategory.Information, "log info", "PROG"),
                    Tuple.Create(TraceEventType.Information, LogCategory.Information, "log info", "OWN"),
                };
                // The count must be exactly six, one entry per call, with no extra entries
                // written.
                Assert.Equal(expected.Length, listener.Entries.Count);
                for (int i = 0; i < expected.Length; i++)
                {
                    LogEntry e = listener.Entries[i];
                    Assert.Equal("log title", e.Title);
                    // StartsWith is used because the logged message may carry more text after the
                    // given message.
                    Assert.StartsWith(expected[i].Item3, e.Message);
                    Assert.Equal(expected[i].Item1, e.Severity);
                    // Each entry has exactly one category, which matches its severity.
                    Assert.Equal(new[] { expected[i].Item2 }, e.Categories);
                    Assert.Equal(expected[i].Item4, e.ExtendedProperties["Program"]);
                }
                // The parent program comes from the context stored in the session.
                Assert.Equal("PARENT", listener.Entries[0].ExtendedProperties["ParentProgram"]);
                // A null Log and an empty message are both refused with BaseException.
                Assert.Throws<BaseException>(() => LoggerManager.LogError(null));
                Assert.Throws<BaseException>(() => LoggerManager.LogWarning("log title", ""));
            });
        }

        [Fact]
        public void ExceptionManagerLogsAndRethrowsAsTheLayersException()
        {
            Isolated.Run(() =>
            {
                RecordingListener listener = SignedInSiteWithListener();
                // Each row holds a layer's handler, the exception type it rethrows as and the
                // title it logs under.
                var layers = new[]
                {
                    Tuple.Create<Action<Exception, bool>, Type, string>(ExceptionManager.HandleDataLayerException, typeof(DAOException), "DATA LAYER EXCEPTION"),
                    Tuple.Create<Action<Exception, bool>, Type, string>(ExceptionManager.HandleBusinessLayerException, typeof(BLException), "BUSINESS LAYER EXCEPTION"),
                    Tuple.Create<Action<Exception, bool>, Type, string>(ExceptionManager.HandleCacheLayerException, typeof(CacheException), "CACHE LAYER EXCEPTION"),
                    Tuple.Create<Action<Exception, bool>, Type, string>(ExceptionManager.HandleUILayerException, typeof(UIException), "UI LAYER EXCEPTION"),
                    Tuple.Create<Action<Exception, bool>, Type, string>(ExceptionManager.HandleSVLayerException, typeof(ServiceException), "SERVICE LAYER EXCEPTION"),
                };
                foreach (var layer in layers)
                {
                    Exception cause = new InvalidOperationException("went wrong");
                    // With rethrow false, the handler only logs, under the layer's title, with the
                    // cause's message and an ErrorStack property.
                    layer.Item1(cause, false);
                    LogEntry logged = listener.Entries.Last();
                    Assert.Equal(layer.Item3, logged.Title);
                    Assert.StartsWith("went wrong", logged.Message);
                    Assert.Equal(TraceEventType.Error, logged.Severity);
                    Assert.Equal("PROG", logged.ExtendedProperties["Program"]);
                    Assert.True(logged.ExtendedProperties.ContainsKey("ErrorStack"));

                    // With rethrow true, the handler logs again and throws the layer's own type,
                    // carrying the cause's message.
                    Exception thrown = Assert.Throws(layer.Item2, () => layer.Item1(cause, true));
                    Assert.Equal("went wrong", thrown.Message);
                    // A null exception throws BaseException, and the final count shows it adds no
                    // entry.
                    Assert.Throws<BaseException>(() => layer.Item1(null, true));
                }
                // Two entries per layer, 2 × 5 = 10, so the null calls logged nothing.
                Assert.Equal(2 * layers.Length, listener.Entries.Count);
            });
        }
    }
}
