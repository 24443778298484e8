/*
 * Keeps the groups the edited resource belongs to in a BindingList, filled on Load from the stored
 * relations whose child is the resource. The add and remove commands move a group between the
 * available list and the chosen list, and the available list is recomputed from the resource cache
 * on every read. The same state is exposed through the two-list selector interface, which merges
 * chosen and available groups into one indexed list. Save compares the chosen ids with the loaded
 * relations and queues deletions and additions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Data;

namespace Garvanex.Shell.Views.DetailViews.Shared.Groups
{
    /// <summary>
    /// Page of the groups the edited resource belongs to: a group holds the resource through a
    /// relation whose parent is the group and whose child is the resource. Saving adds the
    /// relations of newly chosen groups and deletes those of groups taken away.
    /// </summary>
    public class MembershipViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ISelector, Garvanex.Shell.Views.Common.IResourceSelectorViewModel
    {
        /// <summary>
        /// Decides which cached resources count as groups for this object type.
        /// </summary>
        private readonly Func<IResource, bool> _isGroup;
        /// <summary>
        /// Relations as loaded. They are the baseline both for change detection and for the
        /// differences Save writes.
        /// </summary>
        private readonly List<Relation> _relations = new List<Relation>();
        private ICSObject _resource;
        private IResource _currentAvailable;
        private IResource _currentSelected;

        public MembershipViewModel(CSObjectTypes csObjectType)
        {
            CsObjectType = csObjectType;
            // With no membership function for the type, nothing counts as a group, so no group is
            // offered or accepted by Select.
            _isGroup = ServerModelHelpers.GetMembershipFunction(csObjectType) ?? (x => false);

            SelectedResources = new BindingList<IResource>();
            // Any change to the chosen groups calls UpdateState, including adds from the commands
            // and from Select.
            SelectedResources.ListChanged += (s, e) => UpdateState();

            AddCommand = new HardCommand(ExecuteAddCommand, () => CurrentAvailable != null && !IsReadOnly);
            RemoveCommand = new HardCommand(ExecuteRemoveCommand, () => CurrentSelected != null && !IsReadOnly);

            // The page is changed while the chosen groups differ from the loaded relations.
            RegisterGetIsChangedDelegate(() => !GetSelectedIds().SetEquals(_relations.Select(x => x.ParentId)));
        }

        public CSObjectTypes CsObjectType { get; }

        /// <summary>
        /// The groups the resource is (to be) a member of.
        /// </summary>
        public BindingList<IResource> SelectedResources { get; }

        /// <summary>
        /// The groups the resource may join and is not in yet.
        /// </summary>
        public IList<IResource> AvailableResources
        {
            get
            {
                var selected = GetSelectedIds();
                // Excludes the edited resource itself (id 0 before one is loaded), groups already
                // chosen and anything that is not a group, then orders by title ignoring case. A
                // new list is built on every read.
                return Globals.CurrentSession.DataReader.GetCache<Resource>().Values
                    .Where(x => _isGroup(x) && x.Id != (_resource?.Id ?? 0) && !selected.Contains(x.Id))
                    .OrderBy(x => x.Title, StringComparer.CurrentCultureIgnoreCase)
                    .Cast<IResource>()
                    .ToList();
            }
        }

        public IResource CurrentAvailable
        {
            get => _currentAvailable;
            set => SetProperty(ref _currentAvailable, value);
        }

        public IResource CurrentSelected
        {
            get => _currentSelected;
            set => SetProperty(ref _currentSelected, value);
        }

        /// <summary>
        /// System objects keep their memberships.
        /// </summary>
        public bool IsReadOnly => _resource?.IsSystemObject ?? false;

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        public void Load(ICSObject resource, ObjectResult response)
        {
            SuspendUpdates();
            _resource = resource;
            _relations.Clear();
            // List events stay off while refilling, so each Clear and Add fires neither
            // UpdateState nor a selector rebuild. ResetBindings below raises one reset instead.
            SelectedResources.RaiseListChangedEvents = false;
            SelectedResources.Clear();

            // A new resource has no stored relations, so it starts with no groups.
            if (!resource.IsNew())
            {
                // The relations are read fresh, so groups changed elsewhere since login show.
                _relations.AddRange(Globals.CurrentSession.DataReader.GetData<Relation>().Values
                    .Where(x => x.ChildId == resource.Id));
                foreach (var relation in _relations)
                {
                    var group = Globals.CurrentSession.DataReader.GetCachedItem<Resource>(relation.ParentId);
                    if (group != null)
                    {
                        SelectedResources.Add(group);
                    }
                }
            }

            SelectedResources.RaiseListChangedEvents = true;
            SelectedResources.ResetBindings();
            // Makes the loaded groups the unchanged state before updates resume.
            ResetChanges();
            ResumeUpdates(true);
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var selected = GetSelectedIds();
            // Example: relations were loaded with parents 3 and 5, and the chosen groups are 5 and
            // 8. The relation to 3 is queued for deletion, a new relation to 8 gets a fresh id,
            // and 5 is left alone.
            foreach (var relation in _relations.Where(x => !selected.Contains(x.ParentId)))
            {
                request.UpdateRequestObjects.Add(relation.ToDeleteRequestObject());
            }

            var existing = new HashSet<int>(_relations.Select(x => x.ParentId));
            foreach (var groupId in selected.Where(x => !existing.Contains(x)))
            {
                var relation = new Relation
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    ParentId = groupId,
                    ChildId = resource.Id
                };
                request.UpdateRequestObjects.Add(relation.ToUpdateRequestObject());
            }
        }

        /// <summary>
        /// Puts the resource into the group with the id (an int), for example the group a new
        /// resource is created in.
        /// </summary>
        public void Select(object @object)
        {
            // Ignores anything that is not an int and any group already chosen. An id missing from
            // the cache, or one that is not a group, is ignored too.
            if (!(@object is int id) || GetSelectedIds().Contains(id))
            {
                return;
            }

            var group = Globals.CurrentSession.DataReader.GetCachedItem<Resource>(id);
            if (group != null && _isGroup(group))
            {
                SelectedResources.Add(group);
            }
        }

        private void ExecuteAddCommand()
        {
            var group = CurrentAvailable;
            // Clears the current item before the move, so it does not point at a group that has
            // just left the available list.
            CurrentAvailable = null;
            SelectedResources.Add(group);
        }

        private void ExecuteRemoveCommand()
        {
            var group = CurrentSelected;
            CurrentSelected = null;
            SelectedResources.Remove(group);
        }

        private HashSet<int> GetSelectedIds()
        {
            return new HashSet<int>(SelectedResources.Select(x => x.Id));
        }
            #region IResourceSelectorViewModel (the two-list ResourceSelectorView page)

        /// <summary>
        /// Built on the first read of Resources and kept up to date from then on.
        /// </summary>
        private BindingList<IResource> _selectorResources;

        /// <summary>
        /// The chosen groups followed by the available ones, rebuilt whenever the choice changes.
        /// </summary>
        BindingList<IResource> Garvanex.Shell.Views.Common.IResourceSelectorViewModel.Resources
        {
            get
            {
                if (_selectorResources == null)
                {
                    _selectorResources = new BindingList<IResource>();
                    // Subscribed only once, behind the null check, so later changes to the chosen
                    // groups rebuild the merged list.
                    SelectedResources.ListChanged += (s, e) => FillSelectorResources();
                    FillSelectorResources();
                }

                return _selectorResources;
            }
        }

        /// <summary>
        /// An index is available exactly when its group is not among the chosen ones; the merged
        /// list holds the chosen groups first.
        /// </summary>
        bool Garvanex.Shell.Views.Common.IResourceSelectorViewModel.GetIsAvailable(int index) => !SelectedResources.Contains(_selectorResources[index]);

        bool Garvanex.Shell.Views.Common.IResourceSelectorViewModel.GetIsSelected(int index) => SelectedResources.Contains(_selectorResources[index]);

        void Garvanex.Shell.Views.Common.IResourceSelectorViewModel.SelectLeft(IList<int> indexes)
        {
            // Only the first picked index is used, and an empty pick clears the current chosen
            // group.
            CurrentSelected = indexes.Count > 0 ? _selectorResources[indexes[0]] : null;
            UpdateState();
        }

        void Garvanex.Shell.Views.Common.IResourceSelectorViewModel.SelectRight(IList<int> indexes)
        {
            // The same rule, applied to CurrentAvailable.
            CurrentAvailable = indexes.Count > 0 ? _selectorResources[indexes[0]] : null;
            UpdateState();
        }

        private void FillSelectorResources()
        {
            _selectorResources.RaiseListChangedEvents = false;
            _selectorResources.Clear();
            // Example: chosen [B] and available [A, C] give [B, A, C], where only index 0 reports
            // selected.
            foreach (var resource in SelectedResources.Concat(AvailableResources))
            {
                _selectorResources.Add(resource);
            }

            _selectorResources.RaiseListChangedEvents = true;
            _selectorResources.ResetBindings();
        }

        #endregion
    }
}
