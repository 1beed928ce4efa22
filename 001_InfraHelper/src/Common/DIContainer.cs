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
            return (T)locator.GetInstance(typeof(T));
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
            return (T)locator.GetInstance(typeof(T), key);
        }

        /// <summary>
        /// Resolves the Object by passing the Type
        /// </summary>
        /// <param name="type">type</param>
        /// <returns>the object</returns>
        public static object ResolveObject(System.Type type)
        {
            IServiceLocator locator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
            return locator.GetInstance(type);
        }

        /// <summary>
        /// Resolves the Object by passing the Type and Key
        /// </summary>
        /// <param name="type">type</param>
        /// <param name="key">key</param>
        /// <returns>the object</returns>
        public static object ResolveObject(System.Type type, string key)
        {
            IServiceLocator locator = Microsoft.Practices.ServiceLocation.ServiceLocator.Current;
            return locator.GetInstance(type, key);
        }
    }
}
