using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.D2D.Maps;
using Garvanex.Data;
using Garvanex.Maps;
using MapItem = CentralServer.MapItem;
using SceneMapItem = Garvanex.D2D.Maps.MapItem;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// The marking page of a map: builds the scene data from the map's server items, tracks the
    /// editor's changes and writes the items back (new, moved or removed) when the map is saved.
    /// </summary>
    public abstract class MapMarkingDetailViewModelBase : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        private readonly IMapDataFactory _factory;
        private readonly List<MapItem> _loadedItems = new List<MapItem>();
        private bool _isTouched;
        private string _loadedScene;

        protected MapMarkingDetailViewModelBase(IMapDataFactory factory)
        {
            _factory = factory;
            MapData = factory.CreateMapData();
            RegisterGetIsChangedDelegate(() => _isTouched);
        }

        /// <summary>
        /// The scene the editor works on; replaced on every load.
        /// </summary>
        public MapData MapData { get; private set; }

        /// <summary>
        /// Raised after a load replaced MapData or a new picture changed it.
        /// </summary>
        public event EventHandler MapDataChanged;

        /// <summary>
        /// Called by the view when the editor may have changed the scene (moved, added or removed
        /// items); the page is changed while the scene differs from the one loaded.
        /// </summary>
        public void Touch()
        {
            var isTouched = DescribeScene() != _loadedScene;
            if (_isTouched == isTouched)
            {
                return;
            }
            _isTouched = isTouched;
            Update();
        }

        /// <summary>
        /// What saving writes of the scene's items, as text.
        /// </summary>
        private string DescribeScene()
        {
            var lines = new List<string>();
            foreach (var item in MapData.Items)
            {
                UpdateServerItem(item);
                var mapItem = GetServerItem(item);
                lines.Add(mapItem == null ? null : mapItem.Id + " " + mapItem.LinkedResourceId + " " + mapItem.Trackable + " " + mapItem.UIData);
            }
            return string.Join("\n", lines);
        }

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            base.FillObjectRequest(request);
            request.ObjectTypes.Add(CSObjectTypes.MapItem);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            _isTouched = false;
            _loadedItems.Clear();

            var data = _factory.CreateMapData();
            InitializeMapData(data, resource);

            var resources = GetResources();
            var mapItems = response?.GetCsObjects<MapItem>().Where(x => x.ResourceId == resource.Id) ?? Enumerable.Empty<MapItem>();
            foreach (var mapItem in mapItems)
            {
                // The scene edits a copy, so the cached server object stays as it was loaded.
                var copy = mapItem.CloneEx();
                var item = _factory.CreateMapItem(data, (MapItemType)copy.Type);
                if (item == null || !InitializeItem(data, item, copy, resources))
                {
                    continue;
                }
                data.Items.Add(item);
                _loadedItems.Add(copy);
            }

            MapData = data;
            _loadedScene = DescribeScene();
            MapDataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A new scene item of the given kind linked to a resource, bound to a new server item that
        /// the next save creates; null when the kind has no scene item. The editor places it.
        /// </summary>
        public SceneMapItem CreateItem(MapItemType type, int linkedResourceId)
        {
            var mapItem = new MapItem { Id = Globals.CurrentSession.IdGenerator.GetNextId(), Type = (int)type, LinkedResourceId = linkedResourceId };
            var item = _factory.CreateMapItem(MapData, type);
            return item != null && InitializeItem(MapData, item, mapItem, GetResources()) ? item : null;
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var kept = new HashSet<MapItem>();
            foreach (var item in MapData.Items)
            {
                var mapItem = GetServerItem(item);
                if (mapItem == null)
                {
                    continue;
                }
                kept.Add(mapItem);
                if (!UpdateServerItem(item))
                {
                    continue;
                }
                mapItem.ResourceId = resource.Id;
                request.UpdateRequestObjects.Add(new UpdateRequestObject(mapItem.IsNew() ? RequestOperationType.New : RequestOperationType.Modify, mapItem));
            }

            foreach (var removed in _loadedItems.Where(x => !kept.Contains(x)))
            {
                request.UpdateRequestObjects.Add(new UpdateRequestObject(RequestOperationType.Delete, removed));
            }
        }

        private static IDictionary<int, IResource> GetResources()
        {
            return Globals.CurrentSession.DataReader.GetCache<Resource>().Values.ToDictionary(x => x.Id, x => (IResource)x);
        }

        /// <summary>
        /// Reads the map's own settings into the scene shown again, as after a new picture, and shows it.
        /// </summary>
        protected void ReinitializeMapData(ICSObject resource)
        {
            InitializeMapData(MapData, resource);
            MapDataChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the map's own settings (size, home position ...) into the new scene.
        /// </summary>
        protected abstract void InitializeMapData(MapData data, ICSObject resource);

        /// <summary>
        /// Binds a new scene item to its server item; false drops the item from the scene.
        /// </summary>
        protected virtual bool InitializeItem(MapData data, SceneMapItem item, MapItem mapItem, IDictionary<int, IResource> resources)
        {
            switch (item)
            {
                case IGarvanexMapObject mapObject:
                    mapObject.Initialize(data, mapItem);
                    return true;
                case IInitializableMapItem initializable:
                    return initializable.Initialize(data, mapItem, resources);
                default:
                    return false;
            }
        }

        /// <summary>
        /// The server item a scene item stands for, or null.
        /// </summary>
        protected virtual MapItem GetServerItem(SceneMapItem item)
        {
            switch (item)
            {
                case IGarvanexMapObject mapObject:
                    return mapObject.CSObject as MapItem;
                case ICsMapItem csMapItem:
                    return csMapItem.MapItem;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Writes the scene state of an item into its server item; false when the item kind
        /// cannot write it back (it is then kept as loaded).
        /// </summary>
        protected virtual bool UpdateServerItem(SceneMapItem item)
        {
            if (item is IGarvanexMapObject mapObject)
            {
                mapObject.UpdateCSObject(MapData);
                return true;
            }
            return false;
        }
    }
}
