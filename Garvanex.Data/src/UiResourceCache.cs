/*
 * Keeps a live graph of resources linked by parent-child relations and publishes it as immutable
 * snapshots. The add, update and remove methods change the mutable nodes at once, but they only
 * record what changed in pending sets. UpdateUiResources applies those sets to the immutable
 * dictionary and to a sorted set, ranks the resources and starts new pending sets. A relation may
 * name ids whose resource has not arrived, so a node can hold a null Resource until
 * AddOrUpdate(Resource) fills it.
 */
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using CentralServer;
using static System.FormattableString;
using System;

namespace Garvanex.Data
{
    public class UiResourceCache
    {
        
        /// <summary>
        /// Returns the mutable node map itself, so edits made through it bypass the pending change
        /// sets.
        /// </summary>
        public IDictionary<int, UiResource> UiResources => _uiResources;

        public IDictionary<Type, int> Versions { get; set; } = new Dictionary<Type, int>() { { typeof(Resource), -1 }, { typeof(Relation), -1 } };
        
        private Dictionary<int, UiResource> _uiResources = new Dictionary<int, UiResource>();

        private Dictionary<int, UiRelation> _relations = new Dictionary<int, UiRelation>();
        private class UiResourceComparer : IComparer<UiResourceSlim>
        {
            public static readonly UiResourceComparer Default = new UiResourceComparer();
            public int Compare(UiResourceSlim x, UiResourceSlim y)
            {
                return ResourceComparer.Default.Compare(x?.Resource, y?.Resource);
            }
        }
        
        private void AddRelation(Relation relation)
        {
            // A missing endpoint gets a placeholder node with a null Resource, so a relation can
            // arrive before its resources.
            if (!_uiResources.TryGetValue(relation.ParentId, out var parent))
            {
                parent = new UiResource(relation.ParentId);
                _uiResources.Add(parent.Id, parent);
            }

            if (!_uiResources.TryGetValue(relation.ChildId, out var child))
            {
                child = new UiResource(relation.ChildId);
                _uiResources.Add(child.Id, child);
            }

            var uiRelation = new UiRelation(relation, parent, child);
            // Dictionary.Add throws on an id already present, which is why AddOrUpdate(Relation)
            // removes an existing entry first.
            _relations.Add(relation.Id, uiRelation);
            parent.Children.Add(uiRelation);
            child.Parents.Add(uiRelation);
            // Both endpoints are flagged so the next flush rebuilds their Parents and Children id
            // arrays.
            _updatedResources.Add(uiRelation.Parent);
            _updatedResources.Add(uiRelation.Child);
        }
        
        public void AddOrUpdate(Resource resource)
        {
            if (!_uiResources.TryGetValue(resource.Id, out var uiResource))
            {
                uiResource = new UiResource(resource.Id);
                _uiResources.Add(uiResource.Id, uiResource);
            }

            // A null Resource marks a new or placeholder node, so the resource only has to be
            // added to the sorted set.
            if (uiResource.Resource == null)
            {
                _addedSortedResources.Add(resource);
            }
            else
            {
                // The sorted set changes only when the sort position may change. Example: id 7 is
                // added as A and then updated to B before a flush. A goes into the removed set,
                // the pending A leaves the added set and B is added, so the flush inserts only B.
                if (ResourceComparer.Default.Compare(uiResource.Resource, resource) != 0)

                {
                    _removedSortedResources.Add(uiResource.Resource);
                    _addedSortedResources.RemoveWhere(x => x.Id == resource.Id);
                    _addedSortedResources.Add(resource);
                }

                
            }
            uiResource.Resource = resource;
            _updatedResources.Add(uiResource);
        }

        public void AddOrUpdate(Relation relation)
        {
            if (_relations.TryGetValue(relation.Id, out var uiRelation))
            {
                // With the same endpoints only the Relation object is swapped, and since the
                // snapshot stores endpoint ids alone, no node is flagged.
                if (relation.ChildId == uiRelation.Relation.ChildId && relation.ParentId == uiRelation.Relation.ParentId)
                {    
                    uiRelation.Relation = relation;
                    return;
                }

                // Changed endpoints are handled as a removal plus an add, so the old and new
                // endpoints are both flagged.
                Remove(uiRelation);
            }
            AddRelation(relation);
        }
        public void RemoveResource(int id)
        {
            if (_uiResources.TryGetValue(id, out var uiResource))
            {
                Remove(uiResource);
            }
        }

