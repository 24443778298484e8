/*
 * Places a camera symbol on the geographic map and keeps its linked resource ids, tracking flag
 * and saved UI state in a server MapItem. Initialize attaches the MapItem, builds a numbered
 * default title and restores tracking and any saved UI data. UpdateCsObject writes tracking and UI
 * data back into that same MapItem, so the two form the load and save halves of one round trip. A
 * nested property-grid class exposes the editable values and converts the sector radius between
 * scene units and the figure the grid shows, the same figure CheckRadiusVector caps.
 */
namespace Garvanex.Shell.Views.DetailViews.GeoMap.Data
{
    using System;
    using System.Linq;

    using Garvanex.Controls.Controls;
    using Garvanex.Controls.CustomRepositoryItem;
    using Garvanex.Controls.Grids.CustomPropertyGrid;
    using Garvanex.D2D;
    using Garvanex.D2D.Maps;
    using Garvanex.D2D.Maps.GeoMap;
    using Garvanex.Data;
    using Garvanex.Infrastructure.Annotations;
    using Garvanex.Infrastructure.Ui;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Shell.Data;

    using CentralServer;

    using MapItem = CentralServer.MapItem;
    using DevExpress.Utils;
    using DevExpress.XtraEditors.Repository;

    using Color = System.Drawing.Color;
    using Point = System.Windows.Point;
    using Vector = System.Windows.Vector;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    public class GarvanexGeoCamera : Camera, IGarvanexGeoMapObject
    {
        public GarvanexGeoCamera()
        {
        }

        /// <summary>
        /// Copies the base state and the title, but the copy refers to the same MapItem object, so
        /// a linked id set through either camera shows on both.
        /// </summary>
        public GarvanexGeoCamera(GarvanexGeoCamera other)
            : base(other)
        {
            this.DefaultTitle = other.DefaultTitle;
            this.MapItem = other.MapItem;
        }

        /// <summary>
        /// Title shown while no resource is linked; Initialize fills it from a numbered format.
        /// </summary>
        public string DefaultTitle { get; set; }

        /// <summary>
        /// Hides the base member so the id is read from and stored in the MapItem, which Initialize
        /// must have set first; setting it also recomputes Title.
        /// </summary>
        public new int LinkedResourceId
        {
            get
            {
                return this.MapItem.LinkedResourceId;
            }

            set
            {
                this.MapItem.LinkedResourceId = value;
                this.UpdateTitle();
            }
        }

        /// <summary>
        /// Stored in the MapItem like the first id, but a change leaves Title as it is; the grid
        /// edits it with the indicator editor.
        /// </summary>
        public int LinkedResourceId2
        {
            get
            {
                return this.MapItem.LinkedResourceId2;
            }

            set
            {
                this.MapItem.LinkedResourceId2 = value;
            }
        }

        /// <summary>
        /// Holds the persisted state; only Initialize and the copy constructor assign it.
        /// </summary>
        public MapItem MapItem { get; private set; }

        /// <summary>
        /// Returns true when there is no saved UI data or SetUiData accepts it, and false only when
        /// SetUiData rejects it; the title and tracking set before that point stay set either way.
        /// </summary>
        public bool Initialize(GeoMapData data, MapItem mapItem)
        {
            this.MapItem = mapItem;

            // Numbers the default title by the cameras already in the data plus one, so two
            // cameras present give 3; whether this camera is counted depends on whether it was
            // added to data before the call.
            var index = data.GetAllItems().OfType<Camera>().Count() + 1;
            this.DefaultTitle = string.Format(Properties.Resources.GarvanexMapData_Camera_DefaultTitle_Format, index);
            // Must follow the MapItem assignment, because UpdateTitle reads the linked id from it.
            this.UpdateTitle();

            this.IsLocationTrackable = mapItem.Trackable;

            // Blank or missing UIData means the camera keeps its default look, and that still
            // counts as success.
            if (string.IsNullOrWhiteSpace(mapItem.UIData))
            {
                return true;
            }

            if (this.SetUiData(data, mapItem.UIData))
            {
                return true;
            }

            return false;
        }

        public ICSObject CsObject => this.MapItem;

        /// <summary>
        /// Reverses Initialize by copying the tracking flag and the serialized UI state for the
        /// scene into the MapItem, which any clone shares.
        /// </summary>
        public void UpdateCsObject(GeoMapData scene)
        {
            this.MapItem.Trackable = this.IsLocationTrackable;
            this.MapItem.UIData = this.GetUiData(scene);
        }

        /// <summary>
        /// Goes through the copy constructor, so the clone keeps the title and the shared MapItem.
        /// </summary>
        public override object Clone()
        {
            return new GarvanexGeoCamera(this);
        }

        /// <summary>
        /// Shortens an over-long radius vector without changing its direction, so the drawn sector
        /// never exceeds what the Radius grid property allows.
        /// </summary>
        protected override void CheckRadiusVector(ref Vector vector)
        {
            // Without scene data there is no scale to convert against, so the vector passes
            // unchanged.
            if (this.SceneData == null)
            {
                return;
            }

            // The divisor is the Radius factor's constant divided by 1000, so maxRadius is the
            // length Radius reports as 1000, its setter's upper bound. Example: a Width of
            // 40075.016685578485 gives maxRadius 1, and a vector of length 2 is cut to length 1.
            var maxRadius = this.SceneData.Bounds.Width / 40075.016685578485;
            if (vector.Length > maxRadius)
            {
                vector.Normalize();
                vector = vector * maxRadius;
            }
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new GarvanexGeoCameraUiProperties(this);
        }

        /// <summary>
        /// Linked id 0 means no link and falls back to DefaultTitle; any other id is shown by its
        /// resource display name.
        /// </summary>
        private void UpdateTitle()
        {
            this.Title = this.MapItem.LinkedResourceId != 0
                             ? this.MapItem.LinkedResourceId.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter)
                             : this.DefaultTitle;
        }

