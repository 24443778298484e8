using System.Collections.Generic;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// Objects (permissions, folders...) a resource inherits through the groups it belongs to.
    /// Each object keeps the group relations that bring it, together with the directly chosen
    /// group (root) whose chain each relation belongs to, so taking one group away keeps what
    /// another group still brings.
    /// </summary>
    public class RelatedObjects<T>
    {
        private readonly Dictionary<T, HashSet<(int ParentId, int ChildId, int RootId)>> _sources =
            new Dictionary<T, HashSet<(int ParentId, int ChildId, int RootId)>>();

        /// <summary>
        /// Records that the group at the parent end of the relation brings the object, within the
        /// chain of the chosen group rootId. Returns false when that was recorded already.
        /// </summary>
        public bool AddObject(T item, Relation relation, int rootId)
        {
            if (!_sources.TryGetValue(item, out var set))
            {
                set = new HashSet<(int ParentId, int ChildId, int RootId)>();
                _sources.Add(item, set);
            }

            return set.Add((relation.ParentId, relation.ChildId, rootId));
        }

        /// <summary>
        /// Takes back what <see cref="AddObject"/> recorded; the object is no longer inherited once
        /// nothing brings it.
        /// </summary>
        public bool RemoveObject(T item, Relation relation, int rootId)
        {
            if (!_sources.TryGetValue(item, out var set))
                return false;

            var result = set.Remove((relation.ParentId, relation.ChildId, rootId));
            if (set.Count == 0)
                _sources.Remove(item);

            return result;
        }

        /// <summary>
        /// Whether some group brings the object.
        /// </summary>
        public bool Contains(T item)
        {
            return _sources.ContainsKey(item);
        }

        /// <summary>
        /// The ids of the groups that bring the object, each once.
        /// </summary>
        public IEnumerable<int> GetInheritedFrom(T item)
        {
            return _sources.TryGetValue(item, out var set)
                ? set.Select(x => x.ParentId).Distinct().ToList()
                : Enumerable.Empty<int>();
        }

        public void Clear()
        {
            _sources.Clear();
        }
    }
}
