/*
 * Wraps one analytics object (a line, zone, rule, counter, portal, data overlay, ROI, ROI region
 * or related resource) as a row for the elements table and its tree. Each constructor fixes the
 * row's kind, overlay type, whether it is drawn and whether it can be cloned. It also stores
 * delegates that read the title, icon and deletability from the wrapped object each time they are
 * asked for. ElementsTable checks CanDelete before deleting, raises its Deleted event, then calls
 * OnDelete. Visibility comes from the parent row when there is one, and is pushed to the overlay
 * item when the object is drawn.
 */
using System;
using CentralServer;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Tools;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors.Elements
{
	internal class Element : PropertyChangedNotifier
	{
		/// <summary>
		/// Evaluated on every CanDelete call; ROI regions defer to their ROI, while data overlays,
		/// ROIs and resource rows always return false.
		/// </summary>
		private readonly Func<bool> _canDelete;
		/// <summary>
		/// Set only by the counter constructor; for every other kind it stays null, so
		/// CheckLinkedResources does nothing.
		/// </summary>
		private readonly Func<bool> _checkLinkedResourcesFunction;
		private readonly Func<ImageType> _getImageType;
		private readonly Func<string> _getTitle;
		/// <summary>
		/// Set only for ROI regions; other kinds have no extra work to do when deleted.
		/// </summary>
		private readonly System.Action _onDelete;

		/// <summary>
		/// The row's own visibility, which the getter ignores whenever Parent is set.
		/// </summary>
		private bool _isVisible = true;

		/// <summary>
		/// The data overlay gets 2, ROI regions 1 and the ROI 0; all other kinds keep 1000.
		/// </summary>
		public int Priority { get; set; } = 1000;

		public Element(GarvanexPolyline polyline)
		{
			Id = polyline.Id;
			ItemType = ItemType.Line;
			VideoOverlayItemType = VideoOverlayItemType.Line;
			Object = polyline;
			_canDelete = () => true;
			IsCloneable = false;
			IsVisual = true;
			PropertiesObject = polyline.GetUiProperties();

			// Read on each access, so a renamed polyline shows its new title without rebuilding
			// the row; HTML tags are escaped so the title shows as text, and a null title stays
			// null.
			_getTitle = () => polyline.Title == null ? null : DxHtmlTools.EscapeHtmlTags(polyline.Title);
			_getImageType = () => ImageType.Line;
		}

		/// <summary>
		/// Constructor with fixed parameters. Need for Fortify.
		/// </summary>
		/// <param name="polygon">GarvanexPolygon object</param>
		public Element(GarvanexPolygon polygon)
		{
			Id = polygon.Id;
			ItemType = ItemType.Zone;
			VideoOverlayItemType = VideoOverlayItemType.Zone;
			Object = polygon;
			_canDelete = () => true;
			IsCloneable = false;
			IsVisual = true;
			PropertiesObject = polygon.GetUiProperties();

			_getTitle = () => polygon.Title == null ? null : DxHtmlTools.EscapeHtmlTags(polygon.Title);
			_getImageType = () => ImageType.Zone;
		}

		public Element(GarvanexRule rule, Element parent)
		{
			Id = rule.Id;
			// Unlike ROI regions and resources, a rule takes its parent id from its own ZoneId
			// rather than from parent.Id.
			ParentId = rule.ZoneId;
			Parent = parent;
			ItemType = ItemType.Rule;
			Object = rule;
			_canDelete = () => true;
			IsCloneable = false;
			IsVisual = false;
			PropertiesObject = rule.GetUiProperties();

			_getTitle = () => rule.Title == null ? null : DxHtmlTools.EscapeHtmlTags(rule.Title);
			_getImageType = () => ImageType.Rule;
		}

		/// <summary>
		/// Constructor with fixed parameters. Need for Fortify.
		/// </summary>
		/// <param name="counter">GarvanexCounter object</param>
		public Element(GarvanexCounter counter)
		{
			// A new GUID is made on each construction, so rebuilding the rows gives the same
			// counter a different Id.
			Id = Guid.NewGuid().ToString();
			ItemType = ItemType.Counter;
			VideoOverlayItemType = VideoOverlayItemType.Counter;
			Object = counter;
			_canDelete = () => true;
			IsCloneable = true;
			IsVisual = true;
			PropertiesObject = counter.GetUiProperties();

			// If the linked resource is not in the session cache, the counter's link is reset to
			// 0, which changes the counter itself; CheckLinkedResources discards the returned
			// flag.
			_checkLinkedResourcesFunction = () =>
			{
				Resource resource = Globals.CurrentSession.DataReader.GetCachedItem<Resource>(counter.LinkedResourceId);
				if (resource == null)
				{
					counter.LinkedResourceId = 0;
				}
				return resource != null;
			};

			_getTitle = () => counter.Title == null ? null : DxHtmlTools.EscapeHtmlTags(counter.Title);
			_getImageType = () => ImageType.Counter;
		}

		/// <summary>
		/// Constructor with fixed parameters. Need for Fortify.
		/// </summary>
		/// <param name="portal">GarvanexPortal object</param>
		public Element(GarvanexPortal portal)
		{
			Id = Guid.NewGuid().ToString();
			ItemType = ItemType.Portal;
			VideoOverlayItemType = VideoOverlayItemType.Portal;
			Object = portal;
			_canDelete = () => true;
			IsCloneable = true;
			IsVisual = true;
			PropertiesObject = portal.GetUiProperties();

			_getTitle = () => portal.Title == null ? null : DxHtmlTools.EscapeHtmlTags(portal.Title);
			_getImageType = () => portal.ImageType;
		}

		/// <summary>
		/// Constructor with fixed parameters. Need for Fortify.
		/// </summary>
		/// <param name="posOutput">GarvanexPosOutput object</param>
		public Element(GarvanexPosOutput posOutput)
		{
			Priority = 2;
			Id = Guid.NewGuid().ToString();
			ItemType = ItemType.PosOutput;
			VideoOverlayItemType = VideoOverlayItemType.PosOverlay;
			Object = posOutput;
			_canDelete = () => false;
			IsCloneable = false;
			IsVisual = true;
			PropertiesObject = posOutput.GetUiProperties();

			// The title comes from a localized resource string rather than from the wrapped
			// object.
			_getTitle = () =>
			{
				string title = Properties.Resources.GarvanexPosOutputUiProperties_Type_Data_overlay;
				return title == null ? null : DxHtmlTools.EscapeHtmlTags(title);
			};
			_getImageType = () => ImageType.PosOutput;
		}

		/// <summary>
		/// Constructor with fixed parameters. Need for Fortify.
		/// </summary>
		/// <param name="roi">GarvanexRoi object</param>
		public Element(GarvanexRoi roi)
		{
			Priority = 0;
			Id = Guid.NewGuid().ToString();
			ItemType = ItemType.Roi;
			VideoOverlayItemType = VideoOverlayItemType.Roi;
			Object = roi;
			_canDelete = () => false;
			IsCloneable = false;
			IsVisual = true;
			PropertiesObject = roi.GetUiProperties();

			// Unlike most kinds, ROI and ROI region titles are returned without HTML escaping.
			_getTitle = () => roi.Title;
			_getImageType = () => ImageType.Roi;
		}

		/// <summary>
		/// Constructor with fixed parameters. Need for Fortify.
		/// </summary>
		/// <param name="vm">VideoAnalyticsViewModel object</param>
		/// <param name="roi">GarvanexRoi object</param>
		/// <param name="roiRegion">GarvanexRoiRegion object</param>
		/// <param name="parent">Element object</param>
		public Element(VideoAnalyticsViewModel vm, GarvanexRoi roi, GarvanexRoiRegion roiRegion, Element parent)
		{
			Priority = 1;
			Id = Guid.NewGuid().ToString();
			ParentId = parent.Id;
			ItemType = ItemType.RoiRegion;
			VideoOverlayItemType = VideoOverlayItemType.RoiRegion;
			Object = roiRegion;
			_canDelete = () => roi.CanRemoveRegion(roiRegion);
			// The region is removed from its ROI first, then the table's bindings are reset so the
			// grid shows the changed list.
			_onDelete = () =>
				{
					roi.RemoveRegion(roiRegion);
					vm.ElementsTable.Items.ResetBindings();
				};
			IsCloneable = false;
			IsVisual = true;
			PropertiesObject = roiRegion.GetUiProperties();

			_getTitle = () => roiRegion.Title;
			_getImageType = () => ImageType.Roi;
		}

		/// <summary>
		/// A resource related to a zone (a counter that counts in it), listed under the zone; it is
		/// not drawn and cannot be deleted here.
		/// </summary>
		public Element(IResource resource, Element parent)
		{
			// No VideoOverlayItemType or PropertiesObject is set, so both keep their default
			// values.
			Id = Guid.NewGuid().ToString();
			ParentId = parent.Id;
			Parent = parent;
			ItemType = ItemType.Resource;
			Object = resource;
			_canDelete = () => false;
			IsCloneable = false;
			IsVisual = false;

			_getTitle = () => resource.Title == null ? null : DxHtmlTools.EscapeHtmlTags(resource.Title);
			_getImageType = () => ImageType.Counter;
		}

		public string Id { get; set; }

		public ImageType ImageType => _getImageType();

		public bool IsCloneable { get; private set; }

		public bool IsVisible
		{
			// A child row always reports its parent's visibility. For example, if the parent is
			// hidden, the child reads false even after being set true. The setter compares against
			// the stored flag, not this getter.
			get => Parent?.IsVisible ?? _isVisible;
			set
			{
				if (Equals(_isVisible, value))
				{
					return;
				}

				_isVisible = value;
				if (IsVisual)
				{
					// Only objects that are VideoOverlayItem instances receive the flag; for
					// others the change stays on this row.
					if (Item != null)
					{
						Item.IsVisible = value;
					}
				}

				RaisePropertyChanged();
			}
		}

		public bool IsVisual { get; }

		public ItemType ItemType { get; }

		public object Object { get; }

		public Element Parent { get; }

		public string ParentId { get; }

		public IUiProperties PropertiesObject { get; }

		public string Title => _getTitle();

		public VideoOverlayItemType VideoOverlayItemType { get; }

		private VideoOverlayItem Item => Object as VideoOverlayItem;

		public void OnDelete()
		{
			_onDelete?.Invoke();
		}

		public bool CanDelete() => _canDelete();

		public void CheckLinkedResources()
		{
			_checkLinkedResourcesFunction?.Invoke();
		}
	}
}
