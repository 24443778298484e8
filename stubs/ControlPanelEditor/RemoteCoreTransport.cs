// Stand-in for the remote transport to the server's control-panel core. The items are the access-control doors,
// zones, partitions and outputs the server keeps; item values would come from the access-control hardware, which
// the stand-in does not reach, so none are ever reported.
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using ControlPanels.Managed;
using ControlPanelItem = ControlPanels.Managed.ControlPanelItem;

namespace ControlPanels
{
    public static class RemoteCoreTransport
    {
        public static ControlPanelAdmin GetControlPanelAdmin(AdminSession adminSession)
        {
            return new ControlPanelAdmin(adminSession);
        }
    }

    /// <summary>
    /// The control-panel core of one server, reached through an administration session.
    /// </summary>
    public class ControlPanelAdmin
    {
        private static readonly (CSObjectTypes ObjectType, ItemType ItemType)[] ItemKinds =
        {
            (CSObjectTypes.DoorConfig, ItemType.Door),
            (CSObjectTypes.SecurityZoneConfig, ItemType.Zone),
            (CSObjectTypes.SecurityPartitionConfig, ItemType.Partition),
            (CSObjectTypes.SecurityOutputConfig, ItemType.Output),
        };

        private readonly AdminSession _adminSession;

        public ControlPanelAdmin(AdminSession adminSession)
        {
            _adminSession = adminSession;
        }

        /// <summary>
        /// The items the server offers, keyed by item id; returns the version of that list.
        /// </summary>
        public uint GetItems(uint version, out Dictionary<string, ControlPanelItem> items)
        {
            var request = new ObjectRequest();
            foreach (var kind in ItemKinds)
                request.Add(kind.ObjectType);
            var result = _adminSession.GetObjects(request);

            items = new Dictionary<string, ControlPanelItem>();
            foreach (var kind in ItemKinds)
            {
                foreach (var resource in result.TypeResults.Where(x => x.ObjectType == kind.ObjectType).SelectMany(x => x.Objects).OfType<IResource>())
                {
                    var item = new ControlPanelItem
                    {
                        Id = kind.ItemType + ":" + resource.Id,
                        Type = kind.ItemType,
                        Class = ItemValueClass.State,
                        Title = resource.Title,
                        ResourceId = resource.GetParentResourceId(),
                        ItemId = resource.Id,
                    };
                    items[item.Id] = item;
                }
            }

            return (uint)result.TypeResults.Select(x => x.Version).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// The item values that changed after <paramref name="version"/>; returns the version reached.
        /// </summary>
        public uint GetUpdatedItemValues(uint version, out Dictionary<string, ControlPanelItemValue> values)
        {
            values = new Dictionary<string, ControlPanelItemValue>();
            return version;
        }
    }
}
