/*
 * Orders and equates UserPermission records by recipient id, then resource id, then verb. One
 * instance therefore serves both sorting and hashed lookups. A null sorts before any record, and
 * two nulls are equal.
 */
using System.Collections.Generic;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// Compares user permissions by recipient, resource and verb, in that order.
    /// </summary>
    public sealed class UserPermissionComparer : IEqualityComparer<UserPermission>, IComparer<UserPermission>
    {
        public static readonly UserPermissionComparer Default = new UserPermissionComparer();

        public int Compare(UserPermission x, UserPermission y)
        {
            // This also covers the case where both are null, so the null checks below see exactly
            // one null.
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            var result = x.RecipientId.CompareTo(y.RecipientId);
            if (result == 0)
                result = x.ResourceId.CompareTo(y.ResourceId);
            // Verbs are compared by their enum's integer values.
            return result != 0 ? result : ((int)x.Verb).CompareTo((int)y.Verb);
        }

        public bool Equals(UserPermission x, UserPermission y)
        {
            // Equality is defined through Compare, so records that compare as 0 are equal and also
            // hash alike.
            return Compare(x, y) == 0;
        }

        public int GetHashCode(UserPermission obj)
        {
            if (obj == null)
                return 0;

            unchecked
            {
                // Unchecked lets the multiplications wrap rather than throw. Example: recipient 1,
                // resource 2, verb 4 gives (397 ^ 2) * 397 ^ 4 = 399 * 397 ^ 4 = 158403 ^ 4 =
                // 158407.
                return (obj.RecipientId * 397 ^ obj.ResourceId) * 397 ^ (int)obj.Verb;
            }
        }
    }
}
