/*
 * Stores and removes items in the wrapped objCache. An item can be stored plainly, tied to a file
 * so that it drops when that file changes, or tied to an AppCacheDependency that follows a
 * database command.
 */
namespace Infra.Helper.Cache
{
    public partial class NCache
    {
        public void Insert(string strKey, object objData)
        {
            objCache.Insert(strKey, objData);
        }

        public void Insert(string strKey, object objData, string strFileNameWithPath)
        {
            objCache.Insert(strKey, objData, new System.Web.Caching.CacheDependency(strFileNameWithPath));
        }

        public void Insert(string strKey, object objData, AppCacheDependency objCacheDependency)
        {
            objCache.Insert(strKey, objData, objCacheDependency);
        }

        public void Remove(string strKey)
        {
            objCache.Remove(strKey);
        }
    }
}
