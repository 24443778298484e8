/*
 * Extends IPermissionSelector with a Resources list and a settable SelectedResource. GetIsSelected
 * and GetIsInherited gain IResource overloads beside the PermissionBinding ones, and
 * ResourcesUpdated is a plain EventHandler.
 */
using System.ComponentModel;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    public interface IPermissionsViewModel : ICommandViewModel, IPermissionSelector
    {
        BindingList<IResource> Resources { get; }

        IResource SelectedResource { get; set; }

        bool SupportsPermissionInheritance { get; }

        bool GetIsSelected(IResource resource);
        bool GetIsInherited(IResource resource);

        event System.EventHandler ResourcesUpdated;
    }
}
