/*
 * Wraps a server map item as a security output that reads two resource ids. Initialize titles the
 * item from the resource of LinkedResourceId and stores the resource of LinkedResourceId2 as
 * LinkedResource, which LinkedResource2 also returns. The copy constructor behind Clone keeps the
 * server item and that stored resource, so a clone needs no new lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using MapItem = CentralServer.MapItem;
using SecurityOutput = Garvanex.D2D.Maps.SecurityOutput;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps output task from CsServer.
    /// </summary>
    public class CsSecurityOutput : SecurityOutput, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize {
        /// <summary>
        /// Creates <see cref="CsSecurityOutput"/>.
        /// </summary>
        public CsSecurityOutput() { }

        /// <summary>
        /// Creates <see cref="CsSecurityOutput"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsSecurityOutput(CsSecurityOutput other):base((SecurityOutput)other) {
            // Copies the server item and stored resource after the base copy constructor runs.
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
        /// Returns the wrapped server item as the base server object; it is null until Initialize
        /// or a copy.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// If the first id finds a resource titled A and the second finds B, Title is A and
        /// LinkedResource is B. If the first id finds nothing, the security output default format
        /// gets one more than the security outputs data already returns, so none gives 1. The
        /// result is false only when non-blank UIData is rejected by SetUiData.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            this.MapItem=mapItem;
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            IResource linkedResource2=resources.GetValueOrDefault(mapItem.LinkedResourceId2);
            this.LinkedResource=linkedResource2;
            this.Title=(linkedResource!=null)?linkedResource.Title
                                          :string.Format(Properties.Resources.SecurityOutput_DefaultTitle_Format,
                                              data.GetAllItems().OfType<SecurityOutput>().Count()+1);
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
            return new CsSecurityOutput(this);
        }
    }
}
