/*
 * Security-output icon on a geo map, backed by a CentralServer.MapItem. Initialize must run before
 * the linked-resource properties are used, because they read and write MapItem directly.
 * Initialize restores layout from MapItem.UIData, and UpdateCSObject writes the current layout
 * back. The title is the linked resource's display name, or a numbered default when nothing is
 * linked. A nested properties class exposes the editable fields to the property grid.
 */
using System;
using System.Linq;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.Controls.CustomRepositoryItem.Generic;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Common;
using Garvanex.Shell.Views.DetailViews.Map.Editors.ResourceIdEditor;
using DevExpress.XtraEditors.Repository;
using Newtonsoft.Json;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;
using System.ComponentModel;

namespace Garvanex.Shell.Views.DetailViews.GeoMap.Data
{
	[JsonConverter(typeof(GarvanexLegacyJsonConverter))]
    public class GarvanexSecurityOutput : SecurityOutput, IGarvanexMapObject
    {       
        public bool IsCloneable { get; } = true;

        public GarvanexSecurityOutput()
        {
            // Plain literal, not a localized resource.
            StateTitle = "SecurityOutput state";
        }

		public GarvanexSecurityOutput(GarvanexSecurityOutput other)
			: base(other)
		{
			DefaultTitle = other.DefaultTitle;
			// The copy refers to the same MapItem object, so link edits on either instance reach
			// both.
			MapItem = other.MapItem;
		}

		public string DefaultTitle
		{
			get;
			set;
		}

		/// <summary>
		/// Writes through to MapItem and recomputes Title; the second link below does not affect
		/// the title.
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

		public CentralServer.MapItem MapItem
		{
			get;
			private set;
		}

		public void Initialize(MapData data, CentralServer.MapItem mapItem)
        {
            MapItem = mapItem;
			// Numbered from the count of security outputs already in the map; for example, two
			// existing outputs give number 3.
			DefaultTitle = String.Format(Garvanex.Maps.Properties.Resources.SecurityOutput_DefaultTitle_Format, data.GetAllItems().OfType<SecurityOutput>().Count() + 1);
			UpdateTitle();

            // Saved layout is applied only when UIData holds non-blank text.
            if (!String.IsNullOrWhiteSpace(mapItem.UIData))
                SetUiData(data, mapItem.UIData);
        }

		public CentralServer.ICSObject CSObject
		{
			get { return MapItem; }
		}

		/// <summary>
		/// Serializes the current layout into MapItem.UIData; without this call, layout edits are
		/// not stored in the server object.
		/// </summary>
		public void UpdateCSObject(MapData scene)
		{
			MapItem.UIData = GetUiData(scene);
		}

		public override object Clone()
		{
			return new GarvanexSecurityOutput(this);
		}

		#region Ui properties

		/// <summary>
		/// Property-grid adapter: each property reads and writes through Owner.
		/// </summary>
		private class GarvanexGeoSecurityOutputUiProperties : GarvanexUiMapIconItemProperties<GarvanexSecurityOutput>
		{
			public GarvanexGeoSecurityOutputUiProperties(GarvanexSecurityOutput owner)
				: base(owner)
			{
			}

			[UsedImplicitly]
			[Category("Appearance")]
			[Display(Name = "GarvanexSecurityOutputUiProperties_LinkedResource", ResourceType = typeof(Resources), Order = 200)]
			[EditorControl(typeof(CustomRepositoryItem<SecurityOutputIdEditor>))]
			public int LinkedResourceId
			{
				get { return Owner.LinkedResourceId; }
				set { Owner.LinkedResourceId = value; }
			}

			[UsedImplicitly]
			[Category("Appearance")]
			[Display(Name = "GarvanexIndicatorUiProperties_ShowState", ResourceType = typeof(Resources), Order = 1000)]
			[EditorControl(typeof(RepositoryItemCheckEdit), false)]
			public bool ShowState
			{
				get { return Owner.ShowState; }
				set { Owner.ShowState = value; }
			}

			[UsedImplicitly]
			[Category("Appearance")]
			[Display(Name = "GarvanexUiProperties_LinkedChannel", ResourceType = typeof(Resources), Order = 1100)]
			[EditorControl(typeof(CustomRepositoryItem<ChannelIdEditor>))]
			public int LinkedResourceId2
			{
				get { return Owner.LinkedResourceId2; }
				set { Owner.LinkedResourceId2 = value; }
			}

			[Category("Appearance")]
			[Display(Name = "UiProperties_Coordinate", ResourceType = typeof(Resources), Order = 2000)]
			[UsedImplicitly]
			public Garvanex.Infrastructure.Ui.GeoCoordinate Coordinate
			{
				// Converts between the scene Location and a geographic coordinate, using the scene
				// bounds in both directions.
				get { return Garvanex.D2D.Helpers.PointToGeoCoordinate(Owner.Location, Owner.SceneData.Bounds); }
				set
				{
					var point = Garvanex.D2D.Helpers.GeoCoordinateToPoint(value, Owner.SceneData.Bounds);
					Owner.Location = point;
				}
			}
		}

		protected override Garvanex.D2D.IUiProperties CreateUiProperties()
		{
			return new GarvanexGeoSecurityOutputUiProperties(this);
		}

		#endregion

		private void UpdateTitle()
        {
			// For example, a linked id of 12 shows that resource's display name, while 0 falls
			// back to DefaultTitle.
			Title = MapItem.LinkedResourceId != 0 ? MapItem.LinkedResourceId.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter) : DefaultTitle;
        }
	}
}