        /// <summary>
        /// Each property reads or writes the owner camera, and its attributes set the grid
        /// category, localized name, sort order and editor.
        /// </summary>
        private class GarvanexGeoCameraUiProperties : GarvanexUiMapIconItemProperties<GarvanexGeoCamera>
        {
            public GarvanexGeoCameraUiProperties(GarvanexGeoCamera owner)
                : base(owner)
            {
            }

            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_LinkedResource", ResourceType = typeof(Properties.Resources), Order = 200)]
            [Controls.Grids.CustomPropertyGrid.EditorControl(typeof(Garvanex.Controls.CustomRepositoryItem.Generic.CustomRepositoryItem<Garvanex.Shell.Views.DetailViews.Map.Editors.ChannelEditor>), true, true, DevExpress.Utils.DefaultBoolean.True, DevExpress.Utils.DefaultBoolean.True)]
            public int LinkedResourceId
            {
                get
                {
                    return this.Owner.LinkedResourceId;
                }

                set
                {
                    this.Owner.LinkedResourceId = value;
                }
            }

            /// <summary>
            /// No setter, so the grid shows the rotation but cannot change it; ViewAngle below
            /// works the same way.
            /// </summary>
            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_RotationAngle", ResourceType = typeof(Properties.Resources), Order = 1000)]
            public double Angle
            {
                get
                {
                    return this.Owner.Angle;
                }
            }

            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_ViewAngle", ResourceType = typeof(Properties.Resources), Order = 1100)]
            public double ViewAngle
            {
                get
                {
                    return this.Owner.ViewAngle;
                }
            }

            /// <summary>
            /// Both accessors scale by 4.007501668557849e+07 / Bounds.Width and need SceneData to
            /// be set. Reads round to one decimal, so with a factor of 1000 a length of 0.25 reads
            /// as 250.0.
            /// </summary>
            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_Radius", ResourceType = typeof(Properties.Resources), Order = 1200)]
            public double Radius
            {
                get
                {
                    return
                        Math.Round(
                            this.Owner.RadiusVector.Length
                            * (4.007501668557849e+07 / this.Owner.SceneData.Bounds.Width),
                            1);
                }

                set 
                {
                    // Clamps input to 0..1000; a negative entry becomes 0, which leaves a
                    // zero-length vector.
                    if (value <= 0)
                    {
                        value = 0;
                    }

                    if (value > 1000)
                    {
                        value = 1000;
                    }

                    // Keeps the current direction and changes only the length; a zero-length
                    // vector (a new camera's) takes the direction its Angle shows, 0 (up).
                    Vector v = this.Owner.RadiusVector.Length > 0 ? this.Owner.RadiusVector : new Vector(0, -1);
                    v.Normalize();
                    // Divides by the factor the getter multiplies by, so entering 250 with a
                    // factor of 1000 gives length 0.25, which reads back as 250.0.
                    v *= value / (4.007501668557849e+07 / this.Owner.SceneData.Bounds.Width);

                    this.Owner.RadiusVector = v; 
                }
            }

            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_RotateIcon", ResourceType = typeof(Properties.Resources), Order = 1300)]
            [EditorControl(typeof(RepositoryItemCheckEdit), false, true, DefaultBoolean.True, DefaultBoolean.True)]
            public bool IsIconRotatable
            {
                get
                {
                    return this.Owner.IsIconRotatable;
                }

                set
                {
                    this.Owner.IsIconRotatable = value;
                }
            }

            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_ShowSector", ResourceType = typeof(Properties.Resources), Order = 1400)]
            [UsedImplicitlyAttribute]
            [EditorControl(typeof(RepositoryItemCheckEdit), false, true, DefaultBoolean.True, DefaultBoolean.True)]
            public bool IsSectorVisible
            {
                get
                {
                    return this.Owner.IsSectorVisible;
                }

                set
                {
                    this.Owner.IsSectorVisible = value;
                }
            }

