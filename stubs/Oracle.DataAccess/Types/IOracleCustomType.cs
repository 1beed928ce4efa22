// Stand-in for ODP.NET (Oracle.DataAccess.Types): the interfaces a .NET class implements to stand for an
// Oracle object or collection type. Here FromCustomObject fills an attribute bag (see OracleUdt) that is
// sent to PostgreSQL as json.
namespace Oracle.DataAccess.Types
{
    using System;
    using Oracle.DataAccess.Client;

    public interface IOracleCustomType
    {
        void FromCustomObject(OracleConnection con, IntPtr pUdt);

        void ToCustomObject(OracleConnection con, IntPtr pUdt);
    }

    public interface IOracleCustomTypeFactory
    {
        IOracleCustomType CreateObject();
    }

    public interface IOracleArrayTypeFactory
    {
        Array CreateArray(int numElems);

        Array CreateStatusArray(int numElems);
    }
}
