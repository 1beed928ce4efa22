/*
 * Marks a property, possibly more than once, with a client-side check named "refcheck" and an
 * error id. The collection name, the property name inside it and its index are sent to the client
 * under the short names cname, cpname and cpindex.
 */
using System;

namespace Infra.UI.Filters.Standard.ClientSide
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class ReferenceClientSideAttribute : ErrorClientSideAttribute
    {
        public ReferenceClientSideAttribute(int errorid)
            : base(errorid, "refcheck")
        {
            // -1 marks the index as not set; any other value comes from the attribute usage.
            PropertyIndexInCollection = -1;
        }

        [ClientAttributeName("cname")]
        public string CollectionName { get; set; }

        [ClientAttributeName("cpname")]
        public string PropertyNameInCollection { get; set; }

        [ClientAttributeName("cpindex")]
        public int PropertyIndexInCollection { get; set; }
    }
}
