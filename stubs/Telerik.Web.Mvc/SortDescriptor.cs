// Stand-in for Telerik MVC's SortDescriptor (Telerik.Web.Mvc): one sorted column of a grid as plain
// data, read by Infra.UI.CommonHelper.ConvertToSortOrder.
using System.ComponentModel;

namespace Telerik.Web.Mvc
{
    public class SortDescriptor
    {
        public SortDescriptor()
        {
        }

        public SortDescriptor(string member, ListSortDirection sortDirection)
        {
            Member = member;
            SortDirection = sortDirection;
        }

        public string Member { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }
}
