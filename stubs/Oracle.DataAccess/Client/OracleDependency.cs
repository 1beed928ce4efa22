// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleDependency, OnChangeEventHandler,
// OracleNotificationEventArgs): change notification for the data a command reads, here on PostgreSQL.
// new OracleDependency(cmd) ties itself to the command; when the command runs, the tables it read are
// those pg_stat_xact_user_tables shows scanned in the command's own transaction. A LISTEN on channel
// infra_change (one listening connection per connection string) then receives "schema.table" from the
// schema's notify_change() triggers, and OnChange fires once for a change to one of those tables.
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using Npgsql;

    public delegate void OnChangeEventHandler(object sender, OracleNotificationEventArgs eventArgs);

    public sealed class OracleNotificationEventArgs : EventArgs
    {
        internal OracleNotificationEventArgs(string[] resourceNames)
        {
            this.ResourceNames = resourceNames;
        }

        /// <summary>The changed tables ("schema.table").</summary>
        public string[] ResourceNames { get; private set; }
    }

    public sealed class OracleDependency
    {
        private const string Channel = "infra_change";
        private static readonly Dictionary<string, NpgsqlConnection> Listeners = new Dictionary<string, NpgsqlConnection>();
        private static readonly List<OracleDependency> Watching = new List<OracleDependency>();

        private readonly List<string> changedSinceRun = new List<string>();
        private HashSet<string> tables;

        public OracleDependency(OracleCommand cmd)
        {
            if (cmd == null)
            {
                throw new ArgumentNullException("cmd");
            }

            cmd.Dependency = this;
        }

        public event OnChangeEventHandler OnChange;

        public bool HasChanges { get; private set; }

        /// <summary>Before the command runs: listen from now on, so no change in between is lost.</summary>
        internal void Arm(string connectionString)
        {
            lock (Watching)
            {
                if (!Listeners.ContainsKey(connectionString))
                {
                    NpgsqlConnection listener = new NpgsqlConnection(OracleConnection.ToNpgsql(connectionString));
                    listener.Open();
                    listener.Notification += (s, e) => Changed(e.Payload);
                    using (NpgsqlCommand listen = new NpgsqlCommand("LISTEN " + Channel, listener))
                    {
                        listen.ExecuteNonQuery();
                    }

                    new Thread(() => Listen(listener, connectionString)) { IsBackground = true }.Start();
                    Listeners[connectionString] = listener;
                }

                Watching.Add(this);
            }
        }

        /// <summary>The command failed: nothing to watch.</summary>
        internal void Disarm()
        {
            lock (Watching)
            {
                Watching.Remove(this);
            }
        }

        private static void Listen(NpgsqlConnection listener, string connectionString)
        {
            try
            {
                while (true)
                {
                    listener.Wait();
                }
            }
            catch (Exception)
            {
                lock (Watching)
                {
                    Listeners.Remove(connectionString);
                }
            }
        }

        /// <summary>Inside the command's transaction, after it ran: the tables it read.</summary>
        internal void Register(NpgsqlConnection pg)
        {
            HashSet<string> read = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (NpgsqlCommand cmd = new NpgsqlCommand(
                "SELECT schemaname || '.' || relname FROM pg_stat_xact_user_tables WHERE seq_scan > 0 OR idx_scan > 0", pg))
            using (NpgsqlDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    read.Add(reader.GetString(0));
                }
            }

            List<string> early;
            lock (Watching)
            {
                this.tables = read;
                early = new List<string>(this.changedSinceRun);
            }

            early.ForEach(this.Check);
        }

        private static void Changed(string table)
        {
            List<OracleDependency> all;
            lock (Watching)
            {
                all = new List<OracleDependency>(Watching);
                foreach (OracleDependency d in all)
                {
                    if (d.tables == null)
                    {
                        d.changedSinceRun.Add(table);
                    }
                }
            }

            all.ForEach(d => d.Check(table));
        }

        private void Check(string table)
        {
            lock (Watching)
            {
                if (this.tables == null || !this.tables.Contains(table) || !Watching.Remove(this))
                {
                    return;
                }
            }

            this.HasChanges = true;
            OnChangeEventHandler handler = this.OnChange;
            try
            {
                if (handler != null)
                {
                    handler(this, new OracleNotificationEventArgs(new[] { table }));
                }
            }
            catch (Exception)
            {
                // a subscriber's fault must not end the listening thread
            }
        }
    }
}
