/*
 * Single-record counterpart: check, acquire and release one LockRecord, each returning a record.
 */
namespace Infra.Helper.Lock
{
    public interface ISingleLock
    {
        LockRecord CheckLock(LockRecord Lock);
        LockRecord AcquireLock(LockRecord LockRecord);
        LockRecord ReleaseLock(LockRecord LockRecord);
    }
}
