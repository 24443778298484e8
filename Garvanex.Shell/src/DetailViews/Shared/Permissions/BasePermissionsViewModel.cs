using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Data;

namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    /// <summary>
    /// Base of the permission pages: the edited resource is one end of every permission (the
    /// recipient or the resource), Resources lists the possible other ends, and the two maps hold
    /// the permissions as loaded and as edited, keyed by the other end's id. The verbs of the
    /// chosen other end are offered as <see cref="PermissionGridItems"/>. A recipient also holds
    /// what the groups it belongs to (directly or through other groups) hold: that is inherited.
    /// </summary>
    public abstract class BasePermissionsViewModel : GarvanexPageViewModel
    {
        private IResource _selectedResource;
        private int? _inheritanceLoadedFor;
        private ILookup<int, int> _groupsByMember;
        private Dictionary<PermissionKey, UserPermissions> _allPermissions;

        protected BasePermissionsViewModel(Func<PermissionBinding, int> keyGetter)
        {
            CurrentPermissionMap = new PermissionMap(keyGetter);
            OriginalPermissionMap = new PermissionMap(keyGetter);
            Resources = new BindingList<IResource>();
            Resources.ListChanged += (s, e) => ResourcesUpdated?.Invoke(this, EventArgs.Empty);
            PermissionGridItems = new BindingList<PermissionGridItem>();

            // The page is changed while the edited permissions differ from the loaded ones.
            RegisterGetIsChangedDelegate(() => !CurrentPermissionMap.SequenceEqual(OriginalPermissionMap));
        }

        public event EventHandler ResourcesUpdated;

        /// <summary>
        /// The edited resource.
        /// </summary>
        public IResource Resource { get; protected set; }

        public BindingList<IResource> Resources { get; }

        public BindingList<PermissionGridItem> PermissionGridItems { get; }

        public IResource SelectedResource
        {
            get => _selectedResource;
            set
            {
                if (SetProperty(ref _selectedResource, value))
                {
                    FillPermissionGridItems();
                }
            }
        }

        public virtual bool SupportsPermissionInheritance => true;

        /// <summary>
        /// The permissions as edited, keyed by the other end's id.
        /// </summary>
        protected PermissionMap CurrentPermissionMap { get; }

        /// <summary>
        /// The permissions as loaded, keyed by the other end's id.
        /// </summary>
        protected PermissionMap OriginalPermissionMap { get; }

        public bool GetIsSelected(PermissionBinding userPermission)
        {
            return CurrentPermissionMap.ContainsPermission(userPermission);
        }

        public void SetIsSelected(PermissionBinding userPermission, bool value)
        {
            if (value)
                CurrentPermissionMap.AddPermission(userPermission);
            else
                CurrentPermissionMap.RemovePermission(userPermission);

            Resources.ResetBindings();
            UpdateState();
        }

        public bool GetIsInherited(PermissionBinding userPermission)
        {
            return GetInheritedFrom(userPermission).Any();
        }

        public IEnumerable<int> GetInheritedFrom(PermissionBinding userPermission)
        {
            if (!SupportsPermissionInheritance)
                return Enumerable.Empty<int>();

            EnsureInheritanceData();
            return GetGroupsOf(userPermission.RecipientId)
                .Where(groupId => _allPermissions.TryGetValue(new PermissionKey(groupId, userPermission.ResourceId), out var verbs)
                                  && (verbs & userPermission.Permission) == userPermission.Permission)
                .ToList();
        }

        /// <summary>
        /// Whether the edited resource and this other end share at least one permission.
        /// </summary>
        public bool GetIsSelected(IResource resource)
        {
            return resource != null && CurrentPermissionMap.ContainsKey(resource.Id);
        }

        /// <summary>
        /// Whether some verb between the edited resource and this other end is inherited.
        /// </summary>
        public bool GetIsInherited(IResource resource)
        {
            return resource != null && GetVerbs(resource).Any(verb => GetIsInherited(CreateBinding(resource, verb)));
        }

        /// <summary>
        /// The possible other ends of the permissions.
        /// </summary>
        protected abstract IEnumerable<IResource> GetResources();

        /// <summary>
        /// The binding of a verb between the edited resource and the other end, recipient first.
        /// </summary>
        protected abstract PermissionBinding CreateBinding(IResource other, UserPermissions verb);

        /// <summary>
        /// The verbs the server model defines from the recipient's type to the resource's type.
        /// </summary>
        protected abstract IEnumerable<UserPermissions> GetVerbs(IResource other);

        /// <summary>
        /// The verbs defined between two resource types, each once, in flag order.
        /// </summary>
        protected static IEnumerable<UserPermissions> GetVerbs(ResourceType from, ResourceType to)
        {
            return ServerModelHelpers.GetVerbs(from, to).Select(x => x.Permission).Distinct().OrderBy(x => x);
        }

        private void FillPermissionGridItems()
        {
            PermissionGridItems.RaiseListChangedEvents = false;
            PermissionGridItems.Clear();
            if (_selectedResource != null)
            {
                foreach (var verb in GetVerbs(_selectedResource))
                {
                    PermissionGridItems.Add(new PermissionGridItem(CreateBinding(_selectedResource, verb),
                        verb.FormatWith(Globals.Formatters.EnumDisplayNameFormatter), GetIsSelected, SetIsSelected, GetIsInherited));
                }
            }

            PermissionGridItems.RaiseListChangedEvents = true;
            PermissionGridItems.ResetBindings();
        }

        /// <summary>
        /// Reads the group relations and every stored permission once per edited resource.
        /// </summary>
        private void EnsureInheritanceData()
        {
            var id = Resource?.Id ?? 0;
            if (_inheritanceLoadedFor == id)
                return;

            var reader = Globals.CurrentSession.DataReader;
            _groupsByMember = reader.GetData<Relation>().Values.ToLookup(x => x.ChildId, x => x.ParentId);
            _allPermissions = new Dictionary<PermissionKey, UserPermissions>();
            foreach (var permission in reader.GetData<Permission>().Values)
            {
                var key = new PermissionKey(permission.RecipientId, permission.ResourceId);
                _allPermissions.TryGetValue(key, out var verbs);
                _allPermissions[key] = verbs | permission.Permissions;
            }

            _inheritanceLoadedFor = id;
        }

        /// <summary>
        /// The groups a recipient belongs to, directly or through other groups; each once.
        /// </summary>
        private IEnumerable<int> GetGroupsOf(int recipientId)
        {
            var seen = new HashSet<int> { recipientId };
            var queue = new Queue<int>();
            queue.Enqueue(recipientId);
            while (queue.Count > 0)
            {
                foreach (var groupId in _groupsByMember[queue.Dequeue()])
                {
                    if (seen.Add(groupId))
                    {
                        queue.Enqueue(groupId);
                        yield return groupId;
                    }
                }
            }
        }
    }
}
