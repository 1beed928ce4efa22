/*
 * Data contract over ADataTransferObject types: search by criteria, then read, delete or lock by
 * logical key, and create or update items, with a provider variant that adds a name. Logical keys
 * and search criteria carry their own GetData and Search methods.
 */
using System.Collections.Generic;
using Infra.Helper.Lock;


namespace Infra.Helper.Common
{
    public interface IApplicationDataProvider<T> : IApplicationData<T>
        where T : ADataTransferObject
    {
        string ProviderName { get; }
    }

    public interface IApplicationData<T>
        where T : ADataTransferObject
    {
        IList<T> Search(ISearchCriteria<T> criteria);
        T QueryData(ILogicalKey<T> logicalkey);
        T CreateData(T data);
        T UpdateData(T data);
        T DeleteData(ILogicalKey<T> logicalkey);
        Infra.Helper.Lock.ILock LockData(ILogicalKey<T> logicalkey);
    }

    public interface ILogicalKey<T>
        where T : ADataTransferObject
    {
        T GetData();
    }

    public interface ISearchCriteria<T>
        where T : ADataTransferObject
    {
        IList<T> Search();
    }
}
