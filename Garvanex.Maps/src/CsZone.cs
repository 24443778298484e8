/*
 * Wraps a server map item as a zone that keeps two linked resources. Initialize stores the
 * resource of LinkedResourceId as LinkedResource and the resource of LinkedResourceId2 as
 * LinkedResource2. It takes the title from the first and applies any stored UI data. Clone goes
 * through the copy constructor, which carries the server item and both resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using MapItem = CentralServer.MapItem;
using Zone = Garvanex.D2D.Maps.Zone;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps map item from CsServer.
    /// </summary>
    public class CsZone : Zone, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize {
        /// <summary>
        /// Creates <see cref="CsZone"/>.
        /// </summary>
        public CsZone() { }

        /// <summary>
        /// Creates <see cref="CsZone"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsZone(CsZone other):base((Zone)other) {
            // Copies the server item and both linked resources after the base copy constructor, so
            // a clone needs no new Initialize call.
            this.MapItem=other.MapItem;
            this.LinkedResource=other.LinkedResource;
            this.LinkedResource2=other.LinkedResource2;
        }

        /// <summary>
        /// Gets map item.
        /// </summary>
        public MapItem MapItem { get; private set; }

        /// <summary>
        /// Gets zone linked resource.
        /// </summary>
        public IResource LinkedResource { get; private set; }

        /// <summary>
        /// Gets zone second linked resource.
        /// </summary>
        public IResource LinkedResource2 { get; private set; }

        /// <summary>
        /// Returns the wrapped server item as the base server object; it stays null before
        /// Initialize or a copy.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// Each id is looked up on its own, so either resource may be null while the other is set.
        /// With no first resource, the title is a default format filled with one more than the
        /// zones data already returns, so one existing zone gives 2. The result is false only when
        /// non-blank UIData is rejected by SetUiData; both resources and the title are already set
        /// by then.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            this.MapItem=mapItem;
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            IResource linkedResource2=resources.GetValueOrDefault(mapItem.LinkedResourceId2);
            this.LinkedResource=linkedResource;
            this.LinkedResource2=linkedResource2;
            this.Title=(linkedResource!=null)?linkedResource.Title
                                          :string.Format(Properties.Resources.Indicator_DefaultTitle_Format,
                                              data.GetAllItems().OfType<Zone>().Count()+1);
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
            return new CsZone(this);
        }
    }
}
