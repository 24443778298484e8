using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// One permission (a single verb) a recipient holds on a resource. Two bindings with the same
    /// recipient, resource and verb are equal.
    /// </summary>
    public class PermissionBinding : UserPermission
    {
        public PermissionBinding(int recipientId, int resourceId, UserPermissions permission)
            : base(recipientId, resourceId, permission)
        {
        }

        /// <summary>
        /// The verb; the same value as <see cref="UserPermission.Verb"/>.
        /// </summary>
        public UserPermissions Permission => Verb;

        public override bool Equals(object obj)
        {
            return obj is PermissionBinding other && UserPermissionComparer.Default.Equals(this, other);
        }

        public override int GetHashCode()
        {
            return UserPermissionComparer.Default.GetHashCode(this);
        }
    }
}
