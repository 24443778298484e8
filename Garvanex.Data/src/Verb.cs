/*
 * Plain data holder with two permission values and two resource types, all settable and unchecked.
 */
namespace Garvanex.Data
{
    public class Verb
    {
        public CentralServer.UserPermissions AllowedPermission { get; set; }
        public CentralServer.ResourceType To { get; set; }
        public CentralServer.ResourceType From { get; set; }
        public CentralServer.UserPermissions DepenendsOn { get; set; }
    }
}
