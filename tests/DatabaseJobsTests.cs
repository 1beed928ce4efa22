/*
 * Covers four database-backed services: cache entries invalidated by table change notifications,
 * DataBaseSession storage, application messages read from pkg_logger.app_message and served
 * through the cache, and SequenceUtil filling UID properties from database sequences. The static
 * constructor creates the watched table with a statement trigger calling notify_change, two
 * sequences and two message rows, all in forms that can run again. GUID-based ids and cache names
 * stop reruns from colliding with rows or entries left behind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Infra.Helper.Cache;
using Infra.Helper.Common;
using Infra.Helper.Data;
using Infra.Helper.DataAccess;
using Infra.Helper.Message;
using Infra.Helper.Sequence;
using Infra.Helper.Session;
using Microsoft.Practices.Unity;
using Xunit;

namespace Infra.Tests
{
    /// <summary>Cache dependency, database session, messages and sequences on the running PostgreSQL.</summary>
    public class DatabaseJobsTests
    {
        public class Row
        {
            public int Id { get; set; }
        }

        /// <summary>
        /// LineId draws its value from the t_db_seq_line sequence.
        /// </summary>
        public class Line : ISequence
        {
            [SequenceName("t_db_seq_line")]
            public UID LineId { get; set; }
        }

        /// <summary>
        /// OrderId and RefId share t_db_seq_order, so they get two different values from the same
        /// sequence. The asserts show SequenceUtil also reaches the Lines, MoreLines and Extra
        /// objects.
        /// </summary>
        public class Order : ISequence
        {
            [SequenceName("t_db_seq_order")]
            public UID OrderId { get; set; }

            [SequenceName("t_db_seq_order")]
            public UID RefId { get; set; }

            public IEnumerable<ISequence> Lines { get; set; }

            public List<Line> MoreLines { get; set; }

            public ISequence Extra { get; set; }
        }

        static DatabaseJobsTests()
        {
            // notify_change is not created here, so it must already exist. The trigger fires once
            // per statement for any insert, update or delete on t_db.watched.
            DbSupport.Sql(@"
CREATE SCHEMA IF NOT EXISTS t_db;
CREATE TABLE IF NOT EXISTS t_db.watched (id integer PRIMARY KEY);
INSERT INTO t_db.watched VALUES (1) ON CONFLICT DO NOTHING;
DROP TRIGGER IF EXISTS watched_change ON t_db.watched;
CREATE TRIGGER watched_change AFTER INSERT OR UPDATE OR DELETE ON t_db.watched FOR EACH STATEMENT EXECUTE FUNCTION notify_change();
CREATE OR REPLACE FUNCTION t_db.read_watched(OUT p_ref_cursor refcursor) LANGUAGE plpgsql AS $$
BEGIN OPEN p_ref_cursor FOR SELECT id AS ""Id"" FROM t_db.watched; END $$;
CREATE SEQUENCE IF NOT EXISTS t_db_seq_order;
CREATE SEQUENCE IF NOT EXISTS t_db_seq_line;
INSERT INTO pkg_logger.app_message (error_id, error_appl, error_typ, choice_0, dscr, gen_cat, aoc_code)
VALUES (990001, 'DBT', 'E', 'OK', 'Record not found', 'GEN', 'A1'), (990002, 'DBT', 'W', NULL, 'Record changed', 'GEN', NULL)
ON CONFLICT DO NOTHING;");
        }

        [Fact]
        public void ReaderWithAppCacheDependency_DropsTheCachedItemWhenTheTableChanges()
        {
            TestSupport.NewContainer().RegisterType<IApplicationCache, WebCache>().RegisterType<IApplicationSession, SingleToneSession>();
            // The dependency goes into ExecuteReader, and the same object is then passed to
            // CacheManager.Insert, tying the cache entry to the query.
            var dependency = new AppCacheDependency();
            QueryResult<Row> rows = DBFacade.Oracle().ExecuteReader("T_DB.READ_WATCHED", new DBParam("p_ref_cursor", DBParamType.RefCursor), dependency).CopyToList<Row>();
            string key = "DB_WATCHED_" + Guid.NewGuid().ToString("N");
            CacheManager.Insert(key, rows, dependency);
            Assert.True(CacheManager.IsValidCache(key));

            // An update that changes nothing still fires the statement trigger, which is enough to
            // invalidate the entry.
            DbSupport.Sql("UPDATE t_db.watched SET id = id");
            // Polls up to 50 times at 100 ms, about 5 s in all, and stops early once the entry is
            // gone.
            for (int i = 0; i < 50 && CacheManager.IsValidCache(key); i++)
            {
                Thread.Sleep(100);
            }

            Assert.False(CacheManager.IsValidCache(key));
        }

        [Fact]
        public void DataBaseSession_AddsGetsAndRemoves()
        {
            var session = new DataBaseSession();
            string id = "DB_" + Guid.NewGuid().ToString("N");
            // Values are keyed by session id and name. Adding a name that already exists replaces
            // its value, so "second" ends up as "zwei".
            session.Add(id, "first", "one");
            session.Add(id, "second", "two");
            session.Add(id, "second", "zwei");
            Assert.Equal("one", session.Get<string>(id, "first"));
            Assert.Equal("zwei", session.Get<string>(id, "second"));

            session.Remove(id, "first");
            // A removed or missing name gives null rather than an exception.
            Assert.Null(session.Get<string>(id, "first"));
            Assert.Equal("zwei", session.Get<string>(id, "second"));

            session.RemoveAll(id);
            Assert.Null(session.Get<string>(id, "second"));
        }

        [Fact]
        public void Messages_ComeFromTheDatabaseThroughTheCache()
        {
            TestSupport.NewContainer().RegisterType<IApplicationCache, WebCache>().RegisterType<IApplicationSession, SingleToneSession>().RegisterType<IMessage, DBMessage>();
            string cacheName = "DB_MESSAGES_" + Guid.NewGuid().ToString("N");
            // MESSAGECACHE names the cache entry the message lookups read. A fresh name per run
            // avoids reading a stale collection.
            TestSupport.SetAppSetting("MESSAGECACHE", cacheName);

            EntityCollection<AppMessage> all = SchedulerData.ReadMessageFromDB();
            AppMessage read = all.Single(m => m.ErrorId == 990001);
            // Choice1 is read from choice_0 ("OK"). Choice2 is null because the insert gave it no
            // value.
            Assert.Equal(new[] { "DBT", "E", "OK", null, "GEN", "A1" }, new[] { read.ErrorAppl, read.ErrorType, read.Choice1, read.Choice2, read.Category, read.AocCode });
            Assert.Contains(new DBMessage().ReadMessageFromDB(), m => m.ErrorId == 990002 && m.AocCode == null);

            // The lookups below are served from the collection inserted here. ReadMessage returns
            // the very same AppMessage instance.
            CacheManager.Insert(cacheName, all);
            Assert.Equal("Record not found", new DBMessage().ReadMessageDesc(990001));
            Assert.Same(read, new DBMessage().ReadMessage(990001));
            Assert.Equal("Record changed", MessageManager.ReadMessageDesc(990002));
            // An id with no message row gives null.
            Assert.Null(MessageManager.ReadMessageDesc(990099));
            CacheManager.Remove(cacheName);
        }

        [Fact]
        public void SequenceUtil_FillsEveryEmptyUidOnce()
        {
            // The second Line's UID exists but holds no value, so it counts as empty. The asserts
            // show all four Line UIDs get filled.
            var order = new Order { Lines = new List<ISequence> { new Line(), new Line { LineId = new UID() } }, MoreLines = new List<Line> { new Line() }, Extra = new Line() };
            Assert.Equal(SequenceResult.Complete, SequenceUtil.UpdateSequence(order));

            Line[] lines = order.Lines.Cast<Line>().Concat(order.MoreLines).Concat(new[] { (Line)order.Extra }).ToArray();
            long?[] values = { order.OrderId.Value, order.RefId.Value, lines[0].LineId.Value, lines[1].LineId.Value, lines[2].LineId.Value, lines[3].LineId.Value };
            Assert.All(values, v => Assert.True(v.HasValue));
            Assert.NotEqual(values[0], values[1]);
            // All four line values differ, wherever the lines sit: in the IEnumerable, the
            // List<Line> or the single Extra property.
            Assert.Equal(4, values.Skip(2).Distinct().Count());

            // A second pass finds no empty UID and leaves the existing values as they were.
            Assert.Equal(SequenceResult.NothingToDo, SequenceUtil.UpdateSequence(order));
            Assert.Equal(values[0], order.OrderId.Value);
        }
    }
}
