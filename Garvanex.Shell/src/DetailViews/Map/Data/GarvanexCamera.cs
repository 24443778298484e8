/*
 * A camera on an image map, backed by a server MapItem. The linked channel, trackability and UI
 * data are all stored on that MapItem. Initialize must run before LinkedResourceId, CSObject or
 * the title are used, because they read MapItem. UpdateCSObject writes the scene state back into
 * the item. Clones share the same MapItem, so a change made through either copy reaches the same
 * server item.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using CentralServer;
using Garvanex.Controls.CustomRepositoryItem.Generic;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Views.DetailViews.Map.Editors;
using DevExpress.Utils;

namespace Garvanex.Shell.Views.DetailViews.Map.Data
{
    /// <summary>
    /// A camera on an image map, bound to its server map item: the item links the channel and
    /// keeps the camera's place and look.
    /// </summary>
    public class GarvanexCamera : Camera, IGarvanexMapObject
    {
        public GarvanexCamera()
        {
        }

        /// <summary>
        /// The copy shares the source's MapItem.
        /// </summary>
        public GarvanexCamera(GarvanexCamera other)
            : base(other)
        {
            DefaultTitle = other.DefaultTitle;
            // The reference is shared rather than copied, so changing LinkedResourceId on the
            // clone also changes it on the source.
            MapItem = other.MapItem;
        }

        public string DefaultTitle { get; set; }

        /// <summary>
        /// The linked channel lives on the MapItem; setting it also refreshes the title.
        /// </summary>
        public new int LinkedResourceId
        {
            // Before Initialize, MapItem is null and this getter throws NullReferenceException.
            get { return MapItem.LinkedResourceId; }
            set
            {
                MapItem.LinkedResourceId = value;
                UpdateTitle();
            }
        }

        public CentralServer.MapItem MapItem { get; private set; }

        public ICSObject CSObject => MapItem;

        public bool IsCloneable => true;

        public void Initialize(MapData data, CentralServer.MapItem mapItem)
        {
            MapItem = mapItem;
            // Numbers the default title from the Camera items already in the map. With two cameras
            // present, the format receives 3.
            DefaultTitle = string.Format(Properties.Resources.GarvanexMapData_Camera_DefaultTitle_Format, data.GetAllItems().OfType<Camera>().Count() + 1);
            UpdateTitle();
            IsLocationTrackable = mapItem.Trackable;
            // Blank UIData leaves the camera's look at its defaults.
            if (!string.IsNullOrWhiteSpace(mapItem.UIData))
            {
                SetUiData(data, mapItem.UIData);
            }
        }

        public void UpdateCSObject(MapData scene)
        {
            MapItem.Trackable = IsLocationTrackable;
            // Trackability and serialized look are written onto the shared MapItem.
            MapItem.UIData = GetUiData(scene);
        }

        public override object Clone()
        {
            return new GarvanexCamera(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new GarvanexCameraUiProperties(this);
        }

        private void UpdateTitle()
        {
            // A linked resource id of 0 falls back to DefaultTitle; any other id shows that
            // resource's display name.
            Title = MapItem.LinkedResourceId != 0
                ? MapItem.LinkedResourceId.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter)
                : DefaultTitle;
        }

        /// <summary>
        /// Shows the camera in the property grid and adds a channel editor for the linked resource.
        /// </summary>
        private class GarvanexCameraUiProperties : GarvanexUiMapIconItemProperties<GarvanexCamera>
        {
            public GarvanexCameraUiProperties(GarvanexCamera owner)
                : base(owner)
            {
            }

            /// <summary>
            /// The property sits in the Appearance category at order 200 and is edited with
            /// ChannelEditor.
            /// </summary>
            [UsedImplicitly]
            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_LinkedResource", ResourceType = typeof(Properties.Resources), Order = 200)]
            [EditorControl(typeof(CustomRepositoryItem<ChannelEditor>), true, true, DefaultBoolean.True, DefaultBoolean.True)]
            public int LinkedResourceId
            {
                get { return Owner.LinkedResourceId; }
                set
                {
                    Owner.LinkedResourceId = value;
                    // OnUpdated runs after the owner's link and title have changed.
                    OnUpdated();
                }
            }
        }
    }
}
