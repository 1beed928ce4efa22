/*
 * Session storage keyed by a unique ID and a key, with typed reads and removal of one key or of
 * every key under an ID.
 */
namespace Infra.Helper.Session {
    public interface IApplicationSession{
        //Core business logic api
        void Add(string strUniqueID, string strKey, object objVal);
        T Get<T>(string strUniqueID, string strKey);
        void Remove(string strUniqueID, string strKey);
        void RemoveAll(string strUniqueID);
    }
}
