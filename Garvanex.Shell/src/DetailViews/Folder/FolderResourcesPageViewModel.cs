using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Folder
{
    /// <summary>
    /// Resources page of a folder: the resources filed in it (their FolderId). Adding a resource
    /// moves it into the folder; removing one moves it back to the root (folder 0).
    /// </summary>
    public class FolderResourcesPageViewModel : ResourceSelectorViewModel
    {
        protected override IEnumerable<IResource> GetCandidates(ICSObject resource)
        {
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values
                .Where(x => x.Type != ResourceType.Folder && !x.IsSystemObject)
                .Cast<IResource>();
        }

        protected override IEnumerable<int> ReadSelectedIds(ICSObject resource, ObjectResult response)
        {
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values
                .Where(x => x.FolderId == resource.Id)
                .Select(x => x.Id);
        }

        protected override void WriteChanges(ICSObject resource, UpdateRequest request, IList<int> addedIds, IList<int> removedIds)
        {
            foreach (var id in addedIds)
            {
                MoveToFolder(id, resource.Id, request);
            }

            foreach (var id in removedIds)
            {
                MoveToFolder(id, 0, request);
            }
        }

        /// <summary>
        /// Sends the typed object of the resource (from the cache map of its class) with the new
        /// folder; a resource whose typed object is not cached is left as it is.
        /// </summary>
        private static void MoveToFolder(int id, int folderId, UpdateRequest request)
        {
            foreach (var map in Globals.CurrentSession.DataReader.Cache.Values)
            {
                if (map.ItemType != typeof(Resource) && map.TryGetObject(id, out var item) && item is Resource typed)
                {
                    var copy = (Resource)typed.Clone();
                    copy.FolderId = folderId;
                    request.UpdateRequestObjects.Add(copy.ToUpdateRequestObject());
                    return;
                }
            }
        }
    }
}
