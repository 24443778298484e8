/*
 * Binds a security partition shape on a map to a server-side MapItem and exposes it to a property
 * grid. Initialize stores the MapItem, builds a numbered default title, applies saved UI data and
 * then clears the indicator link when indicator colour is off. UpdateCSObject writes the UI state
 * back. The properties class keeps LinkedResourceId2 and UseIndicatorColor in step and calls
 * OnUpdated after every edit.
 */
using CentralServer;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Maps;
using Garvanex.D2D;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.Controls.CustomRepositoryItem.Generic;
using Garvanex.Shell.Views.DetailViews.Map.Editors.ResourceIdEditor;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using XTS = CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Map.Data
{
    public class GarvanexSecurityPartition : SecurityPartition, IGarvanexMapObject
    {
        public bool IsCloneable { get; } = true;
        /// <summary>
        /// Unlike the zone and output types, no StateTitle is assigned here.
        /// </summary>
        public GarvanexSecurityPartition()
        {
        }

        /// <summary>
        /// The default title, the source's MapItem and its Title are copied after the base state is
        /// copied.
        /// </summary>
        public GarvanexSecurityPartition(GarvanexSecurityPartition other)
            : base(other)
        {
            DefaultTitle = other.DefaultTitle;
            MapItem = other.MapItem;
            Title = other.Title;
        }

        public string DefaultTitle { get; set; }

        /// <summary>
        /// The value is stored on MapItem. A set re-derives Title, which replaces any title typed
        /// in through the grid.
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
        public ICSObject CSObject
        {
            get { return MapItem; }
        }
        /// <summary>
        /// MapItem and DefaultTitle must be set before UpdateTitle, and the UI data must be applied
        /// before UseIndicatorColor is checked.
        /// </summary>
        public void Initialize(MapData data, XTS.MapItem mapItem)
        {
            MapItem = mapItem;
            // The count covers SecurityPartition items plus one; with one partition listed, the
            // format receives 2.
            DefaultTitle = string.Format(
                  Garvanex.Maps.Properties.Resources.SecurityPartition_DefaultTitle_Format,
                 data.GetAllItems().OfType<SecurityPartition>().Count() + 1);
            UpdateTitle();

            if (!(string.IsNullOrWhiteSpace(mapItem.UIData)))
            {
                SetUiData(data, mapItem.UIData);
            }
            // This keeps the rule that a non-zero indicator link implies indicator colour. If the
            // loaded data has colour off, the link is reset to 0.
            if (!UseIndicatorColor)
            {
                LinkedResourceId2 = 0;
            }
        }

        /// <summary>
        /// The partition's UI state is serialized into MapItem.UIData, which Initialize reads back
        /// through SetUiData.
        /// </summary>
        public void UpdateCSObject(MapData scene)
        {
            MapItem.UIData = GetUiData(scene);
        }

        public override object Clone()
        {
            return new GarvanexSecurityPartition(this);
        }

        protected override IUiProperties CreateUiProperties()
        {
            return new GarvanexSecurityPartitionUiProperties(this);
        }

        /// <summary>
        /// A non-zero linked id shows the resource display name; zero shows DefaultTitle.
        /// </summary>
        private void UpdateTitle()
        {
            Title = MapItem.LinkedResourceId != 0
                ? (MapItem.LinkedResourceId).FormatWith(Globals.Formatters.ResourceDisplayNameFormatter)
                : DefaultTitle;
        }

        /// <summary>
        /// Built on the shape properties base. Rows are sorted by Display Order: title 100, linked
        /// resource 150 and indicator 1700.
        /// </summary>
        private class GarvanexSecurityPartitionUiProperties : GarvanexUiMapShapeItemProperties<GarvanexSecurityPartition>
        {
            public GarvanexSecurityPartitionUiProperties(GarvanexSecurityPartition owner)
                : base(owner)
            {
            }

            /// <summary>
            /// Gets or sets the text.
            /// </summary>
            /// <value>
            /// The text.
            /// </value>
            [System.ComponentModel.Category("Appearance")]
             [Display(Name = "GarvanexUiProperties_Title", ResourceType = typeof(Garvanex.Shell.Properties.Resources), Order = 100)]
             [UsedImplicitly]
            public string Title
            {
                get
                {
                    return Owner.Title;
                }
                set
                {
                    // The text is written straight to the owner. A later change of
                    // LinkedResourceId recomputes Title and overwrites it.
                    Owner.Title = value;
                    OnUpdated();
                }
            }
            /// <summary>
            /// Gets or sets the linked resource identifier.
            /// </summary>
            /// <value>
            /// The linked resource identifier.
            /// </value>
            [UsedImplicitly]
            [System.ComponentModel.Category("Appearance")]
            [Display(Name = "GarvanexCameraUiProperties_LinkedIndicator", ResourceType = typeof(Garvanex.Shell.Properties.Resources), Order = 1700)]
            [EditorControl(typeof(CustomRepositoryItem<IndicatorIdEditor>), true, true, DevExpress.Utils.DefaultBoolean.Default, DevExpress.Utils.DefaultBoolean.Default)]
            public int LinkedResourceId2
            {
                get { return Owner.LinkedResourceId2; }
                set
                {
                    Owner.LinkedResourceId2 = value;
                    // This ties colour use to the link: setting 7 turns indicator colour on, and
                    // setting 0 turns it off.
                    Owner.UseIndicatorColor = (value != 0);
                    OnUpdated();
                }
            }

            /// <summary>
            /// Gets or sets the linked resource identifier.
            /// </summary>
            /// <value>
            /// The linked resource identifier.
            /// </value>
            [UsedImplicitly]
            [System.ComponentModel.Category("Appearance")]
            [Display(Name = "Linked resource", Order = 150)]
            [EditorControl(typeof(CustomRepositoryItem<SecurityPartitionIdEditor>), true, true, DevExpress.Utils.DefaultBoolean.Default, DevExpress.Utils.DefaultBoolean.Default)]
            public int LinkedResourceId
            {
                get { return Owner.LinkedResourceId; }
                set
                {
                    // The owner's setter recomputes Title before OnUpdated is raised.
                    Owner.LinkedResourceId = value;
                    OnUpdated();
                }
            }
        }
    }
}
