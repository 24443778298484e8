using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Data;
using Garvanex.Data.Local;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews
{
    /// <summary>
    ///     A table of server resources: loads them from the session's data, sorts them by type and title, filters
    ///     them by folder (when the table supports folders) and offers the group actions (assign to a group,
    ///     remove from a group, show only the items outside any group).
    /// </summary>
    public abstract class ResourceTableViewModel<T> : BaseCsObjectTableViewModel<T>, IFolderFilter
        where T : ResourceTableItem
    {
        private readonly bool _isFolderFilterSupported;
        private HashSet<int> _folderIds;
        private ILookup<int, Relation> _relationsByChildId = Enumerable.Empty<Relation>().ToLookup(x => x.ChildId);
        private ILookup<int, ResourceFolderRelation> _folderRelationsByResourceId = Enumerable.Empty<ResourceFolderRelation>().ToLookup(x => x.ResourceId);

        protected ResourceTableViewModel(bool isFolderFilterSupported = false, bool supportsNotification = false)
        {
            _isFolderFilterSupported = isFolderFilterSupported;
            SupportsNotification = supportsNotification;
        }

        /// <summary>
        ///     Null shows the items of every folder.
        /// </summary>
        void IFolderFilter.SetFolders(int[] folderIds, bool shouldRefresh)
        {
            _folderIds = folderIds == null ? null : new HashSet<int>(folderIds);
            if (shouldRefresh)
            {
                RefreshFilters();
            }
        }

        /// <summary>
        ///     A table that supports folders offers itself as the main window's folder filter.
        /// </summary>
        public override void ConfigureServices(ViewType viewType, System.IServiceProvider appServiceProvider)
        {
            base.ConfigureServices(viewType, appServiceProvider);
            if (_isFolderFilterSupported)
            {
                ServiceProvider.RegisterService(typeof(IFolderFilter), this);
            }
        }

        /// <summary>
        ///     The rows of the table, built from the server data the table reads.
        /// </summary>
        protected abstract Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken);

        protected override async Task<GetDataResponse> GetDataAsync(GetDataOptions options, CancellationToken cancellationToken)
        {
            // Resources with their relations: the session's resource graph then knows each row's groups,
            // and its folder-link lookup the folders each row is linked into.
            var relations = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.Resource, CSObjectTypes.Relation, CSObjectTypes.ResourceFolderRelation }, cancellationToken);
            _relationsByChildId = (relations?.GetCsObjects<Relation>() ?? Enumerable.Empty<Relation>()).ToLookup(x => x.ChildId);
            _folderRelationsByResourceId = Globals.CurrentSession.DataReader.GetLookupData(DatabaseType.Main).GetResourceFolderRelationsByResourceIdLookup();

            var response = await GetResourceData(options, cancellationToken);
            if (response?.Data != null && !response.IsSorted)
            {
                var data = response.Data;
                Sort(ref data);
                response.Data = data;
                response.IsSorted = true;
            }

            return response;
        }

        /// <summary>
        ///     The session's data of the given object types; null when the server could not be read.
        /// </summary>
        protected async Task<CsObjectDataSet> GetServerDataAsync(List<CSObjectTypes> objectTypes, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var data = await Globals.CurrentSession.DataReader.GetDataAsync(objectTypes);
            cancellationToken.ThrowIfCancellationRequested();
            return data;
        }

        /// <summary>
        ///     The order of every resource table: item type first, then title.
        /// </summary>
        protected static void Sort(ref List<T> items)
        {
            items = items.OrderBy(x => x.ItemType).ThenBy(x => x.Title, UiGlobals.Comparers.DefaultStringComparer).ToList();
        }

        protected override bool GetItemVisible(T item)
        {
            if (!_isFolderFilterSupported || _folderIds == null)
            {
                return true;
            }

            // A folder lists the resources that lie in it and those linked into it.
            return item.FolderId.HasValue && _folderIds.Contains(item.FolderId.Value) || _folderRelationsByResourceId[item.Id].Any(x => _folderIds.Contains(x.FolderId));
        }

        /// <summary>
        ///     A filter showing only the rows that are not a member of a group of the given type.
        /// </summary>
        protected void AddRootObjectsFilter(ResourceType groupType)
        {
            Filters.Add(new TableFilter<T>
            {
                GetIsVisible = x => !GetGroups(x, groupType).Any(),
                ComposeText = count => string.Format(Resources.ResourceTableViewModel_Filters_RootObjects_Format, count)
            });
        }

        /// <summary>
        ///     Adds the selected rows (those that are not groups) to a group of the given type the user picks.
        /// </summary>
        protected void AddAssignGroupAction(ResourceType memberType)
        {
            Actions.Add(new UserAction(() => ExecuteAssignGroupCommand(memberType), () => GetSelectedItems().Any(x => x.ItemType == memberType))
            {
                Text = Resources.ResourceTableViewModel_Actions_AssignGroup_Text,
                ActionType = UserActionType.Other
            });
        }

        /// <summary>
        ///     Removes the selected rows from every group they are a member of.
        /// </summary>
        protected void AddRemoveFromGroupAction()
        {
            Actions.Add(new UserAction(ExecuteRemoveFromGroupCommand, () => GetSelectedItems().Any(x => GetGroupRelations(x).Any()))
            {
                Text = Resources.ResourceTableViewModel_Actions_RemoveFromGroup_Text,
                ActionType = UserActionType.Other
            });
        }

        private IEnumerable<Relation> GetGroupRelations(T item) =>
            _relationsByChildId[item.Id].Where(x => GetResource(x.ParentId) is IResource parent && parent.Type.GetCsObjectInfo().IsGroup);

        private IEnumerable<IResource> GetGroups(T item, ResourceType groupType) =>
            _relationsByChildId[item.Id]
                .Select(x => GetResource(x.ParentId))
                .Where(x => x != null && x.Type == groupType);

        /// <summary>
        ///     A resource of any type from the session's resource cache; null when unknown.
        /// </summary>
        private static IResource GetResource(int id) =>
            Globals.CurrentSession.DataReader.GetUiResources().TryGetValue(id, out var resource) ? resource.Resource : null;

        private async void ExecuteAssignGroupCommand(ResourceType memberType)
        {
            var members = GetSelectedItems().Where(x => x.ItemType == memberType).Select(x => x.Resource).ToList();
            if (Common.Utils.AssignGroup(memberType.ToCSObjectTypes(), members))
            {
                await RefreshAsync();
            }
        }

        private async void ExecuteRemoveFromGroupCommand()
        {
            var request = new UpdateRequest();
            foreach (var relation in GetSelectedItems().SelectMany(GetGroupRelations))
            {
                request.UpdateRequestObjects.Add(relation.ToDeleteRequestObject());
            }

            await Common.Utils.UpdateObjectsAsync(request);
            await RefreshAsync();
        }

        /// <summary>
        ///     The rows built from one server answer, to be reused while the server sends the same objects again.
        /// </summary>
        protected class ItemsSnapshot
        {
            private readonly Dictionary<(System.Type, int), ICSObject> _objects;

            public ItemsSnapshot(CsObjectDataSet data, List<T> items)
            {
                _objects = GetObjects(data);
                Items = items;
            }

            public List<T> Items { get; }

            /// <summary>
            ///     Whether the data holds the same objects, each serialized alike, as the data of this snapshot.
            /// </summary>
            public bool Match(CsObjectDataSet data)
            {
                var objects = GetObjects(data);
                return objects.Count == _objects.Count && objects.All(x =>
                    _objects.TryGetValue(x.Key, out var old) && old.SerializeToByteArray().SequenceEqual(x.Value.SerializeToByteArray()));
            }

            private static Dictionary<(System.Type, int), ICSObject> GetObjects(CsObjectDataSet data) =>
                data.EntitySet.Types.SelectMany(type => data.EntitySet[type].Objects).ToDictionary(x => (x.GetType(), x.Id));
        }
    }
}
