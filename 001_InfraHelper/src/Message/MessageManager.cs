using Infra.Helper.Common;

namespace Infra.Helper.Message
{
    /// <summary>
    /// Reads messages through the IMessage registered in the container
    /// </summary>
    public static class MessageManager
    {
        public static string ReadMessageDesc(int MsgId)
        {
            return DIContainer.ResolveObject<IMessage>().ReadMessageDesc(MsgId);
        }
    }
}
