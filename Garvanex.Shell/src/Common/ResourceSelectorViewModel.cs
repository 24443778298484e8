using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Views.DetailViews;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Page model behind <see cref="ResourceSelectorView"/>: Resources holds every resource the
    /// edited object may be linked to; a set of ids says which are chosen. Load reads the stored
    /// choice, Save writes the links added and removed since then.
    /// </summary>
    public abstract class ResourceSelectorViewModel : GarvanexPageViewModel, IResourceSelectorViewModel, ICSObjectPageViewModel
    {
        private readonly HashSet<int> _selectedIds = new HashSet<int>();
        private readonly HashSet<int> _loadedIds = new HashSet<int>();
        private IList<int> _leftIndexes = new List<int>();
        private IList<int> _rightIndexes = new List<int>();

        protected ResourceSelectorViewModel()
        {
            Resources = new BindingList<IResource>();
            AddCommand = new HardCommand(ExecuteAddCommand, () => !IsReadOnly && _rightIndexes.Count > 0);
            RemoveCommand = new HardCommand(ExecuteRemoveCommand, () => !IsReadOnly && _leftIndexes.Count > 0);

            // The page is changed while the chosen ids differ from the loaded ones.
            RegisterGetIsChangedDelegate(() => !_selectedIds.SetEquals(_loadedIds));
        }

        public BindingList<IResource> Resources { get; }

        public ICommand AddCommand { get; }

        public ICommand RemoveCommand { get; }

        /// <summary>
        /// The object whose links the page edits.
        /// </summary>
        protected ICSObject EditedObject { get; private set; }

        /// <summary>
        /// A read-only page lists the links but neither command runs.
        /// </summary>
        protected virtual bool IsReadOnly => EditedObject?.IsSystemObject ?? false;

        public bool GetIsAvailable(int index)
        {
            return !_selectedIds.Contains(Resources[index].Id);
        }

        public bool GetIsSelected(int index)
        {
            return _selectedIds.Contains(Resources[index].Id);
        }

        public void SelectLeft(IList<int> indexes)
        {
            _leftIndexes = indexes ?? new List<int>();
            UpdateState();
        }

        public void SelectRight(IList<int> indexes)
        {
            _rightIndexes = indexes ?? new List<int>();
            UpdateState();
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            EditedObject = resource;
            _loadedIds.Clear();
            if (!resource.IsNew())
            {
                _loadedIds.UnionWith(ReadSelectedIds(resource, response));
            }

            _selectedIds.Clear();
            _selectedIds.UnionWith(_loadedIds);

            Resources.RaiseListChangedEvents = false;
            Resources.Clear();
            foreach (var candidate in GetCandidates(resource)
                         .Where(x => x.Id != resource.Id)
                         .OrderBy(x => x.Title, StringComparer.CurrentCultureIgnoreCase))
            {
                Resources.Add(candidate);
            }

            Resources.RaiseListChangedEvents = true;
            _leftIndexes = new List<int>();
            _rightIndexes = new List<int>();
            Resources.ResetBindings();
            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            WriteChanges(resource, request,
                _selectedIds.Where(x => !_loadedIds.Contains(x)).ToList(),
                _loadedIds.Where(x => !_selectedIds.Contains(x)).ToList());
        }

        /// <summary>
        /// The resources the edited object may be linked to.
        /// </summary>
        protected abstract IEnumerable<IResource> GetCandidates(ICSObject resource);

        /// <summary>
        /// Ids of the resources the stored object is linked to.
        /// </summary>
        protected abstract IEnumerable<int> ReadSelectedIds(ICSObject resource, ObjectResult response);

        /// <summary>
        /// Adds to the request the links to create and to delete.
        /// </summary>
        protected abstract void WriteChanges(ICSObject resource, UpdateRequest request, IList<int> addedIds, IList<int> removedIds);

        private void ExecuteAddCommand()
        {
            foreach (var index in _rightIndexes)
            {
                _selectedIds.Add(Resources[index].Id);
            }

            Resources.ResetBindings();
            UpdateState();
        }

        private void ExecuteRemoveCommand()
        {
            foreach (var index in _leftIndexes)
            {
                _selectedIds.Remove(Resources[index].Id);
            }

            Resources.ResetBindings();
            UpdateState();
        }
    }
}
