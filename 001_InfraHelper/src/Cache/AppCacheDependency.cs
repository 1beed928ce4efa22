using System;
using System.Data.Common;
using System.Web.Caching;
using Infra.Helper.Common;
using Oracle.DataAccess.Client;

namespace Infra.Helper.Cache
{
    /// <summary>
    /// Cache dependency on the data behind a database command: with ORANOTIFICATIONSERVICE = ENABLE,
    /// a change to that data (Oracle change notification) makes the dependency fire and the item drop
    /// </summary>
    public class AppCacheDependency : CacheDependency
    {
        private DbCommand objCommand;

        public DbCommand Command
        {
            get { return objCommand; }
            set
            {
                objCommand = value;
                if (ConfigManager.IsOraNotificationServiceEnable)
                {
                    OracleDependency objDependency = new OracleDependency((OracleCommand)value);
                    objDependency.OnChange += (sender, e) => NotifyDependencyChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
