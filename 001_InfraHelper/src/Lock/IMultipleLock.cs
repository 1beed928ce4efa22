/*
 * Checks, acquires and releases a collection of LockRecord items in one call, each method
 * returning a collection of records.
 */
namespace Infra.Helper.Lock
{
    public interface IMultipleLock
    {
        Common.EntityCollection<LockRecord> CheckLock(Common.EntityCollection<LockRecord> LockRecord);
        Common.EntityCollection<LockRecord> AccuireLock(Common.EntityCollection<LockRecord> LockRecord);
        Common.EntityCollection<LockRecord> ReleaseLock(Common.EntityCollection<LockRecord> LockRecord);
    }
}
