// Stand-in for the central server: the namespaces of the OPC servers behind the OPC client
// configurations, read from the data file, since the stand-in reaches no OPC server.
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        /// <summary>
        /// Per OPC client configuration: the children of each node, keyed by the node's item id
        /// ("" for the root).
        /// </summary>
        private readonly Dictionary<int, Dictionary<string, List<OpcItemInfo>>> _opcNamespaces = new Dictionary<int, Dictionary<string, List<OpcItemInfo>>>();

        private void LoadOpcNamespaces(JObject root, JsonSerializer serializer)
        {
            foreach (var pair in (JObject)root["opcNamespaces"] ?? new JObject())
                _opcNamespaces[int.Parse(pair.Key)] = pair.Value.ToObject<Dictionary<string, List<OpcItemInfo>>>(serializer);
        }

        /// <summary>
        /// The enabled outputs: a pulse output can be pulsed, any other set active or inactive.
        /// </summary>
        public static List<DigitalOutputDef> GetDigitalOutputs(List<DeviceDigitalOutput> outputs)
        {
            return (outputs ?? new List<DeviceDigitalOutput>()).Where(x => x.IsEnabled).Select(x => new DigitalOutputDef
            {
                Id = x.Id,
                Title = x.Title ?? x.Id,
                Modes = (x.Mode == DeviceDigitalOutput.Modes.Pulse
                        ? new[] { DeviceDigitalOutput.Modes.Pulse.ToString() }
                        : new[] { DeviceDigitalState.States.Active.ToString(), DeviceDigitalState.States.Inactive.ToString() })
                    .Select(mode => new DigitalOutputMode { Id = mode, Title = mode }).ToList(),
            }).ToList();
        }

        /// <summary>
        /// The children of a node of an enabled configuration's namespace; an unknown node has none.
        /// </summary>
        public List<OpcItemInfo> BrowseOpcClient(int opcClientConfigId, string parentItemId)
        {
            lock (_lock)
            {
                var config = Require<OpcClientConfig>(opcClientConfigId);
                if (!config.IsEnabled || !_opcNamespaces.TryGetValue(opcClientConfigId, out var nodes))
                    throw new CSException(CSException.NotSupported);
                return nodes.TryGetValue(parentItemId ?? string.Empty, out var children) ? children.ToList() : new List<OpcItemInfo>();
            }
        }
    }
}
