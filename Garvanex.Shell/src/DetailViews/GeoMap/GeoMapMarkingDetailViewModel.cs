/*
 * Adapts the map marking page to geo maps. Scene items that implement IGarvanexGeoMapObject are
 * initialized, matched to their server items and written back through that interface, using the
 * GeoMapData. Every other item falls through to the base class. The map's home position and lock
 * come from XML in the resource's UIData.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.D2D.Maps;
using Garvanex.D2D.Maps.GeoMap;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Shell.Views.DetailViews.GeoMap.Data;
using Garvanex.Shell.Views.DetailViews.Map;
using MapItem = CentralServer.MapItem;
using SceneMapItem = Garvanex.D2D.Maps.MapItem;

namespace Garvanex.Shell.Views.DetailViews.GeoMap
{
    /// <summary>
    /// Marking page of a geo map: the home position and lock come from the map's UI data, the geo
    /// items bind to their server items through IGarvanexGeoMapObject.
    /// </summary>
    public class GeoMapMarkingDetailViewModel : MapMarkingDetailViewModelBase
    {
        public GeoMapMarkingDetailViewModel(GarvanexGeoMapDataFactory factory)
            : base(factory)
        {
        }

        protected override void InitializeMapData(MapData data, ICSObject resource)
        {
            // The resource may be a GeoMap or a Map. Any other resource type gives null, and the
            // positions are left as they are.
            var uiData = (resource as CentralServer.GeoMap)?.UIData ?? (resource as CentralServer.Map)?.UIData;
            // UIData that is blank or fails to deserialize leaves the home position and lock
            // unchanged.
            if (!string.IsNullOrWhiteSpace(uiData) && SerializationHelpers.TryDeserializeXml(uiData, out GeoMapUiData settings))
            {
                // This cast assumes the factory built GeoMapData; any other MapData type throws
                // InvalidCastException.
                var geoMapData = (GeoMapData)data;
                geoMapData.HomePosition = settings.HomePosition;
                geoMapData.LockPosition = settings.LockPosition;
            }
        }

        protected override bool InitializeItem(MapData data, SceneMapItem item, MapItem mapItem, IDictionary<int, IResource> resources)
        {
            if (item is IGarvanexGeoMapObject geoObject)
            {
                return geoObject.Initialize((GeoMapData)data, mapItem);
            }
            return base.InitializeItem(data, item, mapItem, resources);
        }

        protected override MapItem GetServerItem(SceneMapItem item)
        {
            if (item is IGarvanexGeoMapObject geoObject)
            {
                // The result is null when the geo object's CsObject is not a MapItem.
                return geoObject.CsObject as MapItem;
            }
            return base.GetServerItem(item);
        }

        protected override bool UpdateServerItem(SceneMapItem item)
        {
            if (item is IGarvanexGeoMapObject geoObject)
            {
                geoObject.UpdateCsObject((GeoMapData)MapData);
                // A geo item always reports success once its CsObject has been updated.
                return true;
            }
            return base.UpdateServerItem(item);
        }
    }
}
