/*
 * Security-partition shape on a geo map, backed by a CentralServer.MapItem. Initialize sets the
 * MapItem, restores layout from UIData, and must run before the linked-resource properties are
 * used. Like the output type, it derives its title from the linked resource or a numbered default.
 * Its second link names an indicator whose colour the shape uses. The property grid keeps that
 * link and UseIndicatorColor in step, and every setter there calls OnUpdated.
 */
using System;
using System.Linq;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.Controls.CustomRepositoryItem.Generic;
using DevExpress.XtraEditors.Repository;
using Newtonsoft.Json;
using Garvanex.D2D.Maps;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Ui;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Common;
using Garvanex.Shell.Views.DetailViews.Map.Editors.ResourceIdEditor;
using DisplayAttribute = System.ComponentModel.DataAnnotations.DisplayAttribute;
using System.ComponentModel;

namespace Garvanex.Shell.Views.DetailViews.GeoMap.Data
{
	[JsonConverter(typeof(GarvanexLegacyJsonConverter))]
    public class GarvanexSecurityPartition : SecurityPartition, IGarvanexMapObject
    {
        public bool IsCloneable { get; } = true;

        public GarvanexSecurityPartition()
        {
        }

		public GarvanexSecurityPartition(GarvanexSecurityPartition other)
			: base(other)
		{
			DefaultTitle = other.DefaultTitle;
			MapItem = other.MapItem;
			// Title is copied explicitly, so a manually entered title survives cloning.
			Title = other.Title;
		}

		public string DefaultTitle
		{
			get;
			set;
		}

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

		public CentralServer.ICSObject CSObject
		{
			get { return MapItem; }
		}

		public void Initialize(MapData data, CentralServer.MapItem mapItem)
        {
            MapItem = mapItem;
			// Numbered from the count of partitions already in the map; for example, none existing
			// gives number 1.
			DefaultTitle = String.Format(Garvanex.Maps.Properties.Resources.SecurityPartition_DefaultTitle_Format, data.GetAllItems().OfType<SecurityPartition>().Count() + 1);
			UpdateTitle();

            if (!String.IsNullOrWhiteSpace(mapItem.UIData))
                SetUiData(data, mapItem.UIData);

            // Runs after UIData is applied: if indicator colour is off, a stored indicator link
            // such as 7 is reset to 0.
            if (!UseIndicatorColor)
                LinkedResourceId2 = 0;

        }

		public void UpdateCSObject(MapData scene)
		{
			// Must run before saving for layout changes to reach the server object.
			MapItem.UIData = GetUiData(scene);
		}

		public override object Clone()
		{
			return new GarvanexSecurityPartition(this);
		}

		#region Ui properties

		private class GarvanexSecurityPartitionUiProperties : GarvanexUiMapShapeItemProperties<GarvanexSecurityPartition>
		{
			public GarvanexSecurityPartitionUiProperties(GarvanexSecurityPartition owner)
				: base(owner)
			{
			}

			[Category("Appearance")]
			[Display(Name = "GarvanexUiProperties_Title", ResourceType = typeof(Resources), Order = 100)]
			[UsedImplicitly]
			public string Title
			{
				get { return Owner.Title; }
				set
				{
					// A typed title stays until LinkedResourceId is set or Initialize runs again;
					// both recompute Title.
					Owner.Title = value;
					OnUpdated();
				}
			}

			[UsedImplicitly]
			[Category("Appearance")]
			[Display(Name = "GarvanexCameraUiProperties_LinkedIndicator", ResourceType = typeof(Resources), Order = 1700)]
			[EditorControl(typeof(CustomRepositoryItem<IndicatorIdEditor>))]
			public int LinkedResourceId2
			{
				get { return Owner.LinkedResourceId2; }
				set
				{
					Owner.LinkedResourceId2 = value;
					// Picking indicator 5 turns indicator colour on, and picking 0 turns it off.
					Owner.UseIndicatorColor = (value != 0);
					OnUpdated();
				}
			}

			[UsedImplicitly]
			[Category("Appearance")]
			[Display(Name = "Linked resource", Order = 150)]
			[EditorControl(typeof(CustomRepositoryItem<SecurityPartitionIdEditor>))]
			public int LinkedResourceId
			{
				get { return Owner.LinkedResourceId; }
				set
				{
					// The owner's setter recomputes Title, replacing any title typed above.
					Owner.LinkedResourceId = value;
					OnUpdated();
				}
			}
		}

		protected override Garvanex.D2D.IUiProperties CreateUiProperties()
		{
			return new GarvanexSecurityPartitionUiProperties(this);
		}

		#endregion

		private void UpdateTitle()
		{
			// A non-zero link shows the resource's display name; 0 falls back to DefaultTitle.
			Title = MapItem.LinkedResourceId != 0 ? MapItem.LinkedResourceId.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter) : DefaultTitle;
		}
	}
}
