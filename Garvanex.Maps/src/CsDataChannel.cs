/*
 * Wraps a server map item as a data channel. Initialize binds the wrapper to the server item and
 * to the resource found by LinkedResourceId, then sets the title and applies any stored UI data.
 * Clone goes through the copy constructor, so the copy keeps those bindings. Only one id is read,
 * so LinkedResource2 returns the same resource as LinkedResource.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CentralServer;
using MapItem = CentralServer.MapItem;
using DataChannel = Garvanex.D2D.Maps.DataChannel;

using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps data channel from CsServer.
    /// </summary>
    public class CsDataChannel : DataChannel, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize {
        /// <summary>
        /// Creates <see cref="CsDataChannel"/>.
        /// </summary>
        public CsDataChannel() { }

        /// <summary>
        /// Creates <see cref="CsDataChannel"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsDataChannel(CsDataChannel other):base((DataChannel)other) {
            // Carries the server bindings over after the base copy constructor, so the clone
            // answers like its source without a new Initialize call.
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
        /// Exposes the wrapped server item as the base server object. It is null until Initialize
        /// or a copy sets it.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// The linked resource's title is used when the lookup finds one. Otherwise the data
        /// channel default format gets one more than the data channels data already returns, so
        /// none gives 1. The result is true for blank UIData or when SetUiData succeeds, and false
        /// only when it fails; bindings and title are set either way.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            this.MapItem=mapItem;
            this.LinkedResource=linkedResource;
            this.Title=(linkedResource!=null)?linkedResource.Title
                                          :string.Format(
                                              Properties.Resources.DataChannel_DefaultTitle_Format,
                                              data.GetAllItems().OfType<DataChannel>().Count()+1);
            if(string.IsNullOrWhiteSpace(mapItem.UIData))
                return true;
            if(this.SetUiData(data,mapItem.UIData))
                return true;
            return false;
        }
        /// <summary>
        /// Returns a new wrapper built by the copy constructor.
        /// </summary>
        public override object Clone() {
            return new CsDataChannel(this);
        }
    }
}
