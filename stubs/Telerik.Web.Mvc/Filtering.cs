// Stand-in for Telerik MVC's filter descriptors (Telerik.Web.Mvc): the grid's filter state as plain
// data, read by Infra.UI.CommonHelper.ConvertToFilterparamCollection.
using System.Collections.Generic;

namespace Telerik.Web.Mvc
{
    /// <summary>Any filter of a grid: a single condition or a composite of them.</summary>
    public interface IFilterDescriptor
    {
    }

    /// <summary>
    /// Comparison of a filter. The names match Infra.Helper.Common.FilterOperatorOption, which
    /// CommonHelper maps to by name through AutoMapper.
    /// </summary>
    public enum FilterOperator
    {
        IsLessThan = 0,
        IsLessThanOrEqualTo = 1,
        IsEqualTo = 2,
        IsNotEqualTo = 3,
        IsGreaterThanOrEqualTo = 4,
        IsGreaterThan = 5,
        StartsWith = 6,
        EndsWith = 7,
        Contains = 8,
        IsContainedIn = 9
    }

    /// <summary>One condition: Member Operator Value.</summary>
    public class FilterDescriptor : IFilterDescriptor
    {
        public FilterDescriptor()
        {
        }

        public FilterDescriptor(string member, FilterOperator filterOperator, object filterValue)
        {
            Member = member;
            Operator = filterOperator;
            Value = filterValue;
        }

        public string Member { get; set; }

        public FilterOperator Operator { get; set; }

        public object Value { get; set; }
    }

    /// <summary>Several filters joined by one logical operator.</summary>
    public class CompositeFilterDescriptor : IFilterDescriptor
    {
        private IList<IFilterDescriptor> filterDescriptors = new List<IFilterDescriptor>();

        public IList<IFilterDescriptor> FilterDescriptors
        {
            get { return filterDescriptors; }
            set { filterDescriptors = value ?? new List<IFilterDescriptor>(); }
        }
    }
}
