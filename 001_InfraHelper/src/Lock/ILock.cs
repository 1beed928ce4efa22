using Infra.Helper.Common;

namespace Infra.Helper.Lock
{
    /// <summary>
    /// Record lock provider resolved by LockManager
    /// </summary>
    public interface ILock
    {
        LockRecord AcquireLock(LockRecord LockRecord);
        EntityCollection<LockRecord> AccuireLock(EntityCollection<LockRecord> LockRecord);
    }
}
