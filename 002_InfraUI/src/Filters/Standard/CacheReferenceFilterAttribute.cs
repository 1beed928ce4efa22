using System;
using System.ComponentModel.DataAnnotations;

using Infra.Helper.Common;

namespace Infra.UI.Filters.Standard
{
    /// <summary>
    /// Standard Filter Attribute that supports client and server side processing to search for reference data in the cache
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class CacheReferenceFilterAttribute : StandardFilterAttribute
    {
        #region initializers

        /// <summary>
        ///  Builds a new CacheReferenceFilterAttribute based upon server-side filter search in the cache
        /// </summary>
        /// <param name="validatingpropertyname">property name to validate against</param>
        /// <param name="tablename">table to search in cache</param>
        /// <param name="searchpropertyname">property to search for in cached objects</param>
        public CacheReferenceFilterAttribute(string validatingpropertyname, string tablename, string searchpropertyname) 
            : this(900615, validatingpropertyname, tablename, searchpropertyname)
        { 
        }


        /// <summary>
        ///  Builds a new CacheReferenceFilterAttribute based upon server-side filter search in the cache
        /// </summary>
        /// <param name="errorid">error id</param>
        /// <param name="validatingpropertyname">property name to validate against</param>
        /// <param name="tablename">table to search in cache</param>
        /// <param name="searchpropertyname">property to search for in cached objects</param>
        public CacheReferenceFilterAttribute(int errorid, string validatingpropertyname, string tablename, string searchpropertyname) : base(errorid, "CacheReference")
        {
            this.ValidatingPropertyName = validatingpropertyname;
            this.TableName = tablename;
            this.SearchPropertyName = searchpropertyname;

        }




        #endregion

        #region properties

        /// <summary>
        /// Name of the Cache Item (Usually Table Name)
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Name of the Property to Filter on
        /// </summary>
        public string SearchPropertyName { get; set; }
        /// <summary>
        /// Value of the Property to filter on
        /// </summary>
        public string SearchPropertyValue { get; set; }
        /// <summary>
        /// Key for Filter Collections
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// determines if the filter is a search filter, wherein we want to ignore all other properties on the search object
        /// </summary>
        public bool IsSearchProvider { get; set; }

        #endregion properties




    }
}