            /// <summary>
            /// Null on the owner shows as Color.Empty, and choosing Color.Empty stores null again.
            /// </summary>
            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexUiProperties_SectorColor", ResourceType = typeof(Properties.Resources), Order = 1500)]
            [EditorControl(typeof(GarvanexRepositoryItemSolidColorEdit), true, true, DefaultBoolean.True, DefaultBoolean.True)]
            public virtual Color SectorColor
            {
                get
                {
                    return
                        this.Owner.SectorColor.HasValue
                            ? this.Owner.SectorColor.Value.ToColor()
                            : Color.Empty;
                }

                set
                {
                    this.Owner.SectorColor = value.IsEmpty ? (SharpDX.Color4?)null : value.ToColor();      
                    // Of this class's setters, only this one calls OnUpdated after writing.
                    this.OnUpdated();         
                }
            }


            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexUiProperties_UseIndicatorColor", ResourceType = typeof(Properties.Resources), Order = 1600)]
            [EditorControl(typeof(RepositoryItemCheckEdit), false, true, DefaultBoolean.True, DefaultBoolean.True)]
            public virtual bool UseIndicatorColor
            {
                get
                {
                    return this.Owner.UseIndicatorColor;
                }

                set
                {
                    this.Owner.UseIndicatorColor = value;
                }
            }


            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_LinkedIndicator", ResourceType = typeof(Properties.Resources), Order = 1700)]
            [Controls.Grids.CustomPropertyGrid.EditorControl(typeof(Garvanex.Controls.CustomRepositoryItem.Generic.CustomRepositoryItem<Garvanex.Shell.Views.DetailViews.Map.Editors.IndicatorEditor>), true, true, DevExpress.Utils.DefaultBoolean.True, DevExpress.Utils.DefaultBoolean.True)]
            public int LinkedResourceId2
            {
                get
                {
                    return this.Owner.LinkedResourceId2;
                }

                set
                {
                    this.Owner.LinkedResourceId2 = value;
                }
            }

            /// <summary>
            /// Converts the owner's scene Location to a geographic coordinate and back through
            /// Helpers, using the current scene bounds.
            /// </summary>
            [Category("Appearance")]
            [Display(Name = "UiProperties_Coordinate", ResourceType = typeof(Properties.Resources), Order = 2000)]
            [UsedImplicitly]
            public GeoCoordinate Coordinate
            {
                get
                {
                    return Helpers.PointToGeoCoordinate(this.Owner.Location, this.Owner.SceneData.Bounds);
                }

                set
                {
                    Point p = Helpers.GeoCoordinateToPoint(value, this.Owner.SceneData.Bounds);
                    this.Owner.Location = p;
                }
            }

            /// <summary>
            /// Marked with the VirtualDetectors feature; Initialize reads this flag from
            /// MapItem.Trackable, and UpdateCsObject writes it back there.
            /// </summary>
            [UsedImplicitlyAttribute]
            [Category("Tracking")]
            [Display(Name = "GarvanexCameraUiProperties_TrackLocation", ResourceType = typeof(Properties.Resources), Order = 2100)]
            [EditorControl(typeof(RepositoryItemCheckEdit), false, true, DefaultBoolean.True, DefaultBoolean.True)]
            [RequiredFeature(Feature.VirtualDetectors)]
            public bool IsLocationTrackable
            {
                get
                {
                    return this.Owner.IsLocationTrackable;
                }

                set
                {
                    this.Owner.IsLocationTrackable = value;
                }
            }
        }
    }
}
