/*
 * Wraps a server map item as a security partition that keeps two linked resources. Initialize
 * stores the resource of LinkedResourceId as LinkedResource and the resource of LinkedResourceId2
 * as LinkedResource2. It takes the title from the first and applies any stored UI data. Clone goes
 * through the copy constructor, which carries the server item and both resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using MapItem = CentralServer.MapItem;
using SecurityPartition = Garvanex.D2D.Maps.SecurityPartition;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps security partition from CsServer.
    /// </summary>
    public class CsSecurityPartition : SecurityPartition, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize {
        /// <summary>
        /// Creates <see cref="CsSecurityPartition"/>.
        /// </summary>
        public CsSecurityPartition() { }

        /// <summary>
        /// Creates <see cref="CsSecurityPartition"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsSecurityPartition(CsSecurityPartition other):base((SecurityPartition)other) {
            // Copies the server item and both linked resources after the base copy constructor, so
            // the clone skips Initialize.
            this.MapItem=other.MapItem;
            this.LinkedResource=other.LinkedResource;
            this.LinkedResource2=other.LinkedResource2;
        }

        /// <summary>
        /// Gets security partition.
        /// </summary>
        public MapItem MapItem { get; private set; }

        /// <summary>
        /// Gets security partition linked resource.
        /// </summary>
        public IResource LinkedResource { get; private set; }

        /// <summary>
        /// Gets security partition second linked resource.
        /// </summary>
        public IResource LinkedResource2 { get; private set; }

        /// <summary>
        /// Returns the wrapped server item as the base server object; it stays null before
        /// Initialize or a copy.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// Each id is looked up on its own, so either resource may be null while the other is set.
        /// With no first resource, the title is the security partition default format with one more
        /// than the partitions data already returns, so two give 3. The result is true for blank
        /// UIData or a successful SetUiData call, and false only when SetUiData fails; both
        /// resources and the title are set either way.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            this.MapItem=mapItem;
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            IResource linkedResource2=resources.GetValueOrDefault(mapItem.LinkedResourceId2);
            this.LinkedResource=linkedResource;
            this.LinkedResource2=linkedResource2;
            this.Title=(linkedResource!=null)?linkedResource.Title
                                          :string.Format(
                                              Properties.Resources.SecurityPartition_DefaultTitle_Format,
                                              data.GetAllItems().OfType<SecurityPartition>().Count()+1);
            if(string.IsNullOrWhiteSpace(mapItem.UIData))
                return true;
            if(this.SetUiData(data,mapItem.UIData))
                return true;
            return false;
        }
        /// <summary>
        /// Returns a copy built by the copy constructor.
        /// </summary>
        public override object Clone() {
            return new CsSecurityPartition(this);
        }
    }
}
