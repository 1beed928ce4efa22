/*
 * Exercises CacheManager against two cache providers chosen through the Unity container, and
 * CacheRepository's read-through caching over a DAL. Each CacheManager test runs inside
 * Isolated.Run after Provide registers the provider and a session type for CacheManager to use.
 * File dependencies are tested by inserting with a temp file, appending to it, and polling with
 * DropsWithin until the entry is gone. The repository test also sets IGNORECACHE to "Y" to show
 * that every read then goes to the DAL.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using Infra.Helper.Behavior;
using Infra.Helper.Cache;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Infra.Helper.Session;
using Microsoft.Practices.Unity;
using Xunit;

namespace Infra.Tests
{
    public class CacheTests
    {
        /// <summary>A site's Unity.config: the cache provider, and the session the log of a removal reads.</summary>
        private static void Provide<TCache>() where TCache : IApplicationCache
        {
            // Called at the start of each isolated run, before any CacheManager call, so those
            // calls work against the registered types.
            TestSupport.NewContainer()
                .RegisterType<IApplicationCache, TCache>()
                .RegisterType<IApplicationSession, SingleToneSession>();
        }

        /// <summary>
        /// Polls every 100 ms, seconds*10 times; with 10 that is up to 100 checks, about 10 s.
        /// Returns true as soon as the key stops being valid, or false if it survives the whole
        /// window.
        /// </summary>
        private static bool DropsWithin(string key, int seconds)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                if (!CacheManager.IsValidCache(key)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        [Fact]
        public void CacheManagerOnWebCache()
        {
            Isolated.Run(() =>
            {
                Provide<WebCache>();
                // Captures trace output so the log entry written by Remove can be inspected.
                LoggingTests.RecordingListener listener = new LoggingTests.RecordingListener();
                System.Diagnostics.Trace.Listeners.Add(listener);
                CacheManager.Insert("web", "one");
                Assert.True(CacheManager.IsValidCache("web"));
                Assert.Equal("one", CacheManager.GetData("web"));
                CacheManager.Remove("web");
                Assert.False(CacheManager.IsValidCache("web"));
                Assert.Null(CacheManager.GetData("web"));
                // the removal is logged under the runtime's own context, not a request's
                Assert.Equal("web REMOVED", listener.Entries[0].Title);
                Assert.Equal("-1", listener.Entries[0].ExtendedProperties["Program"]);

                string file = Path.GetTempFileName();
                try
                {
                    CacheManager.Insert("web.file", "two", file);
                    Assert.Equal("two", CacheManager.GetData("web.file"));
                    // Waits just over a second before writing, so the file's last-write time
                    // differs from the one seen at insert even with one-second timestamp
                    // resolution.
                    Thread.Sleep(1100);
                    File.AppendAllText(file, "changed");
                    Assert.True(DropsWithin("web.file", 10));
                }
                finally { File.Delete(file); }

                // A null key, a null value and an empty key are each rejected with a
                // BaseException.
                Assert.Throws<BaseException>(() => CacheManager.Insert(null, "v"));
                Assert.Throws<BaseException>(() => CacheManager.Insert("k", null));
                Assert.Throws<BaseException>(() => CacheManager.GetData(""));
                // WebCache has no bulk read, and the exact message is pinned.
                Assert.Equal("GetBulk operation not supported",
                    Assert.Throws<BaseException>(() => CacheManager.GetBulk(new[] { "k" })).Message);
            });
        }

        [Fact]
        public void CacheManagerOnNCache()
        {
            Isolated.Run(() =>
            {
                Provide<Infra.Helper.Cache.NCache>();
                // a fresh provider: the first call is IsValidCache, as CacheRepository makes it
                Assert.False(CacheManager.IsValidCache("ncache.a"));
                CacheManager.Insert("ncache.a", new TestItem { Name = "apple", Qty = 1 });
                CacheManager.Insert("ncache.b", new TestItem { Name = "banana", Qty = 2 });
                Assert.True(CacheManager.IsValidCache("ncache.a"));
                Assert.Equal("banana", ((TestItem)CacheManager.GetData("ncache.b")).Name);

                // The missing key "ncache.none" is left out of the result rather than mapped to
                // null, which is why the count is 2.
                IDictionary bulk = CacheManager.GetBulk(new[] { "ncache.a", "ncache.b", "ncache.none" });
                Assert.Equal(2, bulk.Count);
                Assert.Equal("apple", ((TestItem)bulk["ncache.a"]).Name);

                // Query parameters are bound by name from the Hashtable. Search returns only the
                // matching keys, while SearchEntries below returns key→value pairs.
                ICollection keys = CacheManager.Search("SELECT Infra.Tests.TestItem WHERE this.Qty = ?", new Hashtable { { "Qty", 2 } });
                Assert.Equal(new object[] { "ncache.b" }, keys);
                IDictionary entries = CacheManager.SearchEntries("SELECT Infra.Tests.TestItem WHERE this.Name = ?", new Hashtable { { "Name", "apple" } });
                Assert.Equal(1, ((TestItem)entries["ncache.a"]).Qty);

                // another client of the same named cache puts an item in a group
                Alachisoft.NCache.Web.Caching.NCache.InitializeCache("TestCache").Insert("ncache.g", "g", "grp", "sub");
                // The group is written by a separate client of the cache named "TestCache", so
                // this only passes if the provider uses that same cache name.
                Assert.Equal(new object[] { "ncache.g" }, CacheManager.GetGroupKeys("grp", "sub").ToArray());

                string file = Path.GetTempFileName();
                try
                {
                    CacheManager.Insert("ncache.file", "f", file);
                    Assert.True(CacheManager.IsValidCache("ncache.file"));
                    Thread.Sleep(1100);
                    File.AppendAllText(file, "changed");
                    Assert.True(DropsWithin("ncache.file", 10));
                }
                finally { File.Delete(file); }

                CacheManager.Remove("ncache.a");
                Assert.False(CacheManager.IsValidCache("ncache.a"));
                // The NCache provider also rejects an empty key and a null dependency path.
                Assert.Throws<BaseException>(() => CacheManager.Insert("", "v"));
                Assert.Throws<BaseException>(() => CacheManager.Insert("k", "v", (string)null));
            });
        }

        /// <summary>
        /// A DAL double that counts ReadAll calls; setting Fail makes it throw a DAOException with
        /// a code and text instead.
        /// </summary>
        public class CountingDal : IDataReadAll<TestItem>
        {
            public int Calls;
            public bool Fail;

            public QueryResult<TestItem> ReadAll()
            {
                Calls++;
                // The repository surfaces this as a CacheException whose message joins code and
                // text with '@', as asserted further down.
                if (Fail) throw new DAOException("20001", "no rows for you");
                QueryResult<TestItem> qr = new QueryResult<TestItem>();
                qr.QueryData.Add(new TestItem { Name = "apple", Qty = 1 });
                qr.QueryData.Add(new TestItem { Name = "pear", Qty = 3 });
                qr.RecordCount = 2;
                return qr;
            }
        }

        /// <summary>
        /// An empty subclass, so all behaviour under test comes from
        /// CacheRepository&lt;TestItem&gt;.
        /// </summary>
        public class ItemRepository : CacheRepository<TestItem> { }

        [Fact]
        public void CacheRepositoryReadAllCachesTheDalResult()
        {
            Isolated.Run(() =>
            {
                Provide<Infra.Helper.Cache.NCache>();
                string file = Path.GetTempFileName();
                CountingDal dal = new CountingDal();
                ItemRepository repo = new ItemRepository();
                // CacheName is the cache key the repository stores under, which
                // DropsWithin("items") polls later. FileDependencyPath ties the entry's life to
                // that file.
                repo.SetCLBehavior(new CacheItemSetting { CacheName = "items", FileDependencyPath = file, DalObject = dal });
                try
                {
                    Assert.Equal(2, repo.ReadAll().QueryData.Count);
                    QueryResult<TestItem> cached = repo.ReadAll();
                    Assert.Equal(new[] { "apple", "pear" }, cached.QueryData.ConvertAll(i => i.Name));
                    Assert.Equal(2, cached.RecordCount);
                    // The second ReadAll was served from the cache, so the DAL ran only once.
                    Assert.Equal(1, dal.Calls);

                    Thread.Sleep(1100);
                    File.AppendAllText(file, "changed");
                    // Once the file changes, the "items" entry drops, so the next ReadAll goes
                    // back to the DAL and Calls becomes 2.
                    Assert.True(DropsWithin("items", 10));
                    repo.ReadAll();
                    Assert.Equal(2, dal.Calls);

                    ItemRepository failing = new ItemRepository();
                    failing.SetCLBehavior(new CacheItemSetting { CacheName = "fail", FileDependencyPath = file, DalObject = new CountingDal { Fail = true } });
                    Assert.Equal("20001@no rows for you", Assert.Throws<CacheException>(() => failing.ReadAll()).Message);
                }
                finally { File.Delete(file); }
            });

            // IGNORECACHE other than N: always the DAL (the cache is not touched)
            TestSupport.SetAppSetting("IGNORECACHE", "Y");
            try
            {
                CountingDal direct = new CountingDal();
                ItemRepository repo = new ItemRepository();
                // This setting has no file dependency. With IGNORECACHE set to "Y", both reads
                // below reach the DAL, so Calls reaches 2.
                repo.SetCLBehavior(new CacheItemSetting { CacheName = "direct", DalObject = direct });
                Assert.Equal(2, repo.ReadAll().QueryData.Count);
                repo.ReadAll();
                Assert.Equal(2, direct.Calls);
            }
            finally { TestSupport.SetAppSetting("IGNORECACHE", "N"); }
        }
    }
}
