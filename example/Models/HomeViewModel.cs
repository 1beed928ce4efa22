using Infra.UI;

namespace Example.Models
{
    /// <summary>
    /// The home page's model. InfraRequired reads its message through MessageManager from the
    /// IMessage registered in Configuration/Unity.config (DBMessage).
    /// </summary>
    public class HomeViewModel : BaseViewModel
    {
        [InfraRequired(MessageId = 1)]
        public string Name { get; set; }
    }
}
