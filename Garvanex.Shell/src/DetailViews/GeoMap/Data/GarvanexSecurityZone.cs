/*
 * Ties a security zone on a geographic map to a server-side MapItem and exposes it to a property
 * grid. Initialize binds the MapItem, builds a numbered default title and applies any saved UI
 * data. UpdateCSObject later writes the scene state back into the same MapItem. Both linked ids
 * live on the MapItem, and changing the first one recomputes Title. The nested properties class
 * forwards every grid edit to the owning zone, and its Coordinate translates between scene
 * location and geographic position.
 */
using CentralServer;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Ui;
using Garvanex.Maps;
using Garvanex.D2D;
using Garvanex.Infrastructure.Annotations;
using System.Windows;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.Shell.Views.DetailViews.Map.Editors;
using Garvanex.Controls.CustomRepositoryItem.Generic;
using Garvanex.Shell.Views.DetailViews.Map.Editors.ResourceIdEditor;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using XTS = CentralServer;

namespace Garvanex.Shell.Views.DetailViews.GeoMap.Data
{
    /// <summary>
    /// SecurityZone
    /// </summary>
    public class GarvanexSecurityZone : SecurityZone, IGarvanexMapObject
    {
        public bool IsCloneable { get; } = true;

        public GarvanexSecurityZone()
        {
            StateTitle = "SecurityZone state";
        }

        /// <summary>
        /// After the base constructor copies the base state, this copies the default title and
        /// takes the source's MapItem.
        /// </summary>
        public GarvanexSecurityZone(GarvanexSecurityZone other)
            : base(other)
        {
            DefaultTitle = other.DefaultTitle;
            MapItem = other.MapItem;
        }

        public string DefaultTitle { get; set; }

        /// <summary>
        /// The value is read from and written to MapItem, so MapItem must already be set by
        /// Initialize or the copy constructor. Every set recomputes Title; setting 0 falls back to
        /// DefaultTitle.
        /// </summary>
        public int LinkedResourceId
        {
            get { return MapItem.LinkedResourceId; }
            set
            {
                MapItem.LinkedResourceId = value;
                UpdateTitle();
            }
        }

        /// <summary>
        /// The value is also stored on MapItem, but unlike LinkedResourceId, setting it leaves
        /// Title unchanged.
        /// </summary>
        public int LinkedResourceId2
        {
            get { return MapItem.LinkedResourceId2; }
            set
            {
                MapItem.LinkedResourceId2 = value;
            }
        }

        /// <summary>
        /// Gets map item.
        /// </summary>
        public XTS.MapItem MapItem { get; private set; }
        /// <summary>
        /// MapItem must be assigned before UpdateTitle, which reads its LinkedResourceId.
        /// DefaultTitle must be built first as well, because it is the fallback title.
        /// </summary>
        public void Initialize(MapData data, XTS.MapItem mapItem)
        {
            MapItem = mapItem;
            // The number is the count of SecurityZone items returned by data.GetAllItems plus one;
            // with two zones listed, the format receives 3.
            DefaultTitle = string.Format(
                  Garvanex.Maps.Properties.Resources.SecurityZone_DefaultTitle_Format,
                 data.GetAllItems().OfType<SecurityZone>().Count() + 1);
            UpdateTitle();

            // A blank or whitespace UIData skips SetUiData, so the zone keeps the state it was
            // constructed with.
            if (string.IsNullOrWhiteSpace(mapItem.UIData))
            {
                return;
            }

            SetUiData(data, mapItem.UIData);
        }

        public ICSObject CSObject
        {
            get { return MapItem; }
        }

        /// <summary>
        /// This is the reverse of Initialize: the zone's UI state for the scene is serialized into
        /// MapItem.UIData, which a later Initialize reads back through SetUiData.
        /// </summary>
        public void UpdateCSObject(MapData scene)
        {
            MapItem.UIData = GetUiData(scene);
        }

