using System;
using Infra.Helper.Error;

namespace Infra.Helper.Common
{
    public class FilterParam
    {
        private FilterOperatorOption foFilterOperator;
        private string strFilterValue;
        private string strFilterKey;
        //This Data Type will need to be determined by the query function that's calling the overloaded functon, after the program has determined column type
        private FilterDataType fdt_FilterDataType;

        public FilterOperatorOption FilterOperator 
        {
            get { return foFilterOperator; }
            set { foFilterOperator = value; }
        }

        public string FilterValue
        {
            get { return strFilterValue; }
            set { strFilterValue = value; }
        }

        public string FilterKey
        {
            get { return strFilterKey; }
            set { strFilterKey = value; }
        }

        public FilterDataType FilterDataType
        {
            get { return fdt_FilterDataType; }
            set { fdt_FilterDataType = value; }
        }
    }
}
