using CentralServer;

namespace Garvanex.Data
{
    /// <summary>
    /// The "default" or "none" entry of a resource picker, shown in place of a real resource of the
    /// kind given; also stands for a resource the client does not have (by its id).
    /// </summary>
    public class DefaultResource : Resource, ICsObjectSurrogate
    {
        private readonly CSObjectTypes _objectType;

        public DefaultResource(CSObjectTypes objectType, ResourceType resourceType, string title, int id = 0)
            : base(resourceType)
        {
            _objectType = objectType;
            Title = title;
            Id = id;
        }

        public override CSObjectTypes ObjectType => _objectType;

        public bool IsDefault => true;

        public bool ShowIcon { get; set; }
    }
}
