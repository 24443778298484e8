using CentralServer;

namespace Garvanex.Maps
{
    /// <summary>
    /// A client object that stands for a central-server object.
    /// </summary>
    public interface ICsObjectWrapper
    {
        ICSObject CSObject { get; }
    }

    /// <summary>
    /// A map item bound to its server record and the resources it links to.
    /// </summary>
    public interface ICsMapItem
    {
        CentralServer.MapItem MapItem { get; }

        IResource LinkedResource { get; }

        IResource LinkedResource2 { get; }
    }
}
