/*
 * Carries the class name attached to cache-layer errors and warnings.
 */
namespace Infra.Helper.Cache
{ 
    public class CacheLog
    {
        #region Private Variables
        private string strClassName;
        #endregion

        #region Public Property
        
        /// <summary>
        /// the name of the class where the error/warning comes from.
        /// </summary>
        public string ClassName
        {
            get
            {
                return strClassName;
            }
            set
            {
                strClassName = value;
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Preset to CACHE_LAYER, so an instance names the cache layer even when the caller never
        /// sets ClassName.
        /// </summary>
        public CacheLog()
        {
            ClassName = "CACHE_LAYER";
        }
        #endregion
    }

}
