/*
 * Static entry point for record locking that forwards each call to a lock service resolved once
 * from DIContainer when the class is first used. Single-record calls go through ISingleLock and
 * collection calls through IMultipleLock. The two AcquireLock overloads are the exception: they
 * call ILock directly.
 */
using Infra.Helper.Common;

namespace Infra.Helper.Lock
{
    /// <summary>
    /// LockManager
    /// </summary>
    public static class LockManager
    {
        /// <summary>
        /// If the resolved object does not also implement ISingleLock and IMultipleLock, the casts
        /// in the other methods throw InvalidCastException. LockRepository implements all three.
        /// </summary>
        private static ILock objLock = DIContainer.ResolveObject<ILock>();


        private static LockRecord SetProgramId(LockRecord LockRecord)
        {
            return null;
        }



        /// <summary>
        /// IsLock
        /// </summary>
        public static LockRecord CheckLock(LockRecord LockRecord)
        {
            return ((ISingleLock)objLock).CheckLock(LockRecord);
           
        }

         /// <summary>
        /// AcquireLock
        /// </summary>
        public static LockRecord AcquireLock(LockRecord LockRecord)
        {
            return objLock.AcquireLock(LockRecord);
            
        }


         /// <summary>
        /// ReleaseLock
        /// </summary>
        public static LockRecord ReleaseLock(LockRecord LockRecord)
        {
            return ((ISingleLock)objLock).ReleaseLock(LockRecord);
            
        }

        /// <summary>
        /// IsLock
        /// </summary>
        public static EntityCollection<LockRecord> IsLock(EntityCollection<LockRecord> LockRecord)
        {
            // Named IsLock here, but it maps to the collection CheckLock of the service.
            return ((IMultipleLock)objLock).CheckLock(LockRecord);
            
        }

        /// <summary>
        /// AcquireLock
        /// </summary>
        public static EntityCollection<LockRecord> AcquireLock(EntityCollection<LockRecord> LockRecord)
        {
            return objLock.AccuireLock(LockRecord) ;
           
            
        }

        /// <summary>
        /// ReleaseLock
        /// </summary>
        public static EntityCollection<LockRecord> ReleaseLock(EntityCollection<LockRecord> LockRecord)
        {
            return ((IMultipleLock)objLock).ReleaseLock(LockRecord);
            
        }

        
    }
}
