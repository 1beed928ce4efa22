using System.Runtime.Serialization;

namespace Infra.Helper.Common
{
    /// <summary>
    /// ADataTransferObject
    /// </summary>
    [DataContract]
    public abstract class ADataTransferObject
    {
        /// <summary>
        /// ADataTransferObject
        /// </summary>
        protected ADataTransferObject()
        {
        }
    }
}
