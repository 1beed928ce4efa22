// Stand-in for Telerik OpenAccess ORM's OpenAccessContext (Telerik.OpenAccess): an in-memory store per
// context type. Entities of a context class live in a static store shared by every instance of that class;
// Add / Delete / AttachCopy are pending until SaveChanges.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Telerik.OpenAccess
{
    public class OpenAccessContext : IDisposable
    {
        private enum ChangeKind { Add, Delete, AttachCopy }

        private sealed class Change
        {
            public ChangeKind Kind;
            public object Entity;
        }

        // context type -> entity type -> stored entities
        private static readonly Dictionary<Type, Dictionary<Type, List<object>>> stores =
            new Dictionary<Type, Dictionary<Type, List<object>>>();

        private readonly List<Change> pending = new List<Change>();
        private bool disposed;

        public OpenAccessContext()
        {
        }

        /// <summary>A query over the saved entities of type T (a snapshot of the store, live objects).</summary>
        public IQueryable<T> GetAll<T>()
        {
            CheckDisposed();
            lock (stores)
            {
                return EntitiesOf(typeof(T)).OfType<T>().ToList().AsQueryable();
            }
        }

        /// <summary>Marks the entity to be stored on SaveChanges.</summary>
        public void Add(object entity)
        {
            CheckDisposed();
            if (entity == null) throw new ArgumentNullException("entity");
            pending.Add(new Change { Kind = ChangeKind.Add, Entity = entity });
        }

        /// <summary>Marks each entity to be stored on SaveChanges.</summary>
        public void Add(IEnumerable entities)
        {
            if (entities == null) throw new ArgumentNullException("entities");
            foreach (object e in entities) Add(e);
        }

        /// <summary>
        /// Marks the entity to be deleted on SaveChanges: the stored object itself, or the stored one with
        /// the same identity (see <see cref="AttachCopy{T}"/>), or, for a type without identity, one whose
        /// public properties all equal the given object's.
        /// </summary>
        public void Delete(object entity)
        {
            CheckDisposed();
            if (entity == null) throw new ArgumentNullException("entity");
            pending.Add(new Change { Kind = ChangeKind.Delete, Entity = entity });
        }

        /// <summary>
        /// Marks a detached copy to replace, on SaveChanges, the stored entity with the same identity
        /// (or to be added when none is stored). Identity: the properties marked with an attribute named
        /// KeyAttribute, else a property named Id or &lt;TypeName&gt;Id (ignoring case). Returns the entity.
        /// </summary>
        public T AttachCopy<T>(T entity)
        {
            CheckDisposed();
            if (entity == null) throw new ArgumentNullException("entity");
            if (KeyOf(entity.GetType()).Length == 0)
                throw new InvalidOperationException("Type " + entity.GetType().FullName +
                    " has no identity ([Key] properties, Id or " + entity.GetType().Name + "Id) to attach a copy by.");
            pending.Add(new Change { Kind = ChangeKind.AttachCopy, Entity = entity });
            return entity;
        }

        /// <summary>Applies the pending changes, in order, to the store of this context type.</summary>
        public void SaveChanges()
        {
            CheckDisposed();
            lock (stores)
            {
                foreach (Change c in pending)
                {
                    List<object> list = EntitiesOf(c.Entity.GetType());
                    switch (c.Kind)
                    {
                        case ChangeKind.Add:
                            if (!list.Any(o => ReferenceEquals(o, c.Entity))) list.Add(c.Entity);
                            break;
                        case ChangeKind.Delete:
                            int di = IndexOf(list, c.Entity, true);
                            if (di >= 0) list.RemoveAt(di);
                            break;
                        case ChangeKind.AttachCopy:
                            int ai = IndexOf(list, c.Entity, false);
                            if (ai >= 0) list[ai] = c.Entity; else list.Add(c.Entity);
                            break;
                    }
                }
                pending.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            pending.Clear();
            disposed = true;
        }

        private void CheckDisposed()
        {
            if (disposed) throw new ObjectDisposedException(GetType().FullName);
        }

        // caller holds the lock
        private List<object> EntitiesOf(Type entityType)
        {
            Dictionary<Type, List<object>> store;
            if (!stores.TryGetValue(GetType(), out store))
            {
                store = new Dictionary<Type, List<object>>();
                stores.Add(GetType(), store);
            }
            if (entityType.IsInterface || entityType.IsAbstract || entityType == typeof(object))
            {
                // a query over a base type sees the entities of every stored type assignable to it
                List<object> all = new List<object>();
                foreach (KeyValuePair<Type, List<object>> kvp in store)
                    if (entityType.IsAssignableFrom(kvp.Key)) all.AddRange(kvp.Value);
                return all;
            }
            List<object> list;
            if (!store.TryGetValue(entityType, out list))
            {
                list = new List<object>();
                store.Add(entityType, list);
            }
            return list;
        }

        private static int IndexOf(List<object> list, object entity, bool byValuesWhenNoKey)
        {
            int i = list.FindIndex(o => ReferenceEquals(o, entity));
            if (i >= 0) return i;
            PropertyInfo[] key = KeyOf(entity.GetType());
            if (key.Length > 0) return list.FindIndex(o => SameValues(o, entity, key));
            if (byValuesWhenNoKey)
                return list.FindIndex(o => SameValues(o, entity, Readable(entity.GetType())));
            return -1;
        }

        private static bool SameValues(object a, object b, PropertyInfo[] props)
        {
            foreach (PropertyInfo p in props)
                if (!Equals(p.GetValue(a, null), p.GetValue(b, null))) return false;
            return true;
        }

        private static PropertyInfo[] Readable(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                       .Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToArray();
        }

        private static PropertyInfo[] KeyOf(Type type)
        {
            PropertyInfo[] props = Readable(type);
            PropertyInfo[] marked = props.Where(p => p.GetCustomAttributes(true)
                                             .Any(a => a.GetType().Name == "KeyAttribute")).ToArray();
            if (marked.Length > 0) return marked;
            PropertyInfo id = props.FirstOrDefault(p => string.Equals(p.Name, "Id", StringComparison.OrdinalIgnoreCase))
                           ?? props.FirstOrDefault(p => string.Equals(p.Name, type.Name + "Id", StringComparison.OrdinalIgnoreCase));
            return id == null ? new PropertyInfo[0] : new[] { id };
        }
    }
}
