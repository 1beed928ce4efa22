/*
 * Tests the lock manager's row locks, in which one signed-in user holds a row and other users are
 * refused. The constructor gives each test a new container with the session and lock repository,
 * sets the lock settings and sets the client address that locks record. The As helpers sign a user
 * in before building each record, so the last user signed in is the one the manager sees. Each
 * test uses fresh row ids and releases what it took, so runs do not meet each other's locks.
 */
using System;
using System.IO;
using System.Linq;
using Infra.Helper.Common;
using Infra.Helper.Lock;
using Infra.Helper.Session;
using Jalnoro.Lib.LibSecurity;
using Microsoft.Practices.Unity;
using Xunit;
using AppContext = Infra.Helper.Common.AppContext;

namespace Infra.Tests
{
    public class LockTests
    {
        public LockTests()
        {
            var container = TestSupport.NewContainer();
            // The session is registered before Utility.SetAppContext, because the AppContext is
            // kept in the session.
            container.RegisterType<IApplicationSession, SingleToneSession>();
            container.RegisterType<ILock, LockRepository>();
            TestSupport.SetAppSetting("DBENVSETUP", "FALSE");
            // LockUtil reads program settings from this file, which is resolved next to the test
            // binaries.
            TestSupport.SetAppSetting("LOCKREFFILEPATH", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LockRef.xml"));
            Utility.SetAppContext(new AppContext { ClientIP = "10.0.0.7" });
        }

        private static LockRecord As(string user, string row)
        {
            // AGENT_UID comes from the name's length, so "ANN" signs in with 3. That is the 3L
            // expected from the acquired lock, and SESSION_UID 70 is the 70L.
            SecurityManager.SignIn(new LoggedOnUser { LOGON_ID = user, AGENT_UID = user.Length, SESSION_UID = 70 });
            return new LockRecord { TableName = "VALID_T", RowId = row };
        }

        /// <summary>
        /// Every record signs the same user in again, so the user is still signed in when the
        /// manager is called with the collection.
        /// </summary>
        private static EntityCollection<LockRecord> As(string user, params string[] rows)
        {
            var coll = new EntityCollection<LockRecord>();
            coll.AddRange(rows.Select(r => As(user, r)));
            return coll;
        }

        [Fact]
        public void SecondUserIsRefusedWhileTheFirstHoldsTheRow()
        {
            // A new GUID row gives each run its own row, so locks left by earlier runs cannot
            // refuse it.
            string row = "valid-" + Guid.NewGuid().ToString("N");
            LockRecord held = LockManager.AcquireLock(As("ANN", row));
            // The lock carries the holder, the agent and session ids from sign-in, the client IP
            // from the constructor's AppContext and process type "W", with no error code.
            Assert.Equal(new object[] { "ANN", 3L, 70L, "10.0.0.7", "W", null }, new object[] { held.LockBy, held.AgentUid, held.SessionUid, held.ClientIp, held.ProcessType, held.ErrorCode });

            // The refusal comes back as error code 20100, and its message names the current
            // holder.
            LockRecord refused = LockManager.AcquireLock(As("BOB", row));
            Assert.Equal("20100", refused.ErrorCode);
            Assert.Contains("ANN", refused.ErrorMessage);
            // Checking or releasing as a user who does not hold the row gives the same refusal.
            // The holder acquiring again is not refused and still reads ANN.
            Assert.Equal("20100", LockManager.CheckLock(As("BOB", row)).ErrorCode);
            Assert.Equal("20100", LockManager.ReleaseLock(As("BOB", row)).ErrorCode);
            Assert.Equal("ANN", LockManager.AcquireLock(As("ANN", row)).LockBy);

            // Once the holder releases, a check shows no holder and the other user can take the
            // row.
            Assert.Null(LockManager.ReleaseLock(As("ANN", row)).ErrorCode);
            Assert.Null(LockManager.CheckLock(As("BOB", row)).LockBy);
            Assert.Equal("BOB", LockManager.AcquireLock(As("BOB", row)).LockBy);
            // The row is released at the end so that it is not left locked.
            LockManager.ReleaseLock(As("BOB", row));
        }

        [Fact]
        public void CollectionsLockEachRecordAndIsLockOnlyChecks()
        {
            string a = "valid-" + Guid.NewGuid().ToString("N"), b = "valid-" + Guid.NewGuid().ToString("N");
            // Locking a collection takes each record in turn, and IsLock then reports the holder
            // for each one.
            Assert.All(LockManager.AcquireLock(As("ANN", a, b)), r => Assert.Equal("ANN", r.LockBy));
            Assert.All(LockManager.IsLock(As("ANN", a, b)), r => Assert.Equal("ANN", r.LockBy));
            var refused = LockManager.AcquireLock(As("BOB", a, b));
            // The refused results keep the input order, one per row, and each carries 20100.
            Assert.Equal(new[] { a, b }, refused.Select(r => r.RowId));
            Assert.All(refused, r => Assert.Equal("20100", r.ErrorCode));

            LockManager.ReleaseLock(As("ANN", a, b));
            Assert.All(LockManager.AcquireLock(As("BOB", a, b)), r => Assert.Equal("BOB", r.LockBy));
            LockManager.ReleaseLock(As("BOB", a, b));
        }

        /// <summary>
        /// Programs 1 and 7 both read the common package name and 30 minutes, and the default
        /// program id read from the file is 1.
        /// </summary>
        [Fact]
        public void LockUtilReadsTheReferenceFile()
        {
            // Program 7 is not listed: it locks through the common package with the COMMON program's minutes.
            Assert.Equal(new object[] { "PKG_LOCK.LockCommon", "PKG_LOCK.LockCommon", 30, 30, 1L },
                new object[] { LockUtil.ReadPkgName(1), LockUtil.ReadPkgName(7), LockUtil.ReadElapsedTime(1), LockUtil.ReadElapsedTime(7), LockUtil.ReadDefaultProgramId });
        }
    }
}
