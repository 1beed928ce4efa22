/*
 * Offers a static way to load the application message list from the database: it resolves whatever
 * IMessage is registered with the service locator and calls that object's ReadMessageFromDB.
 */
using Infra.Helper.Common;
using Infra.Helper.DataAccess;
using Infra.Helper.Error;
using Infra.Helper.Log;
using Infra.Helper.Message;

namespace Infra.Helper.Data
{
    public class SchedulerData
    {
        /// <summary>
        /// Read Message From DB
        /// </summary>
        /// <returns></returns>
        public static EntityCollection<AppMessage> ReadMessageFromDB()
        {
            IMessage objMsg = DIContainer.ResolveObject(typeof(IMessage)) as IMessage;

            return objMsg.ReadMessageFromDB();
        }
    }
}
