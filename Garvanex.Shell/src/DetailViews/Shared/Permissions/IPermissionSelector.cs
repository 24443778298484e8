/*
 * Permission selection keyed by PermissionBinding: get or set selection, test inheritance and list
 * the int ids it is inherited from, plus a BindingList of PermissionGridItem rows for binding.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Garvanex.Shell.Views.TableViews;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    public interface IPermissionSelector
    {
        bool GetIsSelected(PermissionBinding userPermission);

        void SetIsSelected(PermissionBinding userPermission, bool value);

        bool GetIsInherited(PermissionBinding userPermission);
        IEnumerable<int> GetInheritedFrom(PermissionBinding userPermission);

        BindingList<PermissionGridItem> PermissionGridItems { get; }
    }
}
