// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleDbType): the Oracle type of a parameter.
// The PostgreSQL stand-in reads RefCursor, Object and Array; the others only name what was discovered.
namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        Varchar2,
        Int16,
        Int32,
        Int64,
        Decimal,
        Double,
        Date,
        TimeStamp,
        Clob,
        Blob,
        RefCursor,
        Object,
        Array
    }
}
