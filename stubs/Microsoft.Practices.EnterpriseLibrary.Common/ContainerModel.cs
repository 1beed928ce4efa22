// Stand-in for Enterprise Library's Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel
// namespace: callers import it but use nothing from it, so it holds only this internal marker.
namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ContainerModel
{
    internal static class NamespaceMarker
    {
    }
}
