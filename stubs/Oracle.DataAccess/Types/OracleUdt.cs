// Stand-in for ODP.NET (Oracle.DataAccess.Types.OracleUdt): reads and writes the attributes of an Oracle
// object. Here pUdt is a handle to an in-memory attribute bag that is then written out as json.
namespace Oracle.DataAccess.Types
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using Oracle.DataAccess.Client;

    public static class OracleUdt
    {
        public static void SetValue(OracleConnection con, IntPtr pUdt, string attrName, object value)
        {
            Bag(pUdt).Set(attrName, value);
        }

        public static void SetValue(OracleConnection con, IntPtr pUdt, int attrIndex, object value)
        {
            Bag(pUdt).Set(attrIndex, value);
        }

        public static object GetValue(OracleConnection con, IntPtr pUdt, string attrName)
        {
            return Bag(pUdt).Get(attrName);
        }

        public static object GetValue(OracleConnection con, IntPtr pUdt, int attrIndex)
        {
            return Bag(pUdt).Get(attrIndex);
        }

        private static UdtBag Bag(IntPtr pUdt)
        {
            UdtBag bag = pUdt == IntPtr.Zero ? null : GCHandle.FromIntPtr(pUdt).Target as UdtBag;
            if (bag == null)
            {
                throw new ArgumentException("pUdt is not an object handle given by the Oracle stand-in.", "pUdt");
            }

            return bag;
        }
    }

    /// <summary>
    /// The attributes of one object, in the order they were set. An attribute set by index (collections:
    /// SetValue(con, pUdt, 0, array)) is kept under its index.
    /// </summary>
    internal sealed class UdtBag
    {
        private readonly List<KeyValuePair<object, object>> entries = new List<KeyValuePair<object, object>>();

        internal IList<KeyValuePair<object, object>> Entries
        {
            get { return this.entries; }
        }

        /// <summary>Fills a bag from a custom object through its FromCustomObject.</summary>
        internal static UdtBag From(IOracleCustomType obj, OracleConnection con)
        {
            UdtBag bag = new UdtBag();
            GCHandle handle = GCHandle.Alloc(bag);
            try
            {
                obj.FromCustomObject(con, GCHandle.ToIntPtr(handle));
            }
            finally
            {
                handle.Free();
            }

            return bag;
        }

        internal void Set(object key, object value)
        {
            int i = this.Find(key);
            KeyValuePair<object, object> entry = new KeyValuePair<object, object>(key, value);
            if (i >= 0)
            {
                this.entries[i] = entry;
            }
            else
            {
                this.entries.Add(entry);
            }
        }

        internal object Get(object key)
        {
            int i = this.Find(key);
            return i >= 0 ? this.entries[i].Value : null;
        }

        private int Find(object key)
        {
            for (int i = 0; i < this.entries.Count; i++)
            {
                object k = this.entries[i].Key;
                string ks = k as string;
                string keyString = key as string;
                if (ks != null && keyString != null
                    ? string.Equals(ks, keyString, StringComparison.OrdinalIgnoreCase)
                    : Equals(k, key))
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
