/*
 * Tests, adds and removes single permissions on a UserProfile, choosing the list by the enum's
 * type. AdminPermissions values go to the profile's AdminPermissions list and
 * GlobalUserPermissions values to its GlobalPermissions list. Any other enum type raises
 * ArgumentOutOfRangeException.
 */
using System;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    /// <summary>
    /// Reads and writes the administration (<see cref="AdminPermissions"/>) and global
    /// (<see cref="GlobalUserPermissions"/>) permissions a user profile sets.
    /// </summary>
    public static class AdministrationProfileHelpers
    {
        /// <summary>
        /// A missing profile sets nothing.
        /// </summary>
        public static bool IsPermissionSet(UserProfile profile, Enum permission)
        {
            // The enum arrives boxed, so the type patterns pick the list to look in.
            switch (permission)
            {
                case AdminPermissions admin:
                    return profile?.AdminPermissions.Contains(admin) ?? false;
                case GlobalUserPermissions global:
                    return profile?.GlobalPermissions.Contains(global) ?? false;
                default:
                    throw new ArgumentOutOfRangeException(nameof(permission), permission, null);
            }
        }

        public static void SetPermission(UserProfile profile, Enum permission)
        {
            // Checking first keeps each value at most once in its list. This call also throws for
            // an unsupported enum type, so the switch below needs no default branch.
            if (IsPermissionSet(profile, permission))
                return;

            switch (permission)
            {
                case AdminPermissions admin:
                    profile.AdminPermissions.Add(admin);
                    break;
                case GlobalUserPermissions global:
                    profile.GlobalPermissions.Add(global);
                    break;
            }
        }

        public static void RemovePermission(UserProfile profile, Enum permission)
        {
            switch (permission)
            {
                case AdminPermissions admin:
                    // RemoveAll drops every copy of the value, so no presence check is needed and
                    // a missing value is not an error.
                    profile.AdminPermissions.RemoveAll(x => x == admin);
                    break;
                case GlobalUserPermissions global:
                    profile.GlobalPermissions.RemoveAll(x => x == global);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(permission), permission, null);
            }
        }
    }
}
