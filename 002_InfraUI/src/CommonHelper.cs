/*
 * Converts Telerik grid state into the application's query inputs and adjusts page formatting.
 * Filter descriptors, including the children of composite descriptors, become one flat
 * FilterParamCollection, with AutoMapper translating each operator. Sort descriptors become a
 * comma-separated ORDER BY style string. Two smaller helpers copy date and time patterns from app
 * settings onto the current thread's culture and turn an object's properties into a name-to-value
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Infra.Helper.Common;
using Telerik.Web.Mvc;
using AutoMapper;
using System.Threading;
using System.Globalization;
using System.Configuration;
using System.Text;
using System.ComponentModel;

namespace Infra.UI
{
    public static class CommonHelper
    {
        /// <summary>
        /// Convert Telerik type: FilterDescriptor to FilterParam
        /// </summary>
        /// <param name="objFilterDescriptor"></param>
        /// <returns></returns>
        public static FilterParam ConvertToFilterparam(this FilterDescriptor objFilterDescriptor)
        {

            // FilterValue keeps the descriptor value as its text in the invariant culture, so
            // numbers and dates reach the filter too. The operator mapping needs AutoMapper configured first,
            // which ConvertToFilterparamCollection does before it converts anything.
            return new FilterParam()
            {
                FilterKey = objFilterDescriptor.Member,
                FilterValue = Convert.ToString(objFilterDescriptor.Value, CultureInfo.InvariantCulture),
                FilterOperator = Mapper.Map<FilterOperator, FilterOperatorOption>(objFilterDescriptor.Operator),
            };

        }
        /// <summary>
        /// Convert Telerik type: FilterDescriptor to FilterParamCollection
        /// </summary>
        /// <param name="filterDescriptors"></param>
        /// <returns></returns>
        public static FilterParamCollection ConvertToFilterparamCollection(this IList<IFilterDescriptor> filterDescriptors)
        {
            FilterParamCollection filterParamCollection = new FilterParamCollection();

            #region Create Mapping
            // Configures the FilterOperator to FilterOperatorOption map before the loop, because
            // every ConvertToFilterparam call below relies on it.
            Mapper.Initialize(cfg =>
            {
                cfg.CreateMap<FilterOperator, FilterOperatorOption>();
            });
            #endregion
            foreach (var filterdescriptor in filterDescriptors)
            {
                // A composite descriptor is flattened: its children, and those of composites nested
                // in it, are added one by one, so a composite of two conditions on one column yields
                // two entries.
                if (filterdescriptor is CompositeFilterDescriptor)
                {
                    var objFilters = (CompositeFilterDescriptor)filterdescriptor;

                    foreach (var item in objFilters.FilterDescriptors.ConvertToFilterparamCollection())
                    {
                        filterParamCollection.Add(item);
                    }
                }
                else
                {
                    var objItem = (FilterDescriptor)filterdescriptor;
                    filterParamCollection.Add(objItem.ConvertToFilterparam());
                }
            }

            return filterParamCollection;
        }

        /// <summary>
        /// Convert Sort condition of Telerik to String for query
        /// </summary>
        /// <param name="objSortDescriptors"></param>
        /// <returns></returns>
        public static string ConvertToSortOrder(this IList<SortDescriptor> objSortDescriptors)
        {
            StringBuilder objResult = new StringBuilder();

            foreach (SortDescriptor objSort in objSortDescriptors)
            {
                // Members containing anything other than letters, digits, underscores and dots are
                // skipped, since the member name goes directly into the query text.
                if (!IsSortMember(objSort.Member))
                {
                    continue;
                }

                // Each kept sort adds "Member ASC," or "Member DESC,"; for Name ascending then
                // Date descending, the builder holds "Name ASC,Date DESC,".
                objResult.Append(objSort.Member + " " + (objSort.SortDirection == System.ComponentModel.ListSortDirection.Ascending ? "ASC" : "DESC") + ",");
            }

            // Trimming commas drops the trailing separator, giving "Name ASC,Date DESC". An empty
            // list, or one where every member is skipped, yields an empty string.
            return objResult.ToString().Trim(new char[] { ',' });
        }

        /// <summary>
        /// Checks that a sort member is a (possibly dotted) property name
        /// </summary>
        private static bool IsSortMember(string member)
        {
            if (string.IsNullOrEmpty(member))
            {
                return false;
            }

            foreach (char c in member)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '.')
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Change date and time formats of the current thread to those in the app settings
        /// </summary>
        public static void SetDateFormat()
        {
            // The culture is cloned because the thread's current culture may be read-only, and
            // setting DateTimeFormat properties on a read-only culture throws.
            CultureInfo ci = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            // All four app settings must be present, because assigning null to these pattern and
            // separator properties throws ArgumentNullException.
            ci.DateTimeFormat.ShortDatePattern = ConfigurationManager.AppSettings["SHORTDATEPATTERN"];
            ci.DateTimeFormat.DateSeparator = ConfigurationManager.AppSettings["DATESEPARATOR"];
            ci.DateTimeFormat.ShortTimePattern = ConfigurationManager.AppSettings["SHORTTIMEPATTERN"];
            ci.DateTimeFormat.LongTimePattern = ConfigurationManager.AppSettings["LONGTIMEPATTERN"];
            
            // Only the current thread changes, so this must run on each thread that formats dates.
            Thread.CurrentThread.CurrentCulture = ci;            
        }

        public static Dictionary<string, object> AnonymousObjectToKeyValue(object value)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();

            // A null object yields an empty dictionary rather than an exception.
            if (value != null)
            {
                foreach (PropertyDescriptor propertyDescriptor in System.ComponentModel.TypeDescriptor.GetProperties(value))
                {
                    results.Add(propertyDescriptor.Name, propertyDescriptor.GetValue(value));
                }
            }

            return results;
        }
    }
}
