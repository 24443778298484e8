/*
 * Builds image map data on the client from a server map record, its items and its resources.
 * Create makes an empty instance, lets Initialize keep the Map and read canvas size and background
 * placement from the XML in UIData, then asks the factory for one item per server item and appends
 * each non-null one. Id and CSObject read through the kept Map, which Clone carries over.
 */
namespace Garvanex.Maps.ImageMap
{
    using System.Collections.Generic;
    using System.Linq;

    using CentralServer;

    using Garvanex.D2D;
    using Garvanex.D2D.Maps;
    using Garvanex.D2D.Maps.ImageMap;
    using Garvanex.Infrastructure.Serialization;

    /// <summary>
    /// CentralServerのマップデータクラスを使用した<see cref="MapData"/>クラス。
    /// </summary>
    public class ClientImageMapData : Garvanex.D2D.Maps.ImageMap.ImageMapData, ICsObjectWrapper
    {
        public ClientImageMapData()
        {
        }

        public ClientImageMapData(ClientImageMapData other)
            : base(other)
        {
            this.Map = other.Map;
        }

        public int Id { get { return this.Map.Id; } }
        public Map Map { get; private set; }

        /// <summary>
        /// Keeps the Map first so Id and CSObject work regardless of the outcome. Blank UIData
        /// returns true with size and background untouched; failed deserialization returns false
        /// and also changes nothing else.
        /// </summary>
        public bool Initialize(Map map)
        {
            this.Map = map;
            if (string.IsNullOrWhiteSpace(map.UIData))
            {
                return true;
            }

            CsMapUiData uiData;

            if (SerializationHelpers.TryDeserializeXml(map.UIData, out uiData))
            {
                // Size must be assigned before the next two lines, because the background's
                // relative location and size are turned into absolute values against this.Size.
                this.Size = uiData.Size.ToWindowsSize();
                this.Background.Location = uiData.RelativeImageLocation.ToPoint().ToAbsolute(this.Size);
                this.Background.Size = uiData.RelativeImageSize.ToWindowsSize().ToAbsolute(this.Size);
                return true;
            }

            return false;
        }

        public ICSObject CSObject { get { return this.Map; } }

        public override object Clone()
        {
            return new ClientImageMapData(this);
        }

        /// <summary>
        /// マップデータを生成する。（サーバーから取ってきた情報が統合されてる）
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="map"></param>
        /// <param name="mapItems"></param>
        /// <param name="resources"></param>
        /// <returns>マップデータ</returns>
        public static ClientImageMapData Create(
            IMapDataFactory factory, Map map, IList<CentralServer.MapItem> mapItems, IList<Resource> resources)
        {
            var mapData = new ClientImageMapData();
            // The result is ignored, so unreadable UIData still yields map data with default size
            // and background.
            mapData.Initialize(map);

            // アイテムの生成
            var resourceTable = resources.ToDictionary(x => x.Id, x => (IResource)x);

            // The resource lookup above throws on duplicate Ids, so a repeated Id aborts creation
            // before any item is made.
            foreach (var item in mapItems)
            {
                var mapItemType = (MapItemType)item.Type;
                var mapItem = factory.CreateMapItem(mapData, mapItemType);

                var initialize = mapItem as ICsMapItemInitialize;
                if (initialize != null)
                {
                    // A linked resource missing from the list leaves that link empty.
                    initialize.Initialize(mapData, item, resourceTable);
                }

                // A null from the factory skips both initialization and adding, so that server
                // item is dropped.
                if (mapItem != null)
                {
                    mapData.Items.Add(mapItem);
                }
            }

            return mapData;
        }
    }
}
