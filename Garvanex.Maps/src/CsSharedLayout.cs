/*
 * Wraps a server map item as a shared layout. Initialize ties it to the server item and to the
 * resource found by LinkedResourceId, sets a title and applies any stored UI data. Clone copies
 * through the copy constructor, which keeps those ties. Only one id is read, so LinkedResource2
 * mirrors LinkedResource.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CentralServer;
using MapItem = CentralServer.MapItem;
using SharedLayout = Garvanex.D2D.Maps.SharedLayout;

using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps shared layout from CsServer.
    /// </summary>
    public class CsSharedLayout : SharedLayout, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize {
        /// <summary>
        /// Creates <see cref="CsSharedLayout"/>.
        /// </summary>
        public CsSharedLayout() { }

        /// <summary>
        /// Creates <see cref="CsSharedLayout"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsSharedLayout(CsSharedLayout other):base((SharedLayout)other) {
            // Carries the server item and linked resource over after the base copy constructor, so
            // the clone needs no new Initialize call.
            this.MapItem=other.MapItem;
            this.LinkedResource=other.LinkedResource;
        }

        /// <summary>
        /// Gets map item.
        /// </summary>
        public MapItem MapItem { get; private set; }

        /// <summary>
        /// Gets linked item.
        /// </summary>
        public IResource LinkedResource { get; private set; }

        /// <summary>
        /// Gets second linked item.
        /// </summary>
        public IResource LinkedResource2 { get { return this.LinkedResource; } }

        /// <summary>
        /// Returns the wrapped server item, which is null before Initialize or a copy sets it.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// When no resource is found, the title is the shared layout default format with one more
        /// than the shared layouts data already returns, so one existing layout gives 2. The result
        /// is true for blank UIData or an accepted SetUiData call, and false only when SetUiData
        /// rejects it; bindings and title are set either way.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            this.MapItem=mapItem;
            this.LinkedResource=linkedResource;
            this.Title=(linkedResource!=null)?linkedResource.Title
                                          :string.Format(
                                              Properties.Resources.SharedLayout_DefaultTitle_Format,
                                              data.GetAllItems().OfType<SharedLayout>().Count()+1);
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
            return new CsSharedLayout(this);
        }
    }
}
