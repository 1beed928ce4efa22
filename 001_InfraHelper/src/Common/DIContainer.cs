using Microsoft.Practices.ServiceLocation;
namespace Infra.Helper.Common
{
    public static class DIContainer
    {

        /// <summary>
        /// Resolves the Object by passing the Type
        /// </summary>
        /// <typeparam name="T">Type of the Object</typeparam>
        /// <returns>the object</returns>
        public static T ResolveObject<T>()
        {
            IServiceLocator locator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
            object objResult = locator.GetInstance(typeof(T));

            return (T)objResult;
        }

        /// <summary>
        /// Resolves the Object by passing the Type and key
        /// </summary>
        /// <typeparam name="T">Type of the Object</typeparam>
        /// <param name="key">key</param>
        /// <returns>the object</returns>
        public static T ResolveObject<T>(string key)
        {
            IServiceLocator locator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
            object objResult = locator.GetInstance(typeof(T), key);

            return (T)objResult;
        }

        /// <summary>
        /// Resolves the Object by passing the Type
        /// </summary>
        /// <param name="obj">type</param>
        /// <returns>the object</returns>
        public static object ResolveObject(System.Type obj)
        {
            IServiceLocator locator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
            return locator.GetInstance(obj);
        }

        /// <summary>
        /// Resolves the Object by passing the Type and Key
        /// </summary>
        /// <param name="obj">type</param>
        /// <param name="key">key</param>
        /// <returns>the object</returns>
        public static object ResolveObject(System.Type obj, string key)
        {
            IServiceLocator locator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
            return locator.GetInstance(obj, key);
        }
    }
}
