namespace Garvanex.Data
{
    /// <summary>
    /// Data holder with no validation; every property can be set to any value independently.
    /// </summary>
    public class Verb
    {
        public Garvanex.CentralServer.UserPermissions AllowedPermission { get; set; }
        public Garvanex.CentralServer.ResourceType To { get; set; }
        public Garvanex.CentralServer.ResourceType From { get; set; }
        public Garvanex.CentralServer.UserPermissions DepenendsOn { get; set; }
    }
}
