// Stand-in for NCache's client (Alachisoft.NCache.Web): one in-process cache (items, dependencies, groups, queries).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.Caching;

namespace Alachisoft.NCache.Web.Caching
{
    /// <summary>
    /// Every operation works under one lock on a dictionary in this process, so no call reaches a
    /// cache server. Network or server failures therefore never occur, unlike with NCache, where
    /// they raise exceptions.
    /// </summary>
    public class Cache
    {
        private sealed class Entry
        {
            public object Value;
            public CacheDependency Dependency;
            public string Group;
            public string SubGroup;
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, Entry> items = new Dictionary<string, Entry>(StringComparer.Ordinal);

        internal Cache(string cacheId)
        {
            CacheId = cacheId;
        }

        public string CacheId { get; private set; }

        /// <summary>Number of live items (items whose dependency changed are dropped first).</summary>
        public long Count
        {
            get
            {
                lock (sync)
                {
                    PurgeChanged();
                    return items.Count;
                }
            }
        }

        #region Insert

        public void Insert(string key, object value)
        {
            Put(key, value, null, null, null);
        }

        /// <summary>Inserts or replaces; the item is dropped once <paramref name="dependency"/>.HasChanged is true.</summary>
        public void Insert(string key, object value, CacheDependency dependency)
        {
            Put(key, value, dependency, null, null);
        }

        /// <summary>Inserts or replaces the item as a member of a group (and optional sub-group).</summary>
        public void Insert(string key, object value, string group, string subGroup)
        {
            Put(key, value, null, group, subGroup);
        }

        /// <summary>
        /// Only a dependency and a group can be attached. NCache's Insert overloads also take
        /// absolute or sliding expiration and a priority, and this stub has neither expiration nor
        /// eviction.
        /// </summary>
        private void Put(string key, object value, CacheDependency dependency, string group, string subGroup)
        {
            if (key == null) throw new ArgumentNullException("key");
            if (value == null) throw new ArgumentNullException("value");
            if (group == null && subGroup != null)
                throw new ArgumentException("a sub-group needs a group", "subGroup");

            Entry entry = new Entry { Value = value, Dependency = dependency, Group = group, SubGroup = subGroup };
            lock (sync)
            {
                Entry old;
                if (items.TryGetValue(key, out old) && old.Dependency != null && !ReferenceEquals(old.Dependency, dependency))
                    old.Dependency.Dispose();
                items[key] = entry;
            }
        }

        #endregion

        #region Read

        /// <summary>The item's value, or null when absent (or dropped because its dependency changed).</summary>
        public object Get(string key)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (sync)
            {
                Entry e = Live(key);
                return e == null ? null : e.Value;
            }
        }

        public bool Contains(string key)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (sync)
            {
                return Live(key) != null;
            }
        }

        /// <summary>The found keys with their values (missing keys are left out).</summary>
        public IDictionary GetBulk(string[] keys, DSReadOption dsReadOption)
        {
            if (keys == null) throw new ArgumentNullException("keys");
            Hashtable result = new Hashtable();
            lock (sync)
            {
                foreach (string key in keys)
                {
                    if (key == null || result.ContainsKey(key)) continue;
                    Entry e = Live(key);
                    if (e != null) result.Add(key, e.Value);
                }
            }
            return result;
        }

        /// <summary>Keys of the group's items; a null sub-group means every item of the group.</summary>
        public ArrayList GetGroupKeys(string group, string subGroup)
        {
            if (group == null) throw new ArgumentNullException("group");
            ArrayList keys = new ArrayList();
            lock (sync)
            {
                PurgeChanged();
                foreach (KeyValuePair<string, Entry> kvp in items)
                    if (InGroup(kvp.Value, group, subGroup)) keys.Add(kvp.Key);
            }
            return keys;
        }


        #endregion

        #region Remove

        /// <summary>Removes the item and returns its value (null when absent).</summary>
        public object Remove(string key)
        {
            if (key == null) throw new ArgumentNullException("key");
            lock (sync)
            {
                Entry e = Live(key);
                if (e == null) return null;
                Drop(key, e);
                return e.Value;
            }
        }

        #endregion

        #region Query

        /// <summary>
        /// Keys of the items the query selects. Query form:
        /// <c>SELECT Namespace.Type [WHERE this.Prop = ? [AND this.Other = ?]...]</c>; see <see cref="Query"/>.
        /// </summary>
        public ICollection Search(string query, IDictionary values)
        {
            ArrayList keys = new ArrayList();
            foreach (KeyValuePair<string, object> kvp in Select(query, values))
                keys.Add(kvp.Key);
            return keys;
        }

        /// <summary>Keys and values of the items the query selects (same query form as <see cref="Search"/>).</summary>
        public IDictionary SearchEntries(string query, IDictionary values)
        {
            Hashtable result = new Hashtable();
            foreach (KeyValuePair<string, object> kvp in Select(query, values))
                result.Add(kvp.Key, kvp.Value);
            return result;
        }

        private List<KeyValuePair<string, object>> Select(string query, IDictionary values)
        {
            Query q = Query.Parse(query, values);
            List<KeyValuePair<string, object>> found = new List<KeyValuePair<string, object>>();
            lock (sync)
            {
                PurgeChanged();
                foreach (KeyValuePair<string, Entry> kvp in items)
                    if (q.Matches(kvp.Value.Value)) found.Add(new KeyValuePair<string, object>(kvp.Key, kvp.Value.Value));
            }
            return found;
        }

        #endregion

        #region helpers (call under lock)

        private static bool InGroup(Entry e, string group, string subGroup)
        {
            return string.Equals(e.Group, group, StringComparison.Ordinal)
                && (subGroup == null || string.Equals(e.SubGroup, subGroup, StringComparison.Ordinal));
        }

        private static bool HasChanged(Entry e)
        {
            return e.Dependency != null && e.Dependency.HasChanged;
        }

        /// <summary>
        /// An item whose dependency changed is removed only when a call touches it, either here or
        /// through PurgeChanged. NCache instead removes such an item when it is notified of the
        /// change.
        /// </summary>
        private Entry Live(string key)
        {
            Entry e;
            if (!items.TryGetValue(key, out e)) return null;
            if (HasChanged(e))
            {
                Drop(key, e);
                return null;
            }
            return e;
        }

        private void PurgeChanged()
        {
            List<string> changed = null;
            foreach (KeyValuePair<string, Entry> kvp in items)
                if (HasChanged(kvp.Value)) (changed ?? (changed = new List<string>())).Add(kvp.Key);
            if (changed == null) return;
            foreach (string key in changed) Drop(key, items[key]);
        }

        private void Drop(string key, Entry e)
        {
            items.Remove(key);
            if (e.Dependency != null) e.Dependency.Dispose();
        }

        #endregion
    }
}
