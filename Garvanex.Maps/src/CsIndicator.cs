/*
 * Wraps a server map item as an indicator that reads two resource ids. Initialize takes the title
 * from the resource of LinkedResourceId, but stores the resource of LinkedResourceId2 as
 * LinkedResource. LinkedResource2 returns that same resource. The copy constructor behind Clone
 * keeps the server item and that stored resource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using MapItem = CentralServer.MapItem;
using Indicator = Garvanex.D2D.Maps.Indicator;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps map item from CsServer.
    /// </summary>
    public class CsIndicator : Indicator, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize {
        /// <summary>
        /// Creates <see cref="CsIndicator"/>.
        /// </summary>
        public CsIndicator() { }

        /// <summary>
        /// Creates <see cref="CsIndicator"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsIndicator(CsIndicator other):base((Indicator)other) {
            // Copies the server item and the stored resource after the base copy constructor, so
            // the clone skips Initialize.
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
        /// Returns the wrapped server item, which is null until Initialize or a copy sets it.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// If the first id finds a resource titled A and the second finds B, Title is A and
        /// LinkedResource is B. If the first id finds nothing, the title is the indicator default
        /// format with one more than the indicators in data. The result is false only when
        /// non-blank UIData is rejected by SetUiData.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            this.MapItem=mapItem;
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            IResource linkedResource2=resources.GetValueOrDefault(mapItem.LinkedResourceId2);
            this.LinkedResource=linkedResource2;
            this.Title=(linkedResource!=null)?linkedResource.Title
                                          :string.Format(Properties.Resources.Indicator_DefaultTitle_Format,
                                              data.GetAllItems().OfType<Indicator>().Count()+1);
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
            return new CsIndicator(this);
        }
    }
}
