/*
 * Immutable record linking a permission to a from and a to resource type, plus the permissions it
 * depends on.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Data
{
    public class Verb
    {
        public readonly UserPermissions AllowedPermission;
        /// <summary>
        /// The readonly field fixes the reference only; the list passed in is stored as given and
        /// can still be changed.
        /// </summary>
        public readonly IList<UserPermissions> DepenendsOn;
        public readonly ResourceType From;
        public readonly ResourceType To;
        public Verb(UserPermissions permission, ResourceType from, ResourceType to, IList<UserPermissions> dependsOn)
        {
            AllowedPermission = permission;
            From = from;
            To = to;
            DepenendsOn = dependsOn;
        }
    }
}
