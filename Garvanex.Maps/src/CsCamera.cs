/*
 * Wraps a server map item as a drawable camera. Initialize finds the item's linked resource, sets
 * the title, copies the trackable flag and applies any stored UI data. Update later moves and
 * turns the camera from tracking data. MapItem and LinkedResource are set only by Initialize or by
 * the copy constructor that Clone uses. LinkedResource2 and CSObject return those same values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CentralServer;
using MapItem = CentralServer.MapItem;
using Camera = Garvanex.D2D.Maps.Camera;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Ui;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps.Properties;

namespace Garvanex.Maps {
    /// <summary>
    /// Wraps camera from CsServer.
    /// </summary>
    public class CsCamera : Camera, ICsObjectWrapper, ICsMapItem, ICsMapItemInitialize, ITrackable {
        /// <summary>
        /// Creates <see cref="CsCamera"/>.
        /// </summary>
        public CsCamera() { }

        /// <summary>
        /// Creates <see cref="CsCamera"/>.
        /// </summary>
        /// <param name="other">Other item to clone.</param>
        public CsCamera(CsCamera other):base((Camera)other) {
            // Copies the server bindings after the base copy constructor runs, so the clone needs
            // no new Initialize call.
            this.MapItem=other.MapItem;
            this.LinkedResource=other.LinkedResource;
        }

        /// <summary>
        /// Gets camera.
        /// </summary>
        public MapItem MapItem { get; private set; }

        /// <summary>
        /// Gets camera object.
        /// </summary>
        public IResource LinkedResource { get; private set; }

        /// <summary>
        /// Gets second linked item.
        /// </summary>
        public IResource LinkedResource2 { get { return this.LinkedResource; } }

        /// <summary>
        /// Gets base camera object.
        /// </summary>
        public ICSObject CSObject { get { return this.MapItem; } }

        /// <summary>
        /// The title is the linked resource's title when the lookup finds one. Otherwise it uses
        /// the camera default format with one more than the cameras data already returns, so two
        /// existing cameras give 3. The result is true when UIData is blank or SetUiData accepts
        /// it, and false only when SetUiData rejects it. Bindings, title and trackable flag are set
        /// either way.
        /// </summary>
        public bool Initialize(MapData data, MapItem mapItem, IDictionary<int, IResource> resources) {
            IResource linkedResource=resources.GetValueOrDefault(mapItem.LinkedResourceId);
            this.MapItem=mapItem;
            this.LinkedResource=linkedResource;
            this.Title = (linkedResource!=null)?linkedResource.Title
                                          :string.Format(
                                              Properties.Resources.Camera_DefaultTitle_Format,
                                              data.GetAllItems().OfType<Camera>().Count()+1);
            this.IsLocationTrackable=mapItem.Trackable;
            if(string.IsNullOrWhiteSpace(mapItem.UIData))
                return true;
            if(this.SetUiData(data,mapItem.UIData))
                return true;
            return false;
        }

        /// <summary>
        /// Updates tracked camera location.
        /// </summary>
        /// <param name="coordinate">Coordinates on map.</param>
        /// <param name="heading">Pointer angle.</param>
        public void Update(GeoCoordinate? coordinate, double? heading) {
            // A null coordinate or null heading leaves that part of the camera unchanged.
            if(coordinate.HasValue) {
                this.Location=Helpers.GeoCoordinateToPoint(coordinate.Value,this.SceneData.Bounds);
            }
            if(heading.HasValue) {
                // The radius is saved first and written back after RadiusVector is set, so the
                // stored radius is the same after the call as before it. For radius 50 the start
                // vector is (0,-50), which points up on screen, and it is then rotated by the
                // heading.
                Double radius=this._radius;
                Vector vector = new Vector(0,-radius);
                vector=Helpers.Rotate(vector,heading.Value);
                this.RadiusVector=vector;
                this._radius=radius;
            }
        }
        public override object Clone() {
            return new CsCamera(this);
        }
        /// <summary>
        /// Reports the flag that Initialize copied from the server item's Trackable value.
        /// </summary>
        bool ITrackable.IsLocationTrackable { get { return base.IsLocationTrackable; } }
    }
}
