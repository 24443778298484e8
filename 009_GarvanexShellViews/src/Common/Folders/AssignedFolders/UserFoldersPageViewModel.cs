using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;

namespace Garvanex.Shell.Views.Common.Folders.AssignedFolders
{
    /// <summary>
    /// Folder access page of a user or user group: the folders shown to it, one
    /// <see cref="UserFolderRelation"/> each.
    /// </summary>
    public class UserFoldersPageViewModel : ResourceSelectorViewModel
    {
        private readonly List<UserFolderRelation> _relations = new List<UserFolderRelation>();

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            request.RequestObjectType(CSObjectTypes.UserFolderRelation);
        }

        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            return Globals.CurrentSession.DataReader.GetCache<Folder>().Values.Cast<IResource>();
        }

        protected override IEnumerable<int> ReadSelectedIds(ICSObject resource, ObjectResult response)
        {
            _relations.Clear();
            var relations = response?.GetCsObjects<UserFolderRelation>()
                            ?? Globals.CurrentSession.DataReader.GetData<UserFolderRelation>().Values;
            _relations.AddRange(relations.Where(x => x.UserOrGroupId == resource.Id));
            return _relations.Select(x => x.FolderId);
        }

        protected override void WriteChanges(ICSObject resource, UpdateRequest request, IList<int> addedIds, IList<int> removedIds)
        {
            foreach (var relation in _relations.Where(x => removedIds.Contains(x.FolderId)))
            {
                request.UpdateRequestObjects.Add(relation.ToDeleteRequestObject());
            }

            foreach (var folderId in addedIds)
            {
                var relation = new UserFolderRelation
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    UserOrGroupId = resource.Id,
                    FolderId = folderId
                };
                request.UpdateRequestObjects.Add(relation.ToUpdateRequestObject());
            }
        }
    }
}
