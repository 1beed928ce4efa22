// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleParameterCollection): the arguments of a command.
// Names match without regard to case or a leading ':'/'@', and then also without a leading "p_".
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;

    /// <summary>
    /// Keeps the parameters in one list in the order they were added. Every lookup by name goes
    /// through OracleParameter.IndexOfName, so when two names match, the first one wins. The string
    /// indexer and RemoveAt(string) throw IndexOutOfRangeException when no name matches, while
    /// IndexOf(string) returns -1. Setting by name replaces the matching parameter or appends a new
    /// one.
    /// </summary>
    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public override int Count
        {
            get { return this.items.Count; }
        }

        public override object SyncRoot
        {
            get { return ((ICollection)this.items).SyncRoot; }
        }

        public override bool IsFixedSize
        {
            get { return false; }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override bool IsSynchronized
        {
            get { return false; }
        }

        public new OracleParameter this[int index]
        {
            get { return this.items[index]; }
            set { this.SetParameter(index, value); }
        }

        public new OracleParameter this[string parameterName]
        {
            get { return (OracleParameter)this.GetParameter(parameterName); }
            set { this.SetParameter(parameterName, value); }
        }

        public OracleParameter Add(OracleParameter parameter)
        {
            this.items.Add(parameter);
            return parameter;
        }

        public override int Add(object value)
        {
            this.items.Add(Cast(value));
            return this.items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object v in values)
            {
                this.Add(v);
            }
        }

        public override void Clear()
        {
            this.items.Clear();
        }

        public override bool Contains(object value)
        {
            return this.items.Contains(value as OracleParameter);
        }

        public override bool Contains(string value)
        {
            return this.IndexOf(value) >= 0;
        }

        public override void CopyTo(Array array, int index)
        {
            ((ICollection)this.items).CopyTo(array, index);
        }

        public override IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        public override int IndexOf(object value)
        {
            return this.items.IndexOf(value as OracleParameter);
        }

        public override int IndexOf(string parameterName)
        {
            return OracleParameter.IndexOfName(parameterName, this.items.Count, i => this.items[i].ParameterName);
        }

        public override void Insert(int index, object value)
        {
            this.items.Insert(index, Cast(value));
        }

        public override void Remove(object value)
        {
            this.items.Remove(value as OracleParameter);
        }

        public override void RemoveAt(int index)
        {
            this.items.RemoveAt(index);
        }

        public override void RemoveAt(string parameterName)
        {
            this.items.RemoveAt(this.Find(parameterName));
        }

        protected override DbParameter GetParameter(int index)
        {
            return this.items[index];
        }

        protected override DbParameter GetParameter(string parameterName)
        {
            return this.items[this.Find(parameterName)];
        }

        protected override void SetParameter(int index, DbParameter value)
        {
            // A replacement set by index takes the old parameter's name if its own name is empty,
            // and takes the old PgType if its own is null. ODP.NET's OracleParameter has no
            // PgType. Adopt changes the passed object itself and does not copy it.
            this.items[index] = Adopt(this.items[index], Cast(value));
        }

        /// <summary>Replaces the named parameter (keeping its name and declared type), or adds it if none has that name.</summary>
        protected override void SetParameter(string parameterName, DbParameter value)
        {
            OracleParameter p = Cast(value);
            int index = this.IndexOf(parameterName);
            if (index < 0)
            {
                if (string.IsNullOrEmpty(p.ParameterName))
                {
                    p.ParameterName = parameterName;
                }

                this.items.Add(p);
            }
            else
            {
                this.items[index] = Adopt(this.items[index], p);
            }
        }

        private static OracleParameter Adopt(OracleParameter old, OracleParameter p)
        {
            if (string.IsNullOrEmpty(p.ParameterName))
            {
                p.ParameterName = old.ParameterName;
            }

            if (p.PgType == null)
            {
                p.PgType = old.PgType;
            }

            return p;
        }

        private static OracleParameter Cast(object value)
        {
            OracleParameter p = value as OracleParameter;
            if (p == null)
            {
                throw new InvalidCastException("Only OracleParameter objects can be added to an OracleParameterCollection.");
            }

            return p;
        }

        private int Find(string parameterName)
        {
            int index = this.IndexOf(parameterName);
            if (index < 0)
            {
                throw new IndexOutOfRangeException("No parameter named '" + parameterName + "'.");
            }

            return index;
        }
    }
}
