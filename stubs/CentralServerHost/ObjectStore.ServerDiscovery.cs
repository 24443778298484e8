// Stand-in for the central server: the recording servers its network search finds, which are the
// servers the data file lists as discoverable (the stand-in searches no network).
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        /// <summary>
        /// The servers the network search finds.
        /// </summary>
        public List<NetworkServersSearchServer> SearchNetworkServers()
        {
            lock (_lock)
            {
                return _discoverableServers.ToList();
            }
        }
    }

    public partial class AdminSessionImpl
    {
        public List<NetworkServersSearchServer> SearchNetworkServers()
        {
            CheckSession();
            return _store.SearchNetworkServers();
        }
    }
}
