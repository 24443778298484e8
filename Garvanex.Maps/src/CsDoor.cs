/*
 * Wraps a server map item as a door. Initialize ties it to the server item and to one linked
 * resource found by LinkedResourceId, picks a title and applies any stored UI data. Clone copies
 * through the copy constructor, which keeps those ties. LinkedResource2 mirrors LinkedResource
 * because only one id is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CentralServer;
using MapItem = CentralServer.MapItem;
using Door = Garvanex.D2D.Maps.Door;

using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps door from CsServer.
    /// </summary>
    public class CsDoor : Door, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize {
        /// <summary>
        /// Creates <see cref="CsDoor"/>.
        /// </summary>
        public CsDoor() { }

        /// <summary>
        /// Creates <see cref="CsDoor"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsDoor(CsDoor other):base((Door)other) {
            // Copies the server item and linked resource after the base copy constructor, so no
            // new Initialize call is needed on the clone.
            this.MapItem=other.MapItem;
            this.LinkedResource=other.LinkedResource;
        }

        /// <summary>
        /// Gets map item.
        /// </summary>
        public MapItem MapItem { get; private set; }

        /// <summary>
        /// Gets linked door.
        /// </summary>
        public IResource LinkedResource { get; private set; }

        /// <summary>
        /// Gets second linked item.
        /// </summary>
        public IResource LinkedResource2 { get { return this.LinkedResource; } }

        /// <summary>
        /// Returns the wrapped server item; it stays null before Initialize or a copy.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// Without a found resource the title becomes the door default format with one more than
        /// the doors data already returns, so one existing door gives 2. The result is false only
        /// when non-blank UIData is rejected by SetUiData; bindings and title are already set by
        /// then.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            this.MapItem=mapItem;
            this.LinkedResource=linkedResource;
            this.Title=(linkedResource!=null)?linkedResource.Title
                                          :string.Format(Properties.Resources.Door_DefaultTitle_Format,
                                              data.GetAllItems().OfType<Door>().Count()+1);
            if(string.IsNullOrWhiteSpace(mapItem.UIData))
                return true;
            if(this.SetUiData(data,mapItem.UIData))
                return true;
            return false;
        }

        /// <summary>
        /// Returns a copy made by the copy constructor.
        /// </summary>
        public override object Clone() {
            return new CsDoor(this);
        }
    }
}
