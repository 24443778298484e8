using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Shell.Views.DetailViews.Shared.Permissions;

namespace Garvanex.Shell.Views.DetailViews.ScheduledPermission
{
    /// <summary>
    /// Permissions page of a scheduled permission: the verbs the recipient holds on the resource
    /// while the permission runs, chosen among those the server model defines between the two.
    /// The recipient and the resource are the ones the details page holds.
    /// </summary>
    public class ScheduledPermissionPermissionsViewModel : BasePermissionsViewModel, ICSObjectPageViewModel, IPermissionsViewModel
    {
        private IResource _target;

        public ScheduledPermissionPermissionsViewModel()
            : base(x => x.ResourceId)
        {
        }

        /// <summary>
        /// A scheduled permission grants its own verbs; what groups hold is not shown.
        /// </summary>
        public override bool SupportsPermissionInheritance => false;

        public void Load(ICSObject resource, ObjectResult response)
        {
            var permission = (CentralServer.ScheduledPermission)resource;
            var details = (ParentViewModel as ScheduledPermissionViewModel)?.Details;
            Fill(details?.RecipientId ?? permission.RecipientId, details?.ResourceId ?? permission.ResourceId, permission.Permissions);
            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// The details page may have been given another recipient or resource since the page was
        /// filled: the verbs are then offered for the new pair, none of them chosen.
        /// </summary>
        protected override void OnActivated()
        {
            var details = (ParentViewModel as ScheduledPermissionViewModel)?.Details;
            if (details != null && (details.RecipientId != (Resource?.Id ?? 0) || details.ResourceId != (_target?.Id ?? 0)))
            {
                Fill(details.RecipientId, details.ResourceId, UserPermissions.None);
                UpdateState();
            }
        }

        private void Fill(int recipientId, int resourceId, UserPermissions verbs)
        {
            var reader = Globals.CurrentSession.DataReader;
            Resource = reader.GetCachedItem<Resource>(recipientId);
            _target = reader.GetCachedItem<Resource>(resourceId);

            CurrentPermissionMap.Clear();
            OriginalPermissionMap.Clear();
            SelectedResource = null;
            if (Resource != null && _target != null)
            {
                foreach (var verb in GetVerbs(_target).Where(x => (verbs & x) == x))
                {
                    OriginalPermissionMap.AddPermission(CreateBinding(_target, verb));
                    CurrentPermissionMap.AddPermission(CreateBinding(_target, verb));
                }
            }

            Garvanex.Infrastructure.Bindings.Helpers.Reset(Resources, GetResources());
            SelectedResource = _target;
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            ((CentralServer.ScheduledPermission)resource).Permissions = CurrentPermissionMap
                .SelectMany(x => x.Value)
                .Aggregate(UserPermissions.None, (verbs, binding) => verbs | binding.Permission);
        }

        protected override IEnumerable<IResource> GetResources()
        {
            return Resource == null || _target == null ? Enumerable.Empty<IResource>() : new[] { _target };
        }

        protected override PermissionBinding CreateBinding(IResource other, UserPermissions verb)
        {
            return new PermissionBinding(Resource.Id, other.Id, verb);
        }

        protected override IEnumerable<UserPermissions> GetVerbs(IResource other)
        {
            return Resource == null ? Enumerable.Empty<UserPermissions>() : GetVerbs(Resource.Type, other.Type);
        }
    }

    /// <summary>
    /// The permissions page of a scheduled permission: the shared permissions page under its own name.
    /// </summary>
    public class ScheduledPermissionPermissionsView : PermissionsView
    {
    }
}
