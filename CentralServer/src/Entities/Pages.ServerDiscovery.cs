using System;
using System.Collections.Generic;

namespace CentralServer
{
    public partial interface AdminSession
    {
        /// <summary>
        /// The recording servers the central server finds on its network, those already configured among them.
        /// </summary>
        List<NetworkServersSearchServer> SearchNetworkServers();
    }

    /// <summary>
    /// A server installation the network search found.
    /// </summary>
    [Serializable]
    public class NetworkServersSearchServer
    {
        /// <summary>
        /// The machine's name, offered as the server's title.
        /// </summary>
        public string Name { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        /// <summary>
        /// Unique key of the installation, as in <see cref="Server.Key"/>.
        /// </summary>
        public string Key { get; set; }

        public string Version { get; set; }
    }
}
