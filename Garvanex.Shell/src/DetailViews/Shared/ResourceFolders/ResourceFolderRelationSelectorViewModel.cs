/*
 * Base for selector pages over resource-to-folder links. It turns ResourceFolderRelation records
 * into the selector's list of chosen ids, and added and removed ids back into create and delete
 * requests. EditMode decides which side of each link is the edited object's own id and which is
 * the chosen id. ReadSelectedIds must run before WriteChanges, because it fills _relations, which
 * WriteChanges searches to find the links to delete. In Folder mode the candidates are all
 * non-folder resources; in Resource mode they are all folders.
 */
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders
{
    /// <summary>
    /// Selector page over the resource-to-folder links: in <see cref="ResourceFolderRelationEditMode.Resource"/>
    /// mode the edited resource chooses the folders it is linked into, in
    /// <see cref="ResourceFolderRelationEditMode.Folder"/> mode the edited folder chooses its linked resources.
    /// </summary>
    public abstract class ResourceFolderRelationSelectorViewModel : ResourceSelectorViewModel
    {
        /// <summary>
        /// The edited object's links as last read. The list is emptied on every read and searched
        /// when removals are written.
        /// </summary>
        private readonly List<ResourceFolderRelation> _relations = new List<ResourceFolderRelation>();

        protected ResourceFolderRelationSelectorViewModel(ResourceFolderRelationEditMode editMode)
        {
            EditMode = editMode;
        }

        public ResourceFolderRelationEditMode EditMode { get; }

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            // Asks for the relation objects so the response later given to ReadSelectedIds carries
            // them.
            request.RequestObjectType(CSObjectTypes.ResourceFolderRelation);
        }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            var cache = Globals.CurrentSession.DataReader;
            return EditMode == ResourceFolderRelationEditMode.Folder
                ? cache.GetCache<Resource>().Values.Where(x => x.Type != ResourceType.Folder).Cast<IResource>()
                : cache.GetCache<CentralServer.Folder>().Values.Cast<IResource>();
        }

        protected override IEnumerable<int> ReadSelectedIds(ICSObject resource, ObjectResult response)
        {
            _relations.Clear();
            // Without a response, the relations come from the data already held by the session's
            // data reader.
            var relations = response?.GetCsObjects<ResourceFolderRelation>()
                            ?? Globals.CurrentSession.DataReader.GetData<ResourceFolderRelation>().Values;
            // Only links whose own side is the edited object are kept.
            _relations.AddRange(relations.Where(x => GetOwnId(x) == resource.Id));
            // The chosen ids are the far side of each kept link. Duplicate links to the same
            // target yield the id more than once.
            return _relations.Select(GetOtherId);
        }

        protected override void WriteChanges(ICSObject resource, UpdateRequest request, IList<int> addedIds, IList<int> removedIds)
        {
            // A removed id deletes every kept link that points to it, not just the first.
            foreach (var relation in _relations.Where(x => removedIds.Contains(GetOtherId(x))))
            {
                request.UpdateRequestObjects.Add(relation.ToDeleteRequestObject());
            }

            foreach (var id in addedIds)
            {
                // Example: in Folder mode, editing folder 7 and adding resource 12 creates
                // ResourceId 12, FolderId 7. In Resource mode, editing resource 12 and adding
                // folder 7 creates the same pair.
                var isFolder = EditMode == ResourceFolderRelationEditMode.Folder;
                var relation = new ResourceFolderRelation
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    ResourceId = isFolder ? id : resource.Id,
                    FolderId = isFolder ? resource.Id : id
                };
                request.UpdateRequestObjects.Add(relation.ToUpdateRequestObject());
            }
        }

        private int GetOwnId(ResourceFolderRelation relation)
        {
            return EditMode == ResourceFolderRelationEditMode.Folder ? relation.FolderId : relation.ResourceId;
        }

        private int GetOtherId(ResourceFolderRelation relation)
        {
            return EditMode == ResourceFolderRelationEditMode.Folder ? relation.ResourceId : relation.FolderId;
        }
    }
}
