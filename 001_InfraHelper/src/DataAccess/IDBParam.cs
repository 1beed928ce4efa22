/*
 * One database command parameter: name, kind, value and DbType, plus an array bind size, UDT type
 * name and a read-only filter collection.
 */
using System.Data;
using Infra.Helper.Common;

namespace Infra.Helper.DataAccess
{
    public interface IDBParam
    {
        string UdtTypeName { get; set; }
        string ParamName { get; set; }
        DBParamType ParamType { get; set; }
        object ParamValue { get; set; }
        DbType ParamValType { get; set; }
        int ArrayBindSize { get; set; }
        FilterParamCollection FilterParamCollection { get; }
    }
}
