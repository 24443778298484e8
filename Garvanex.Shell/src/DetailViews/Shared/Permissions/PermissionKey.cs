using System;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// A recipient and resource pair (Item1 = recipient id, Item2 = resource id), the key of one
    /// Permission object.
    /// </summary>
    public class PermissionKey : Tuple<int, int>
    {
        public PermissionKey(int recipientId, int resourceId)
            : base(recipientId, resourceId)
        {
        }
    }
}
