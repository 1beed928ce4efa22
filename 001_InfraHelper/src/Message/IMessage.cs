using Infra.Helper.Common;

namespace Infra.Helper.Message
{
    public interface IMessage
    {
        /// <summary>
        /// 取得指定訊息內容
        /// </summary>
        /// <param name="MsgId">訊息編號</param>
        /// <returns></returns>
        string ReadMessageDesc(int MsgId);

        AppMessage ReadMessage(int MsgId);

        /// <summary>
        /// 一次取得所有 Message。
        /// </summary>
        EntityCollection<AppMessage> ReadMessageFromDB();
    }
}
