/*
 * Runs database functions through DBFacade.Oracle() by an upper-case, schema-qualified name such
 * as "T_DB.ADD". The tests cover OUT and IN OUT parameters, ref-cursor readers mapped onto Item, a
 * filter collection passed as one parameter, connection checks, per-user environment set-up and
 * error translation. The static constructor's SQL uses IF NOT EXISTS, OR REPLACE and ON CONFLICT
 * DO NOTHING, so it succeeds against a database that already holds these objects.
 */
using System;
using System.Data;
using System.Linq;
using Infra.Helper.Common;
using Infra.Helper.DataAccess;
using Infra.Helper.Error;
using Infra.Helper.Session;
using Microsoft.Practices.Unity;
using Oracle.DataAccess.Client;
using Xunit;
using AppContext = Infra.Helper.Common.AppContext;

namespace Infra.Tests
{
    /// <summary>Stored procedures through DBFacade.Oracle() / DBContext on the running PostgreSQL.</summary>
    public class DBContextTests
    {
        /// <summary>
        /// The property names match the quoted column aliases "Id", "Name" and "Price" in
        /// t_db.items, which the CopyTo methods fill from.
        /// </summary>
        public class Item
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public decimal Price { get; set; }
        }

        static DBContextTests()
        {
            // t_db.items adds count(*) OVER (), aliased total_rec. It gives the full table count
            // whatever LIMIT p_page returns.
            DbSupport.Sql(@"
CREATE SCHEMA IF NOT EXISTS t_db;
CREATE TABLE IF NOT EXISTS t_db.item (id integer PRIMARY KEY, name varchar(50), price numeric(10,2));
INSERT INTO t_db.item VALUES (1, 'one', 1.50), (2, 'two', 2.50), (3, 'three', 3.50) ON CONFLICT DO NOTHING;
CREATE OR REPLACE FUNCTION t_db.add(p_a integer, p_b integer, OUT p_sum integer) LANGUAGE sql AS 'SELECT p_a + p_b';
CREATE OR REPLACE FUNCTION t_db.less(p_by integer, INOUT p_val integer) LANGUAGE sql AS 'SELECT p_val - p_by';
CREATE OR REPLACE FUNCTION t_db.items(p_page integer, OUT p_ref_cursor refcursor) LANGUAGE plpgsql AS $$
BEGIN OPEN p_ref_cursor FOR SELECT id AS ""Id"", name AS ""Name"", price AS ""Price"", count(*) OVER () AS total_rec FROM t_db.item ORDER BY id LIMIT p_page; END $$;
CREATE OR REPLACE FUNCTION t_db.filtered(p_filters jsonb, OUT p_ref_cursor refcursor) LANGUAGE plpgsql AS $$
BEGIN OPEN p_ref_cursor FOR SELECT f->>'filterkey' AS filter_key, f->>'filtervalue' AS filter_value,
    (f->>'filteroperator')::integer AS filter_operator FROM jsonb_array_elements(p_filters) f; END $$;
CREATE OR REPLACE FUNCTION t_db.fail(p_text varchar) RETURNS void LANGUAGE plpgsql AS $$
BEGIN RAISE EXCEPTION 'ORA-20001: %', p_text; END $$;");
        }

        [Fact]
        public void NonQueryAndReader_GiveOutValuesAndRows()
        {
            // Built with a name and type only. After the call its ParamValue holds the OUT value:
            // 2 + 3 = 5.
            var sum = new DBParam("p_sum", DbType.Int32);
            var args = new EntityCollection<IDBParam> { new DBParam("p_a", 2, DbType.Int32), new DBParam("p_b", 3, DbType.Int32), sum };
            DBFacade.Oracle().ExecuteNonQuery("T_DB.ADD", args);
            Assert.Equal(5, Convert.ToInt32(sum.ParamValue));
            // The IN OUT value starts at 30, and the function subtracts p_by (10), leaving 20 in
            // ParamValue.
            var inOut = new DBParam("p_val", DBParamType.InOutParameter, 30, DbType.Int32);
            DBFacade.Oracle().ExecuteNonQuery("T_DB.LESS", new EntityCollection<IDBParam> { new DBParam("p_by", 10, DbType.Int32), inOut });
            Assert.Equal(20, Convert.ToInt32(inOut.ParamValue));

            // The RefCursor parameter receives the cursor the function opens, and ExecuteReader
            // reads its rows.
            var page = new EntityCollection<IDBParam> { new DBParam("p_page", 2, DbType.Int32), new DBParam("p_ref_cursor", DBParamType.RefCursor) };
            QueryResult<Item> list = DBFacade.Oracle().ExecuteReader("T_DB.ITEMS", page).CopyToList<Item>();
            Assert.Equal(new[] { "one", "two" }, list.QueryData.Select(i => i.Name));
            // RecordCount comes from total_rec (3), not from the two rows returned under LIMIT 2.
            Assert.Equal(3, list.RecordCount);

            // CopyToBO maps only the first row, and the same parameter collection works for a
            // second call.
            Item first = DBFacade.Oracle().ExecuteReader("T_DB.ITEMS", page).CopyToBO<Item>();
            Assert.Equal(1.50m, first.Price);
            var none = new EntityCollection<IDBParam> { new DBParam("p_page", 0, DbType.Int32), new DBParam("p_ref_cursor", DBParamType.RefCursor) };
            // With a limit of 0 the cursor is empty, and CopyToBO returns null.
            Assert.Null(DBFacade.Oracle().ExecuteReader("T_DB.ITEMS", none).CopyToBO<Item>());

            IDataReader reader = DBFacade.Oracle().ExecuteReader("T_DB.ITEMS", page);
            // Two Read calls leave the reader on the second row, and ConvertToBO fills the item
            // from that current row.
            reader.Read();
            reader.Read();
            var second = new Item();
            reader.ConvertToBO(second);
            Assert.Equal(2, second.Id);
        }

        [Fact]
        public void FilterParams_ReachTheFunctionAsFilterParamTab()
        {
            var filters = new FilterParamCollection
            {
                new FilterParam { FilterKey = "NAME", FilterValue = "two", FilterOperator = FilterOperatorOption.IsEqualTo },
                new FilterParam { FilterKey = "PRICE", FilterValue = "3", FilterOperator = FilterOperatorOption.IsGreaterThan },
            };
            // The whole collection goes in as one parameter. The function expands it as a jsonb
            // array, reading filterkey, filtervalue and filteroperator. The asserts show the
            // operators arrive as numbers: IsEqualTo as 2 and IsGreaterThan as 5.
            var args = new EntityCollection<IDBParam> { new DBParam("p_filters", filters), new DBParam("p_ref_cursor", DBParamType.RefCursor) };
            using (IDataReader reader = DBFacade.Oracle().ExecuteReader("T_DB.FILTERED", args))
            {
                Assert.True(reader.Read());
                Assert.Equal(new object[] { "NAME", "two", 2 }, new[] { reader["filter_key"], reader["filter_value"], reader["filter_operator"] });
                Assert.True(reader.Read());
                Assert.Equal(5, reader["filter_operator"]);
            }

            // Builds the same parameter with Utility.GetFilterParamMapper on a plain
            // OracleCommand, without going through DBFacade.
            using (var con = new OracleConnection(System.Configuration.ConfigurationManager.ConnectionStrings["Connection"].ConnectionString))
            {
                con.Open();
                var cmd = new OracleCommand("T_DB.FILTERED", con) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.Add(Utility.GetFilterParamMapper("p_filters", filters));
                using (IDataReader reader = cmd.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal("two", reader["filter_value"]);
                }
            }
        }

        [Theory]
        [InlineData(5432, true)]
        [InlineData(1, false)]
        public void IsDBOnline_FollowsTheDBCon(int port, bool online)
        {
            // SID takes the form host:port/database. Nothing answers on port 1, so IsDBOnline
            // returns false there rather than throwing.
            var con = new DBCon { User = "infra", Password = "infra", SID = "127.0.0.1:" + port + "/infra" };
            Assert.Equal(online, DBFacade.Oracle(con).IsDBOnline());
        }

        [Fact]
        public void ConnectionString_KeepsBracesInThePassword()
        {
            var con = new DBCon { User = "infra", Password = "p{0}w", SID = "127.0.0.1:5432/infra" };
            // The password is inserted as-is; "{0}" is not treated as a format placeholder.
            Assert.Equal("User ID=infra;Password=p{0}w;Data Source=127.0.0.1:5432/infra", con.GetConnectionString());
        }

        [Fact]
        public void DBEnvSetUp_PassesTheLoggedOnUserToSetUserAndSkipsItWithNobody()
        {
            // Registers the session type that holds the APPCONTEXT entry which SetAppContext
            // stores and SessionManager removes.
            TestSupport.NewContainer().RegisterType<IApplicationSession, SingleToneSession>();
            // A random user id keeps the final session_user_log count specific to this run.
            string user = "DB_" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Utility.SetAppContext(new AppContext("P", "P", user));
            // With DBENVSETUP TRUE the logged-on user is set on the database before the call,
            // which the last assertion sees as a session_user_log row.
            TestSupport.SetAppSetting("DBENVSETUP", "TRUE");
            try
            {
                Assert.True(ConfigManager.IsDBEnvSetUpRequired());
                Assert.Equal(user, Utility.ReadAPPContext().User.LOGON_ID);
                DBFacade.Oracle().ExecuteNonQuery("T_DB.ADD", new EntityCollection<IDBParam> { new DBParam("p_a", 1, DbType.Int32), new DBParam("p_b", 1, DbType.Int32) });

                // Nobody signed in: the procedure runs without set_user.
                SessionManager.Remove("APPCONTEXT");
                // Counted before the call with no user, so the equality check afterwards proves no
                // set_user ran.
                object logged = DbSupport.Sql("SELECT count(*) FROM system_pks.session_user_log");
                var sum = new DBParam("p_sum", DbType.Int32);
                DBFacade.Oracle().ExecuteNonQuery("T_DB.ADD", new EntityCollection<IDBParam> { new DBParam("p_a", 1, DbType.Int32), new DBParam("p_b", 1, DbType.Int32), sum });
                Assert.Equal(2, Convert.ToInt32(sum.ParamValue));
                Assert.Equal(logged, DbSupport.Sql("SELECT count(*) FROM system_pks.session_user_log"));
            }
            finally
            {
                TestSupport.SetAppSetting("DBENVSETUP", "FALSE");
                SessionManager.Remove("APPCONTEXT");
            }

            // Exactly one row exists for this user, from the first ExecuteNonQuery only.
            Assert.Equal(1L, DbSupport.Sql("SELECT count(*) FROM system_pks.session_user_log WHERE logon_id = @p0", user));
        }

        [Fact]
        public void FailingFunction_GivesDataStoreExceptionWithCodeAndText()
        {
            // The function raises "ORA-20001: " followed by the text. DataStoreException exposes
            // the number as ErrorCode "20001" and the text as ErrorDesc.
            var ex = Assert.Throws<DataStoreException>(() => DBFacade.Oracle().ExecuteNonQuery("T_DB.FAIL", new DBParam("p_text", "Item is locked", DbType.String)));
            Assert.Equal("20001", ex.ErrorCode);
            Assert.Equal("Item is locked", ex.ErrorDesc.Trim());
        }
    }
}