        private void Remove(UiResource uiResource)
        {
            // Copied to arrays because Remove(UiRelation) edits these lists while they are being
            // walked.
            var uiParents = uiResource.Parents.ToArray();
            foreach (var p in uiParents)
            {
                Remove(p);
            }

            var uiChildren = uiResource.Children.ToArray();
            foreach (var c in uiChildren)
            {
                Remove(c);
            }
            _uiResources.Remove(uiResource.Id);
            // Removing the relations flagged this node; unflagging it keeps the flush from writing
            // it back, while its neighbours stay flagged.
            _updatedResources.Remove(uiResource);
            _removedResources.Add(uiResource);
            // Placeholder nodes never entered the sorted set.
            if (uiResource.Resource != null)
            {
                _removedSortedResources.Add(uiResource.Resource);
                _addedSortedResources.RemoveWhere(x => x.Id == uiResource.Id);
            }
        }
        
        private void Remove(UiRelation uiRelation)
        {
            uiRelation.Parent.Children.Remove(uiRelation);
            uiRelation.Child.Parents.Remove(uiRelation);
            _updatedResources.Add(uiRelation.Parent);
            _updatedResources.Add(uiRelation.Child);
            _relations.Remove(uiRelation.Id);
        }

        public void RemoveRelation(int id)
        {
            if(_relations.TryGetValue(id, out var uiRelation))
            {
                Remove(uiRelation);
            }
            
        }

        public Task<IReadOnlyDictionary<int, int>> DefaultResourceSortOrderTask { get; private set; }

        public IReadOnlyDictionary<int, int> DefaultResourceSortOrder { get; private set; } = new Dictionary<int, int>();

        /// <summary>
        /// Applies the pending changes and returns the new snapshot; earlier snapshots are
        /// immutable and keep their contents.
        /// </summary>
        public ImmutableDictionary<int, UiResourceSlim> UpdateUiResources()
        { 
            // Removals run before SetItems, so an id that is removed and then re-added before the
            // flush ends up present.
            _uiResources1 = _uiResources1.RemoveRange(_removedResources.Select(x => x.Id));
            _uiResources1 = _uiResources1.SetItems(_updatedResources.Select(x =>
                new KeyValuePair<int, UiResourceSlim>(x.Id, new UiResourceSlim(x.Id)
                {
                    Resource = x.Resource,
                    Children = x.Children.Count == 0 ? Array.Empty<int>() : x.Children.Select(r => r.Child.Id).ToArray(),
                    Parents = x.Parents.Count == 0 ? Array.Empty<int>() : x.Parents.Select(r => r.Parent.Id).ToArray()
                })));
            // With nothing sorted yet, the set is built from the pending additions. Otherwise
            // removals go first, so an old entry, found through the comparer, leaves before its
            // replacement is inserted.
            if (_sortedResources.Count == 0)
            {
                _sortedResources = new SortedSet<Resource>(_addedSortedResources, ResourceComparer.Default);

            }
            else
            {
                foreach (var removed in _removedSortedResources)
                {
                    _sortedResources.Remove(removed);
                }

                foreach (var added in _addedSortedResources)
                {
                    _sortedResources.Add(added);
                }
            }
            var i = 0;
            // Ranks start at 1 in comparer order: sorted ids 9, 4 and 6 get ranks 1, 2 and 3.
            var defaultResourceSortOrder = _sortedResources.ToDictionary(x => x.Id, x => ++i);
            // New sets start the next batch of changes.
            _removedSortedResources = new HashSet<Resource>();
            _addedSortedResources = new HashSet<Resource>();
            _updatedResources = new HashSet<UiResource>();
            _removedResources = new HashSet<UiResource>();
            DefaultResourceSortOrder = defaultResourceSortOrder;
            return _uiResources1;
        }

        public IReadOnlyDictionary<int, UiResourceSlim> UiResources1 => _uiResources1;

        /// <summary>
        /// The last published snapshot, replaced as a whole by each flush.
        /// </summary>
        private ImmutableDictionary<int, UiResourceSlim> _uiResources1 = ImmutableDictionary<int, UiResourceSlim>.Empty;
        /// <summary>
        /// Nodes whose snapshot entries must be rebuilt or deleted at the next flush.
        /// </summary>
        private HashSet<UiResource> _updatedResources = new HashSet<UiResource>();
        private HashSet<UiResource> _removedResources = new HashSet<UiResource>();

        /// <summary>
        /// Holds the resources flushed so far, ordered by ResourceComparer.
        /// </summary>
        private SortedSet<Resource> _sortedResources =
            new SortedSet<Resource>(ResourceComparer.Default);
        
        /// <summary>
        /// Pending sorted-set changes since the last flush.
        /// </summary>
        private HashSet<Resource> _removedSortedResources = new HashSet<Resource>();
        
        private HashSet<Resource> _addedSortedResources = new HashSet<Resource>();
    }
}
