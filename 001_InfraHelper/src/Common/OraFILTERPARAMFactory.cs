/*
 * Tells ODP.NET to build an empty OraFilterParamMapper for each FILTERPARAM object value it reads.
 */
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using Infra.Helper.Common;

namespace Infra.Helper.Common
{
    [OracleCustomTypeMappingAttribute("FILTERPARAM")]
    public class OraFILTERPARAMFactory : IOracleCustomTypeFactory
    {
        public virtual IOracleCustomType CreateObject()
        {
            return new OraFilterParamMapper();
        }
    }
}
