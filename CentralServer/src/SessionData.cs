using System;
using System.Collections.Generic;

namespace CentralServer
{
    /// <summary>
    /// A parent/child pair of resource types the server allows in its resource graph.
    /// </summary>
    [Serializable]
    public class ResourceRelationType
    {
        public ResourceType Parent { get; set; }

        public ResourceType Child { get; set; }
    }

    /// <summary>
    /// Which permissions may be granted from resources of some types to resources of others, and
    /// which permissions each one depends on.
    /// </summary>
    [Serializable]
    public class ResourcesPermission
    {
        [Serializable]
        public class Item
        {
            public List<ResourceType> ResourceTypes { get; set; } = new List<ResourceType>();

            public Dictionary<UserPermissions, List<UserPermissions>> PermissionDict { get; set; } = new Dictionary<UserPermissions, List<UserPermissions>>();
        }

        public List<ResourceType> ResourceTypes { get; set; } = new List<ResourceType>();

        public List<Item> Items { get; set; } = new List<Item>();
    }
}
