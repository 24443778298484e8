using System;

namespace CentralServer
{
    /// <summary>
    /// A node of the resource graph. Typed resources (servers, devices, users...) derive from it and
    /// share its id; a plain Resource is the untyped view the server sends for the graph.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.Resource)]
    public class Resource : CsObject, IResource
    {
        public Resource()
        {
        }

        public Resource(ResourceType type)
        {
            Type = type;
        }

        public string Title { get; set; }

        public ResourceType Type { get; set; }

        /// <summary>
        /// Whether the type is one this client knows (not Unknown nor a value it has no name for).
        /// </summary>
        public bool IsRecognized => Type != ResourceType.Unknown && Enum.IsDefined(typeof(ResourceType), Type);

        public string Description { get; set; }

        /// <summary>
        /// Resource this one hangs under (server of a device, device of a channel), 0 for none.
        /// </summary>
        public int ParentId { get; set; }

        public int FolderId { get; set; }

        public override int GetParentResourceId()
        {
            return ParentId;
        }

        /// <summary>
        /// The untyped graph node for this resource.
        /// </summary>
        public Resource ToResource()
        {
            return new Resource
            {
                Id = Id,
                Title = Title,
                Type = Type,
                Description = Description,
                ParentId = ParentId,
                FolderId = FolderId,
                DatabaseType = DatabaseType
            };
        }

        public override string ToString()
        {
            return Title ?? base.ToString();
        }
    }

    /// <summary>
    /// Parent-to-child edge of the resource graph.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.Relation)]
    public class Relation : CsObject
    {
        public int ParentId { get; set; }

        public int ChildId { get; set; }

        public override int GetParentResourceId()
        {
            return ParentId;
        }
    }

    /// <summary>
    /// Permissions a recipient (user or group) holds on a resource.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.Permission)]
    public partial class Permission : CsObject
    {
        public int RecipientId { get; set; }

        public int ResourceId { get; set; }

        public UserPermissions Permissions { get; set; }

        public override int GetParentResourceId()
        {
            return ResourceId;
        }
    }

    /// <summary>
    /// A folder a user may see.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.UserFolderRelation)]
    public class UserFolderRelation : CsObject
    {
        public int UserId { get; set; }

        /// <summary>
        /// The user or user group the folder is shown to: the same value as <see cref="UserId"/>.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int UserOrGroupId
        {
            get => UserId;
            set => UserId = value;
        }

        public int FolderId { get; set; }
    }

    /// <summary>
    /// The folder a resource is filed in.
    /// </summary>
    [Serializable]
    [CsObjectType(CSObjectTypes.ResourceFolderRelation)]
    public class ResourceFolderRelation : CsObject
    {
        public int ResourceId { get; set; }

        public int FolderId { get; set; }
    }
}
