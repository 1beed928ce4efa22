// Stand-in for Enterprise Library Logging's LogEntry (Microsoft.Practices.EnterpriseLibrary.Logging):
// the data of one log message.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        private ICollection<string> categories = new List<string>();
        private IDictionary<string, object> extendedProperties = new Dictionary<string, object>();

        public LogEntry()
        {
            TimeStamp = DateTime.UtcNow;
            Severity = TraceEventType.Information;
            Priority = -1;
            EventId = 0;
            Title = string.Empty;
            Message = string.Empty;
        }

        public LogEntry(object message, string category, int priority, int eventId,
                        TraceEventType severity, string title, IDictionary<string, object> properties)
            : this()
        {
            Message = message == null ? string.Empty : message.ToString();
            if (category != null) categories.Add(category);
            Priority = priority;
            EventId = eventId;
            Severity = severity;
            Title = title ?? string.Empty;
            if (properties != null) extendedProperties = properties;
        }

        /// <summary>UTC time the entry was made.</summary>
        public DateTime TimeStamp { get; set; }

        public TraceEventType Severity { get; set; }

        public ICollection<string> Categories
        {
            get { return categories; }
            set { categories = value ?? new List<string>(); }
        }

        public string Title { get; set; }

        public string Message { get; set; }

        public int Priority { get; set; }

        public int EventId { get; set; }

        public IDictionary<string, object> ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value ?? new Dictionary<string, object>(); }
        }

        /// <summary>Readable text of the whole entry, as the trace listeners receive it.</summary>
        public override string ToString()
        {
            // Enterprise Library formats an entry with its default TextFormatter template, which
            // also lists machine, app domain, process and thread details. This stub writes only
            // its own fixed labelled lines, and the extended properties only when there are any.
            StringBuilder sb = new StringBuilder();
            sb.Append("Timestamp: ").Append(TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)).Append(" UTC");
            sb.Append(Environment.NewLine).Append("Severity: ").Append(Severity);
            sb.Append(Environment.NewLine).Append("Categories: ").Append(string.Join(", ", categories));
            sb.Append(Environment.NewLine).Append("Priority: ").Append(Priority.ToString(CultureInfo.InvariantCulture));
            sb.Append(Environment.NewLine).Append("EventId: ").Append(EventId.ToString(CultureInfo.InvariantCulture));
            sb.Append(Environment.NewLine).Append("Title: ").Append(Title);
            sb.Append(Environment.NewLine).Append("Message: ").Append(Message);
            if (extendedProperties.Count > 0)
            {
                sb.Append(Environment.NewLine).Append("Extended Properties:");
                foreach (KeyValuePair<string, object> kvp in extendedProperties)
                    sb.Append(Environment.NewLine).Append("  ").Append(kvp.Key).Append(" - ").Append(kvp.Value);
            }
            return sb.ToString();
        }
    }
}
