/*
 * Wraps a central-server map item as an access-control icon on a map. Initialize binds the item,
 * looks up its linked resource by id, and takes the title and default icon from that resource or
 * from fallbacks. It then applies any stored UI data. Clone goes through the copy constructor, so
 * the copy carries the same MapItem and LinkedResource as the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.Data;
using Garvanex.Controls;
using CentralServer;
using Garvanex.Infrastructure.Utililities;
using MapItem = CentralServer.MapItem;

namespace Garvanex.Maps
{
    #region CsAccessControlMapIconItem Class

    public class CsAccessControlMapIconItem : AccessControlMapIconItem, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize
    {
        public CsAccessControlMapIconItem()
        {

        }

        public CsAccessControlMapIconItem(CsAccessControlMapIconItem other) : base(other)
        {
            MapItem = other.MapItem;
            LinkedResource = other.LinkedResource;
        }

        #region ICSObjectWrapper Implementation

        public MapItem MapItem { get; private set; }

        public IResource LinkedResource { get; private set; }

        public IResource LinkedResource2 { get { return LinkedResource; } }

        public ICSObject CSObject { get { return MapItem; } }

        #endregion

        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources)
        {
            MapItem = mapItem;
            var resource = resources.GetValueOrDefault(mapItem.LinkedResourceId);
            LinkedResource = resource;

            // With no resource found, the fallback number counts every item already on the map, so
            // 3 existing items give the format argument 4.
            Title = resource != null ? resource.Title : string.Format(Properties.Resources.Item_DefaultTitle_Format, data.GetAllItems().Count() + 1);

            ImageType type = resource != null ? resource.GetImageType() : ImageType.DeviceIconDefault;
            DefaultIconId = type.GetId();

            // Blank UI data counts as success; otherwise the result is whatever SetUiData reports.
            if (string.IsNullOrWhiteSpace(mapItem.UIData))
                return true;

            if (SetUiData(data, mapItem.UIData))
                return true;

            return false;
        }

        public override object Clone()
        {
            return new CsAccessControlMapIconItem(this);
        }
    }

    #endregion

}
