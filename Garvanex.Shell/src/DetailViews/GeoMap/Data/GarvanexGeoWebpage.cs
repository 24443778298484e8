/*
 * Places a webpage symbol on the geographic map and keeps its linked resource id and saved UI
 * state in a server MapItem. Initialize attaches the MapItem, numbers a default title by the
 * webpages already in the data and restores any saved UI data. UpdateCsObject serializes the
 * current state back into UIData. A nested property-grid class lets the user pick the linked
 * webpage and edit the coordinate.
 */
namespace Garvanex.Shell.Views.DetailViews.GeoMap.Data
{
    using System.Linq;

    using Garvanex.D2D;
    using Garvanex.D2D.Maps;
    using Garvanex.D2D.Maps.GeoMap;
    using Garvanex.Infrastructure.Annotations;
    using Garvanex.Infrastructure.Ui;
    using Garvanex.Infrastructure.Utililities;

    using CentralServer;

    using MapItem = CentralServer.MapItem;
    using Webpage = Garvanex.D2D.Maps.Webpage;
    using Color = System.Drawing.Color;
    using Point = System.Windows.Point;
    using Vector = System.Windows.Vector;
    using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

    public class GarvanexGeoWebpage : Webpage, IGarvanexGeoMapObject
    {
        public GarvanexGeoWebpage()
        {
        }

        /// <summary>
        /// The copy refers to the same MapItem object, so linked ids and UIData written through
        /// either item land in one place.
        /// </summary>
        public GarvanexGeoWebpage(GarvanexGeoWebpage other)
            : base(other)
        {
            this.DefaultTitle = other.DefaultTitle;
            this.MapItem = other.MapItem;
        }

        public string DefaultTitle { get; set; }

        /// <summary>
        /// Hides the base member so the id lives in the MapItem, which Initialize must have set
        /// first; each change recomputes Title.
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

        public MapItem MapItem { get; private set; }

        /// <summary>
        /// Returns true for missing or blank UI data and otherwise passes on SetUiData's result;
        /// the title is already set in both cases.
        /// </summary>
        public bool Initialize(GeoMapData data, MapItem mapItem)
        {
            this.MapItem = mapItem;

            // With two webpages already in data, the default title gets 3.
            var index = data.GetAllItems().OfType<Webpage>().Count() + 1;
            this.DefaultTitle = string.Format(Properties.Resources.GarvanexMapData_Webpage_DefaultTitle_Format, index);
            // Needs MapItem assigned above, since UpdateTitle reads the linked id from it.
            this.UpdateTitle();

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
        /// Only the UI state is written back here, because the linked id already lives in the
        /// MapItem.
        /// </summary>
        public void UpdateCsObject(GeoMapData scene)
        {
            this.MapItem.UIData = this.GetUiData(scene);
        }

        public override object Clone()
        {
            return new GarvanexGeoWebpage(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new GarvanexGeoWebpageUiProperties(this);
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
        /// Property-grid view of the webpage; each property forwards to the owner, and the
        /// attributes set category, localized name, order and editor.
        /// </summary>
        private class GarvanexGeoWebpageUiProperties : GarvanexUiMapIconItemProperties<GarvanexGeoWebpage>
        {
            public GarvanexGeoWebpageUiProperties(GarvanexGeoWebpage owner)
                : base(owner)
            {
            }

            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "GarvanexWebpageUiProperties_LinkedResource", ResourceType = typeof(Properties.Resources), Order = 200)]
            [Controls.Grids.CustomPropertyGrid.EditorControl(typeof(Garvanex.Controls.CustomRepositoryItem.Generic.CustomRepositoryItem<Garvanex.Shell.Views.DetailViews.Map.Editors.WebpageEditor>), true, true, DevExpress.Utils.DefaultBoolean.True, DevExpress.Utils.DefaultBoolean.True)]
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
            /// Converts the owner's scene Location to a geographic coordinate and back through
            /// Helpers using the scene bounds, so SceneData must be set.
            /// </summary>
            [UsedImplicitlyAttribute]
            [Category("Appearance")]
            [Display(Name = "UiProperties_Coordinate", ResourceType = typeof(Properties.Resources), Order = 2000)]
            public GeoCoordinate Coordinate
            {
                get
                {
                    return Helpers.PointToGeoCoordinate(this.Owner.Location, this.Owner.SceneData.Bounds);
                }

                set
                {
                    System.Windows.Point p = Helpers.GeoCoordinateToPoint(value, this.Owner.SceneData.Bounds);
                    this.Owner.Location = p;
                }
            }
        }
    }
}
