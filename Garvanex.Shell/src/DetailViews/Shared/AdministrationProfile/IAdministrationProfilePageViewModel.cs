/*
 * Exposes a BindingList of AdministrationPermissionViewModel and a read-only flag for permission
 * inheritance support.
 */
using System.ComponentModel;

namespace Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile
{
    public interface IAdministrationProfilePageViewModel
    {
        BindingList<AdministrationPermissionViewModel> Permissions { get; }

        bool SupportsPermissionInheritance { get; }
    }
}
