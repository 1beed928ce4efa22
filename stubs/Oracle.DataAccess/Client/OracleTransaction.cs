// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleTransaction): a transaction on an OracleConnection,
// here a PostgreSQL transaction through Npgsql.
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Data;
    using System.Data.Common;
    using Npgsql;

    /// <summary>
    /// Forwards Commit, Rollback and Dispose to the wrapped NpgsqlTransaction. Failures in Commit
    /// or Rollback are rethrown as OracleException. Whether a call succeeds or fails, the
    /// connection's CurrentTransaction is cleared if it still points at this object.
    /// </summary>
    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;
        private readonly NpgsqlTransaction inner;

        internal OracleTransaction(OracleConnection connection, NpgsqlTransaction inner)
        {
            this.connection = connection;
            this.inner = inner;
        }

        public override IsolationLevel IsolationLevel
        {
            get { return this.inner.IsolationLevel; }
        }

        protected override DbConnection DbConnection
        {
            get { return this.connection; }
        }

        public override void Commit()
        {
            try
            {
                this.inner.Commit();
            }
            catch (Exception e)
            {
                throw OracleException.From(e, false);
            }
            finally
            {
                this.End();
            }
        }

        public override void Rollback()
        {
            try
            {
                this.inner.Rollback();
            }
            catch (Exception e)
            {
                throw OracleException.From(e, false);
            }
            finally
            {
                this.End();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.inner.Dispose();
                this.End();
            }

            base.Dispose(disposing);
        }

        private void End()
        {
            if (this.connection.CurrentTransaction == this)
            {
                this.connection.CurrentTransaction = null;
            }
        }
    }
}
