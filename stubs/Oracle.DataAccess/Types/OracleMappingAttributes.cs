// Stand-in for ODP.NET (Oracle.DataAccess.Types) mapping attributes: which Oracle type a factory makes,
// which Oracle attribute a field or property holds, which member holds a collection's elements.
namespace Oracle.DataAccess.Types
{
    using System;

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class OracleCustomTypeMappingAttribute : Attribute
    {
        public OracleCustomTypeMappingAttribute(string udtTypeName)
        {
            this.UdtTypeName = udtTypeName;
        }

        public string UdtTypeName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class OracleObjectMappingAttribute : Attribute
    {
        public OracleObjectMappingAttribute(string attributeName)
        {
            this.AttributeName = attributeName;
        }

        public string AttributeName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public sealed class OracleArrayMappingAttribute : Attribute
    {
    }
}
