/*
 * Wraps a central-server map item as a control panel on a map, following the same Initialize steps
 * as the access-control icon except that no icon is chosen. Initialize stores the map item and its
 * looked-up resource, sets the title, then applies stored UI data if there is any. Clone copies
 * both wrapped references through the copy constructor.
 */
using Garvanex.D2D.Maps;
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;

using Garvanex.Infrastructure.Utililities;
using MapItem = CentralServer.MapItem;
using ControlPanel = Garvanex.D2D.Maps.ControlPanel;


namespace Garvanex.Maps
{
    public class CsControlPanel : ControlPanel, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize
    {
        #region Constructor

        public CsControlPanel()
        {

        }

        public CsControlPanel(CsControlPanel other) : base(other)
        {
            MapItem = other.MapItem;
            LinkedResource = other.LinkedResource;
        }

        #endregion

        #region ICSObjectWrapper Implementation

        public MapItem MapItem { get; private set; }

        public IResource LinkedResource { get; private set; }

        public IResource LinkedResource2 { get { return LinkedResource; } }

        public ICSObject CSObject { get { return MapItem; } }

        #endregion

        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources)
        {
            var resource = resources.GetValueOrDefault(mapItem.LinkedResourceId);
            MapItem = mapItem;
            LinkedResource = resource;

            // The fallback number counts only control panels already on the map, so 2 panels among
            // 10 items give the argument 3.
            Title = resource != null ? resource.Title : string.Format(Properties.Resources.ControlPanel_DefaultTitle_Format, data.GetAllItems().OfType<ControlPanel>().Count() + 1);

            if (string.IsNullOrWhiteSpace(mapItem.UIData))
                return true;

            if (SetUiData(data, mapItem.UIData))
                return true;

            return false;
        }

        public override object Clone()
        {
            return new CsControlPanel(this);
        }

    }

}
