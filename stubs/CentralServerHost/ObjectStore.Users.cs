// Stand-in for the central server: the administration rights of a user and the permission changes
// the client's permission pages send.
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        /// <summary>
        /// The administration rights a user holds: those its own user profile sets and those the
        /// profiles of its groups set, groups of groups included.
        /// </summary>
        private List<AdminPermissions> GetAdminPermissions(int userId)
        {
            var relations = GetTypeStore(CSObjectTypes.Relation).Objects.Values.OfType<Relation>().ToLookup(x => x.ChildId);
            var profiles = GetTypeStore(CSObjectTypes.UserProfile).Objects.Values.OfType<UserProfile>().ToLookup(x => x.ResourceId);
            var result = new SortedSet<AdminPermissions>();
            var seen = new HashSet<int>();
            var queue = new Queue<int>(new[] { userId });
            while (queue.Count > 0)
            {
                var id = queue.Dequeue();
                if (!seen.Add(id))
                    continue;
                foreach (var profile in profiles[id])
                    result.UnionWith(profile.AdminPermissions);
                foreach (var relation in relations[id].Where(x => Find<UserGroup>(x.ParentId) != null))
                    queue.Enqueue(relation.ParentId);
            }
            return result.ToList();
        }

        /// <summary>
        /// The kinds of object each administration right lets a user edit, beyond resources and
        /// relations; Management lets it edit every kind. Channels adds no kind: the client reads
        /// that right itself.
        /// </summary>
        private static readonly Dictionary<AdminPermissions, CSObjectTypes[]> RightObjectTypes = new Dictionary<AdminPermissions, CSObjectTypes[]>
        {
            [AdminPermissions.UserCreation] = new[] { CSObjectTypes.User },
            [AdminPermissions.RuleConfigurationManagement] = new[] { CSObjectTypes.Event, CSObjectTypes.Action, CSObjectTypes.EventActionRule, CSObjectTypes.BookmarkEscalationRule },
            // A device is created under its server.
            [AdminPermissions.DeviceManagement] = new[] { CSObjectTypes.Device, CSObjectTypes.DeviceGroup, CSObjectTypes.Server },
            [AdminPermissions.ChannelAndCameraManagement] = new[] { CSObjectTypes.DeviceChannel, CSObjectTypes.DeviceChannelGroup },
        };

        private static List<CSObjectTypes> GetAllowedObjectTypes(List<AdminPermissions> adminPermissions)
        {
            if (adminPermissions.Contains(AdminPermissions.Management))
                return CsObjectTypeMap.ObjectTypes.ToList();
            return new[] { CSObjectTypes.Resource, CSObjectTypes.Relation }
                .Concat(adminPermissions.SelectMany(x => RightObjectTypes.TryGetValue(x, out var types) ? types : new CSObjectTypes[0]))
                .Distinct().ToList();
        }

        /// <summary>
        /// A permission without an id is a change of what its recipient may do with its resource:
        /// the verbs it grants are added to the record of that pair and the verbs it takes away are
        /// removed; a record left without a verb is dropped.
        /// </summary>
        private void ApplyPermissionChange(Permission change)
        {
            var record = GetTypeStore(CSObjectTypes.Permission).Objects.Values.OfType<Permission>()
                .FirstOrDefault(x => x.RecipientId == change.RecipientId && x.ResourceId == change.ResourceId);
            var permissions = ((record?.Permissions ?? UserPermissions.None) | change.Permissions | change.AddedPermissions) & ~change.RemovedPermissions;
            if (permissions == UserPermissions.None)
            {
                if (record != null)
                    Remove(CSObjectTypes.Permission, record.Id);
                return;
            }

            var stored = (Permission)(record?.Clone() ?? new Permission { Id = _nextId++, RecipientId = change.RecipientId, ResourceId = change.ResourceId });
            stored.Permissions = permissions;
            stored.AddedPermissions = UserPermissions.None;
            stored.RemovedPermissions = UserPermissions.None;
            Put(stored);
        }
    }
}
