/*
 * Per-vendor database strategy: creates an Enterprise Library Database, applies vendor settings to
 * a command parameter, converts filter parameters, and reports whether the database is online.
 */
using System;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Infra.Helper.DataAccess
{
    public interface IDBStrategy
    {
        Microsoft.Practices.EnterpriseLibrary.Data.Database CreateDatabase();
        void SetVendorSpecificParameter(DbCommand objCmd, IDBParam objParam);
        void ConvertFilterParamCollectionToVendorFormat(Common.EntityCollection<IDBParam> objDbParamLst);
        Boolean IsDBOnline();
    }
}