        public override object Clone()
        {
            return new GarvanexSecurityZone(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new GarvanexGeoSecurityZoneUiProperties(this);
        }

        /// <summary>
        /// A non-zero LinkedResourceId shows that resource's display name, and zero shows
        /// DefaultTitle.
        /// </summary>
        private void UpdateTitle()
        {
            Title = MapItem.LinkedResourceId != 0
                ? (MapItem.LinkedResourceId).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter)
                : DefaultTitle;
        }

        /// <summary>
        /// Each grid row reads and writes through Owner. Display Order sorts the Appearance rows as
        /// linked resource 200, show state 1000, channel 1100 and coordinate 2000.
        /// </summary>
        private class GarvanexGeoSecurityZoneUiProperties : GarvanexUiMapIconItemProperties<GarvanexSecurityZone>
        {
            public GarvanexGeoSecurityZoneUiProperties(GarvanexSecurityZone owner)
                : base(owner)
            {
            }

            [UsedImplicitly]
            [System.ComponentModel.Category("Appearance")]
            [Display(Name = "GarvanexSecurityZoneUiProperties_LinkedResource", ResourceType = typeof(Garvanex.Shell.Properties.Resources), Order = 200)]
            [EditorControl(typeof(CustomRepositoryItem<SecurityZoneIdEditor>), true, true, DevExpress.Utils.DefaultBoolean.Default, DevExpress.Utils.DefaultBoolean.Default)]
            public int LinkedResourceId
            {
                get { return Owner.LinkedResourceId; }
                // This goes through the owner's setter, so editing the row also refreshes the
                // zone's Title.
                set { Owner.LinkedResourceId = value; }
            }

            /// <summary>
            /// Shows state.
            /// </summary>
            [UsedImplicitly]
            [System.ComponentModel.Category("Appearance")]
            [Display(Name = "GarvanexIndicatorUiProperties_ShowState", ResourceType = typeof(Garvanex.Shell.Properties.Resources), Order = 1000)]
            [EditorControl(typeof(DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit), false, true, DevExpress.Utils.DefaultBoolean.Default, DevExpress.Utils.DefaultBoolean.Default)]
            public bool ShowState
            {
                get { return Owner.ShowState; }
                set { Owner.ShowState = value; }
            }
            /// <summary>
            /// Gets or sets the linked resource identifier.
            /// </summary>
            /// <value>
            /// The linked resource identifier.
            /// </value>
            [UsedImplicitly]
            [System.ComponentModel.Category("Appearance")]
            [Display(Name = "GarvanexUiProperties_LinkedChannel", ResourceType = typeof(Garvanex.Shell.Properties.Resources), Order = 1100)]
            [EditorControl(typeof(CustomRepositoryItem<ChannelIdEditor>), true, true, DevExpress.Utils.DefaultBoolean.Default, DevExpress.Utils.DefaultBoolean.Default)]
            public int LinkedResourceId2
            {
                get { return Owner.LinkedResourceId2; }
                set { Owner.LinkedResourceId2 = value; }
            }

            /// <summary>
            /// Gets or sets the coordinate.
            /// </summary>
            /// <value>
            /// The coordinate.
            /// </value>
            [System.ComponentModel.Category("Appearance")]
            [Display(Name = "UiProperties_Coordinate", ResourceType = typeof(Garvanex.Shell.Properties.Resources), Order = 2000)]
            [UsedImplicitly]
            public GeoCoordinate Coordinate
            {
                get
                {
                    // The scene-space Location is converted to a geographic coordinate relative to
                    // the bounds of the owner's SceneData.
                    return Owner.Location.PointToGeoCoordinate(Owner.SceneData.Bounds);
                }
                set
                {
                    // The value is mapped back into a point within the same SceneData bounds
                    // before the zone is moved, so reading and writing share one frame of
                    // reference.
                    var pointInBounds = value.GeoCoordinateToPoint(Owner.SceneData.Bounds);
                    Owner.Location = pointInBounds;
                }
            }
        }
    }
}
