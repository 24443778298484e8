/*
 * Holds one permission that one resource type can have toward another, with the permissions it
 * depends on; GetVerbs in ServerModelHelpers builds these as read-only fields.
 */
using System.Collections.Generic;
using CentralServer;

namespace Garvanex.Shell.Data
{
	public class PermissionDefinition
	{
		public readonly UserPermissions Permission;

		public readonly IList<UserPermissions> DependsOn;

		public readonly ResourceType From;

		public readonly ResourceType To;

		public PermissionDefinition(UserPermissions permission, ResourceType from, ResourceType to,
									IList<UserPermissions> dependsOn)
		{
			this.Permission = permission;
			this.From = from;
			this.To = to;
			this.DependsOn = dependsOn;
		}
	}
}
