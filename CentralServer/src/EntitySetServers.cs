using System.Collections.Generic;

namespace CentralServer
{
    public static class EntitySetServers
    {
        /// <summary>
        /// The server a resource (a counter, channel or device) belongs to, found by following the
        /// parents up to a server; false when the chain ends elsewhere.
        /// </summary>
        public static bool TryGetServerId(this IReadOnlyEntitySet set, int id, out int serverId)
        {
            serverId = 0;
            var servers = set.GetReadOnlyEntityMap<Server>();
            var parents = new IReadOnlyEntityMap[] { set.GetReadOnlyEntityMap<VcaCounter>(), set.GetReadOnlyEntityMap<SoftwareCounter>(), set.GetReadOnlyEntityMap<DeviceChannel>(), set.GetReadOnlyEntityMap<Device>() };
            var seen = new HashSet<int>();
            while (id != 0 && seen.Add(id))
            {
                if (servers.ContainsKey(id))
                {
                    serverId = id;
                    return true;
                }

                Resource resource = null;
                foreach (var map in parents)
                {
                    if (map.TryGetObject(id, out var item))
                    {
                        resource = (Resource)item;
                        break;
                    }
                }

                if (resource == null)
                {
                    return false;
                }

                id = resource.ParentId;
            }

            return false;
        }
    }
}
