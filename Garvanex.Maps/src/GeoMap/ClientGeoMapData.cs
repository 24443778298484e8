/*
 * Builds geographic map data on the client from a server map record, its items and its resources.
 * Create makes an empty instance, lets Initialize keep the Map and read home and lock positions
 * from the XML in UIData, then asks the factory for one item per server item and appends each
 * non-null one. Id and CSObject read through the kept Map, and Clone carries it over via the copy
 * constructor.
 */
namespace Garvanex.Maps.GeoMap
{
    using System.Collections.Generic;
    using System.Linq;

    using CentralServer;

    using Garvanex.D2D;
    using Garvanex.D2D.Maps;
    using Garvanex.D2D.Maps.GeoMap;
    using Garvanex.Infrastructure.Serialization;

    /// <summary>
    /// CentralServerのマップデータクラスを使用した<see cref="GeoMapData"/>クラス。
    /// </summary>
    public class ClientGeoMapData : Garvanex.D2D.Maps.GeoMap.GeoMapData, ICsObjectWrapper
    {
        public ClientGeoMapData()
        {
            this.Attribution = new Attribution();
        }

        public ClientGeoMapData(ClientGeoMapData other)
            : base(other)
        {
            this.Map = other.Map;
        }

        /// <summary>
        /// Keeps the Map before looking at UIData, so Id and CSObject work whatever follows. Blank
        /// UIData counts as success; XML that fails to deserialize returns false, and either way
        /// the positions keep their prior values.
        /// </summary>
        public bool Initialize(CentralServer.Map map)
        {
            this.Map = map;
            if (string.IsNullOrWhiteSpace(map.UIData))
            {
                return true;
            }

            GeoMapUiData uiData;
            if (!SerializationHelpers.TryDeserializeXml(map.UIData, out uiData))
            {
                return false;
            }

            this.HomePosition = uiData.HomePosition;
            this.LockPosition = uiData.LockPosition;

            return true;
        }

        public int Id { get { return this.Map.Id; } }

        public Map Map { get; private set; }

        public ICSObject CSObject { get { return this.Map; } }

        public override object Clone()
        {
            return new ClientGeoMapData(this);
        }

        /// <summary>
        /// マップ情報からマップデータを生成する。（サーバーから取ってきた情報が統合されてる）
        /// </summary>
        /// <param name="factory"></param>
        /// <param name="map"></param>
        /// <param name="mapItems"></param>
        /// <param name="resources"></param>
        /// <returns>マップデータ</returns>
        public static ClientGeoMapData Create(
            IMapDataFactory factory, Map map, IList<CentralServer.MapItem> mapItems, IList<Resource> resources)
        {
            var mapData = new ClientGeoMapData();
            // The result is ignored, so unreadable UIData still yields map data with default
            // positions.
            mapData.Initialize(map);
            
            // アイテムの生成
            var resourceTable = resources.ToDictionary(x => x.Id, x => (IResource)x);

            // The lookup above throws on duplicate resource Ids, so a repeated Id aborts the whole
            // creation.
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

                // A null from the factory drops that item, since the cast above then also gives
                // null and nothing is initialized or added.
                if (mapItem != null)
                {
                    mapData.Items.Add(mapItem);
                }
            }

            return mapData;
        }
    }
}
