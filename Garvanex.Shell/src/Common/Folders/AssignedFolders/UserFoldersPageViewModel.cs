/*
 * Lists all cached folders as candidates and selects those the edited user or group has a
 * UserFolderRelation to. ReadSelectedIds also rebuilds the inherited folders by walking the
 * resource's Relation parents. WriteChanges turns the base selector's added and removed folder ids
 * into new relations and delete requests. The id-based GetIsSelected and SetIsSelected map folder
 * ids to list positions, so callers can tick folders without knowing the list order.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;

namespace Garvanex.Shell.Views.Common.Folders.AssignedFolders
{
    /// <summary>
    /// Folder access page of a user or user group: the folders shown to it, one
    /// <see cref="UserFolderRelation"/> each. A folder shown to a group the resource belongs to
    /// (directly or through other groups) is inherited.
    /// </summary>
    public class UserFoldersPageViewModel : ResourceSelectorViewModel, IInheritedSelector
    {
        /// <summary>
        /// The resource's direct relations as last read; WriteChanges looks up here, by folder id,
        /// the relations to delete.
        /// </summary>
        private readonly List<UserFolderRelation> _relations = new List<UserFolderRelation>();
        private readonly InheritedFolders _inheritedFolders = new InheritedFolders();

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            // Asks for the folder relations to be included in the response that ReadSelectedIds
            // reads.
            request.RequestObjectType(CSObjectTypes.UserFolderRelation);
        }

        public IEnumerable<int> GetInheritedFrom(int id)
        {
            return _inheritedFolders.GetInheritedFrom(id);
        }

        public bool GetIsInherited(int id)
        {
            return _inheritedFolders.Contains(id);
        }

        public bool GetIsSelected(int id)
        {
            var index = IndexOf(id);
            // A folder id that is not listed reads as not selected rather than failing.
            return index >= 0 && base.GetIsSelected(index);
        }

        public void SetIsSelected(int id, bool value)
        {
            var index = IndexOf(id);
            // Nothing happens when the folder is not listed or is already in the wanted state.
            if (index < 0 || base.GetIsSelected(index) == value)
                return;

            // The row is chosen on the matching side first, so the add or remove command then
            // moves just this one row.
            if (value)
                SelectRight(new[] { index });
            else
                SelectLeft(new[] { index });

            (value ? AddCommand : RemoveCommand).Execute(null);
        }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            return Globals.CurrentSession.DataReader.GetCache<Folder>().Values.Cast<IResource>();
        }

        protected override IEnumerable<int> ReadSelectedIds(ICSObject resource, ObjectResult response)
        {
            var allRelations = Globals.CurrentSession.DataReader.GetData<UserFolderRelation>().Values;
            // Inheritance always comes from the cached relations, even when a response is given.
            ReadInheritedFolders(resource, allRelations);

            _relations.Clear();
            // Without a response, the cached relations are used.
            var relations = response?.GetCsObjects<UserFolderRelation>() ?? allRelations;
            _relations.AddRange(relations.Where(x => x.UserOrGroupId == resource.Id));
            return _relations.Select(x => x.FolderId);
        }

        protected override void WriteChanges(ICSObject resource, UpdateRequest request, IList<int> addedIds, IList<int> removedIds)
        {
            // Deletes only relations read for this resource whose folder was removed.
            foreach (var relation in _relations.Where(x => removedIds.Contains(x.FolderId)))
            {
                request.UpdateRequestObjects.Add(relation.ToDeleteRequestObject());
            }

            foreach (var folderId in addedIds)
            {
                // Each new relation gets its own id from the session's id generator.
                var relation = new UserFolderRelation
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    UserOrGroupId = resource.Id,
                    FolderId = folderId
                };
                request.UpdateRequestObjects.Add(relation.ToUpdateRequestObject());
            }
        }

        /// <summary>
        /// Walks up the group relations from the resource; every folder shown to a group met on
        /// the way is inherited through the group directly above the resource (the root).
        /// </summary>
        private void ReadInheritedFolders(ICSObject resource, IEnumerable<UserFolderRelation> allRelations)
        {
            _inheritedFolders.Clear();
            var foldersByGroup = allRelations.ToLookup(x => x.UserOrGroupId, x => x.FolderId);
            var groupsByMember = Globals.CurrentSession.DataReader.GetData<Relation>().Values.ToLookup(x => x.ChildId);

            // One walk per group the resource is a direct member of, each with its own visited
            // set, so a folder reachable through two such groups is recorded under both.
            foreach (var rootRelation in groupsByMember[resource.Id])
            {
                var visited = new HashSet<int> { resource.Id };
                var queue = new Queue<Relation>();
                queue.Enqueue(rootRelation);
                while (queue.Count > 0)
                {
                    var relation = queue.Dequeue();
                    // The visited set stops cycles and repeated paths; it starts with the resource
                    // itself, so a chain leading back to it ends there.
                    if (!visited.Add(relation.ParentId))
                        continue;

                    foreach (var folderId in foldersByGroup[relation.ParentId])
                    {
                        // E.g. user U in group A, A in group B, and B shown folder F: the walk
                        // from A reaches B and records F as inherited through the A-to-B relation,
                        // with root A.
                        _inheritedFolders.AddObject(folderId, relation, rootRelation.ParentId);
                    }

                    // Parents are queued behind the groups already waiting, so the walk goes
                    // breadth-first.
                    foreach (var parent in groupsByMember[relation.ParentId])
                    {
                        queue.Enqueue(parent);
                    }
                }
            }
        }

        private int IndexOf(int id)
        {
            // Linear search over the listed candidates; -1 means the id is not listed.
            for (var i = 0; i < Resources.Count; i++)
            {
                if (Resources[i].Id == id)
                    return i;
            }

            return -1;
        }
    }
}
