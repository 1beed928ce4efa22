using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Collections.ObjectModel;
using Infra.Helper.Log;
using Infra.Helper.DataAccess;
using Infra.Helper.Error;
using Infra.Helper.Session;
using System.Xml.Serialization;
using System.Web;
using Omu.ValueInjecter;
using Microsoft.Practices.ServiceLocation;
namespace Infra.Helper.Common
{
    /// <summary>
    /// Gets the filter parameter used while quering the db using LINQ
    /// </summary>
    /// <example>
    /// The following code example shows how to pass the filter parameter
    /// return dbContext.UDF_CodeTable.Where(o =>
    ///                   o.TableName == tableName && o.CodeName == codeName && o.LangCode == langCode).Select(SelectTohelperConstants.ToCodeValueHelperConstants());
    /// public static string PartialAccessTableMethod = "ZONE_TABLELZONE_DESCRIPTION";
    /// private UDF_CodeValue FilterPartialTableQuery(string tableName, string codeName, string langCode)
    ///        {
    ///            FilterParamCollection filterParams = new FilterParamCollection();
    ///            filterParams.Add(new FilterParam(tableName, "TableName"));
    ///            filterParams.Add(new FilterParam(PartialAccessTableMethod, "MethodName"));
    ///            filterParams.Add(new FilterParam(langCode, "LangCode"));
    ///
    ///            IQueryable<UDF_CodeValue> query = filterParams.FilterDynamicQuery(dbContext.UDF_CodeTable);
    ///            return query.Select(SelectTohelperConstants.ToCodeValueHelperConstants()).SingleOrDefault();
    ///        }
    /// </example>
    public class FilterParamCollection : Collection<FilterParam>
    {

    }
}
