using System;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    /// <summary>
    /// The administration and global permissions a user or group inherits from its groups.
    /// </summary>
    public class InheritedPermissions : RelatedObjects<Enum>
    {
    }
}
