/*
 * Base for data providers that pass each IApplicationData operation on to an implementation
 * resolved by name from DIContainer. The name given to the constructor is kept and exposed as
 * ProviderName, and the target is looked up on the first read of ApplicationDataProvider and then
 * cached. When the target is null, each operation returns null or default(T) instead of throwing,
 * so callers must check the result.
 */
using System.Collections.Generic;

namespace Infra.Helper.Common
{
    public abstract class BasicApplicationDataProvider<T> : IApplicationDataProvider<T>
        where T : ADataTransferObject //we need constraint to ensure correctness
    {
        private string _providername;
        private IApplicationData<T> _provider;

        protected BasicApplicationDataProvider(string providername)
        {
            _providername = providername;
        }

        protected IApplicationData<T> ApplicationDataProvider
        {
            get
            {
                // With a null or empty name nothing is resolved and null is returned; a null
                // result from ResolveObject is not cached, so the lookup runs again on the next
                // access.
                if (_provider == null)
                {
                    if (!string.IsNullOrEmpty(_providername))
                    {
                        _provider = DIContainer.ResolveObject<IApplicationData<T>>(_providername);
                    }
                }

                return _provider;
            }
        }

        #region IApplicationDataProvider<T> 成员

        string IApplicationDataProvider<T>.ProviderName
        {
            get
            {
                return _providername;
            }
        }

        #endregion

        #region IApplicationData<T> 成员

        /// <summary>
        /// These members are explicit interface implementations, so they can be called only through
        /// an IApplicationData or IApplicationDataProvider reference, not through the derived
        /// class.
        /// </summary>
        System.Collections.Generic.IList<T> IApplicationData<T>.Search(ISearchCriteria<T> criteria)
        {
            if (ApplicationDataProvider != null)
            {
                return ApplicationDataProvider.Search(criteria);
            }

            return null;
        }

        T IApplicationData<T>.QueryData(ILogicalKey<T> logicalkey)
        {
            if (ApplicationDataProvider != null)
            {
                return ApplicationDataProvider.QueryData(logicalkey);
            }
            return default(T);
        }

        T IApplicationData<T>.CreateData(T data)
        {
            if (ApplicationDataProvider != null)
            {
                return ApplicationDataProvider.CreateData(data);
            }
            return default(T);
        }

        T IApplicationData<T>.UpdateData(T data)
        {
            if (ApplicationDataProvider != null)
            {
                return ApplicationDataProvider.UpdateData(data);
            }
            return default(T);
        }

        T IApplicationData<T>.DeleteData(ILogicalKey<T> logicalkey)
        {
            if (ApplicationDataProvider != null)
            {
                return ApplicationDataProvider.DeleteData(logicalkey);
            }
            return default(T);
        }
        Infra.Helper.Lock.ILock IApplicationData<T>.LockData(ILogicalKey<T> logicalkey)
        {
            if (ApplicationDataProvider != null)
            {
                return ApplicationDataProvider.LockData(logicalkey);
            }
            return null;
        }
        #endregion

    }
}
