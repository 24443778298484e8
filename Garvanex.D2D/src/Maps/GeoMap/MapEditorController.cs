/*
 * Turns mouse, wheel, key and resize events from an injected UI source into edits of a GeoMapData
 * model: panning the viewport, zooming by level, selecting, dragging items and moving item
 * handles, and deleting items. A left mouse down picks a drag mode, each mouse move applies the
 * movement since the last event in that mode, and mouse up applies the final step and returns to
 * None. The selection is an ordered list whose first entry is the active item, and SyncSelection
 * rewrites every item's Status from that list. Most changes run under the base class write lock
 * and end by raising Touched. After each base update, the tile extent is recomputed from the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Garvanex.D2D.BruTile;
using Garvanex.D2D.Maps;
using BruTile;

namespace Garvanex.D2D.Maps.GeoMap
{
	// The map data of this generation is named GeoMapData; MapData below means it.
	using MapData = Garvanex.D2D.Maps.GeoMap.GeoMapData;

	/// <summary>
	/// Map controller that can edit the map.
	/// </summary>
	public class MapEditorController : Controller<MapData>, IMapEditorController
	{
		/// <summary>
		/// Event source whose handlers are attached in the constructor and detached in Dispose.
		/// </summary>
		private readonly IUiEventSource _ui;
		/// <summary>
		/// Tile data owned by this controller; Dispose disposes it.
		/// </summary>
		private readonly OsmData _osmData = new OsmData();

		#region Mode class

		/// <summary>
		/// Drag state chosen on left mouse down; None means the mouse only updates hover
		/// highlighting.
		/// </summary>
		private enum Mode
		{
			None,
			Move,
			ItemMove,
			HandleMove
		}

		#endregion Mode class

		/// <summary>
		/// Handle of the active item being dragged; it is set only when mouse down hits a handle
		/// and is reset to None when that drag ends.
		/// </summary>
		private HandleType _activeHandleType;
		private Mode _mode;
		/// <summary>
		/// Client-coordinate point of the last processed mouse event in a drag; Move and ItemMove
		/// overwrite it on each move so every delta covers only new motion.
		/// </summary>
		private Point _startPoint;
		private MapItem _itemUnderMouse;

		#region Zoom/Scale

		/// <summary>
		/// SetZoom clamps a requested relative zoom into this range, so a request of 0.5 becomes
		/// 1.0.
		/// </summary>
		private double _minRelativeZoom = 1.0; // 1:1
		private double _maxRelativeZoom = 1e6; // 1:1,000,000

		#endregion

		#region Constructors and Disposal

		public MapEditorController(IUiEventSource ui)
		{
			_ui = ui;
			_ui.MouseWheel += _ui_MouseWheel;
			_ui.MouseDown += _ui_MouseDown;
			_ui.MouseUp += _ui_MouseUp;
			_ui.MouseMove += _ui_MouseMove;
			_ui.MouseLeave += _ui_MouseLeave;
			_ui.KeyDown += _ui_KeyDown;
			_ui.Resize += _ui_Resize;
			_data = new MapData();
			// The initial size comes from the UI source; the resize handler repeats this same
			// assignment.
			ClientSize = _ui.ClientSize.ToSize();
		}

		/// <summary>
		/// Each base update is followed by a tile extent refresh, so the tiles follow the current
		/// view.
		/// </summary>
		protected override void OnUpdated()
		{
			base.OnUpdated();
			UpdateSlippyMap();
		}

		#endregion

		#region Map image update


		/// <summary>
		/// Under a read lock, this computes the visible extent in tile schema units, picks the
		/// nearest schema resolution level and passes the extent and that level's units per pixel
		/// to the tile data. A client area of zero width or height returns early, so nothing is
		/// requested for a collapsed control.
		/// </summary>
		void UpdateSlippyMap()
		{
			using (LockRead(false))
			{
				var tileSchema = OsmData.TileSchema;

				// set base image
				var size = Data.ClientSize;
				if (size.Width.Equals(0.0) || Data.ClientSize.Height.Equals(0.0))
				{
					return;
				}
				var extent = OsmData.GetExtent(Data, tileSchema.Extent);

				var units = OsmData.GetUnits(Data, extent);
				// The level's resolution is used instead of the raw units, so the requested tiles
				// match an existing schema level.
				var level = Utilities.GetNearestLevel(tileSchema.Resolutions, units);
				var upp = tileSchema.Resolutions[level].UnitsPerPixel;
				_osmData.UpdateExtent(extent, upp);
			}
		}

		public OsmData OsmData
		{
			get { return _osmData; }
		}

		public IList<MapItem> SelectedItems
		{
			get
			{
				return _data.SelectedItems;
			}
		}

		#endregion

		#region Methods

		void _ui_Resize(object sender, EventArgs e)
		{
			ClientSize = _ui.ClientSize.ToSize();
		}

		/// <summary>
		/// Returns the model through the Maps.MapData type.
		/// </summary>
		public Maps.MapData GetData()
		{
			return _data;
		}

		/// <summary>
		/// The base call can change scale and center. Both are saved and restored, so resizing
		/// keeps the view, and EnsureZoom then snaps the scale to an allowed level.
		/// </summary>
		protected override void SetClientRect(Rect rectangle)
		{
			var scale = Data.ScaleVector;
			var center = Data.Center;
			base.SetClientRect(rectangle);
			Data.ScaleVector = scale;
			Data.Center = center;
			EnsureZoom();
		}

		void _ui_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			using (LockWrite(false))
			{
				// Ctrl+A selects all selectable items and Delete removes the selection; here
				// either Control key counts.
				if (e.KeyCode == System.Windows.Forms.Keys.A
					&&
					Garvanex.Infrastructure.Utililities.Keyboard.IsKeyDown(
						System.Windows.Forms.Keys.ControlKey))
				{
					// Select all
					SelectAll();
				}
				else if (e.KeyCode == System.Windows.Forms.Keys.Delete)
				{
					RemoveSelectedItems();
				}
			}
		}

		/// <summary>
		/// Each selected item is removed from Items, then the selection is emptied.
		/// ItemsCollectionUpdated is raised before Touched.
		/// </summary>
		public void RemoveSelectedItems()
		{
			using (LockWrite(false))
			{
				foreach (var item in _data.SelectedItems)
				{
					_data.Items.Remove(item);
				}
				_data.SelectedItems.Clear();
				OnItemsCollectionUpdated();
				OnTouched();
			}
		}

		/// <summary>
		/// Hover flags are cleared under the lock, but listeners are told about the cleared hover
		/// after the lock is released.
		/// </summary>
		void _ui_MouseLeave(object sender, EventArgs e)
		{
			using (LockWrite(false))
			{
				SetMouseOverItem(null);
			}
			OnItemMouseOver(new ItemEventArgs { MapItem = null });
		}

		/// <summary>
		/// Dispatches on the drag mode set by mouse down.
		/// </summary>
		void _ui_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			using (LockWrite(false))
			{
				switch (_mode)
				{
					case Mode.None:
						{
							var pointClient = e.Location.ToPoint();
							var p = Helpers.TransformClientPoint(_data, pointClient);
							// Attributions are hit-tested in client coordinates. A hit is only
							// reported through ItemMouseOver and leaves the item hover flags as
							// they were.
							var itemAttibutionHit = GetItemsByClientPoint(pointClient).FirstOrDefault(x => x is Attribution);
							if (itemAttibutionHit != null)
							{
								OnItemMouseOver(new ItemEventArgs { MapItem = itemAttibutionHit });
							}
							else
							{
								// Empty args tell listeners no attribution is hovered; the topmost
								// selectable item under the point then gets the hover flag.
								OnItemMouseOver(new ItemEventArgs());
								var item = GetItemsByHitPoint(p).FirstOrDefault(x => x.IsSelectable);
								SetMouseOverItem(item);
							}
						}
						break;
					case Mode.Move:
						{
							// Pixel motion is divided by the transform's scale factors to give
							// model units, so a 10 px drag with M11 = 2 moves 5 units. The
							// viewport moves by -delta, so the content follows the pointer.
							var delta = new Vector(
								(e.X - _startPoint.X) / _data.Transform.M11,
								(e.Y - _startPoint.Y) / _data.Transform.M22);
							// Resetting the start point makes the next move add only the motion
							// since this event.
							_startPoint = e.Location.ToPoint();
							_data.MoveViewPort(-delta);
							OnTouched();
						}
						break;
					case Mode.ItemMove:
						{
							var delta = new Vector(
								(e.X - _startPoint.X) / _data.Transform.M11,
								(e.Y - _startPoint.Y) / _data.Transform.M22);
							_startPoint = e.Location.ToPoint();
							MoveSelection(delta);
							OnTouched();
						}
						break;
					case Mode.HandleMove:
						{
							var pointClient = e.Location.ToPoint();
							var p = Helpers.TransformClientPoint(_data, pointClient);
							// Handles belong to the active item. If the selection has emptied
							// meanwhile, the drag is dropped and the mode returns to None.
							var item = GetActiveItem();
							if (item == null)
							{
								_mode = Mode.None;
								_activeHandleType = HandleType.None;
							}
							else
							{
								item.SetHandleLoction(_data, _activeHandleType, p);
							}
							OnTouched();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Only the left button ends a drag. The last step from _startPoint is applied before the
		/// mode is reset.
		/// </summary>
		void _ui_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				return;
			}
			using (LockWrite(false))
			{
				if (_mode == Mode.Move)
				{
					var delta = new Vector(
						(e.X - _startPoint.X) / _data.Transform.M11,
						(e.Y - _startPoint.Y) / _data.Transform.M22);
					_data.MoveViewPort(-delta);
					_mode = Mode.None;
					OnTouched();
				}
				else if (_mode == Mode.ItemMove)
				{
					var delta = new Vector(
						(e.X - _startPoint.X) / _data.Transform.M11,
						(e.Y - _startPoint.Y) / _data.Transform.M22);
					MoveSelection(delta);
					_mode = Mode.None;
					OnTouched();
				}
				else if (_mode == Mode.HandleMove)
				{
					var pointClient = e.Location.ToPoint();
					var p = Helpers.TransformClientPoint(_data, pointClient);
					var item = GetActiveItem();
					if (item == null)
					{
						_mode = Mode.None;
						_activeHandleType = HandleType.None;
					}
					else
					{
						item.SetHandleLoction(_data, _activeHandleType, p);
					}

					// Mode and handle are reset on both branches, so the handle drag always ends
					// here.
					_mode = Mode.None;
					_activeHandleType = HandleType.None;
					OnTouched();
				}
			}
		}

		#region Events

		public event EventHandler<ItemEventArgs> ItemClicked;

		public event EventHandler<ItemEventArgs> ItemMouseOver;


		#endregion

		/// <summary>
		/// Decides in order: a handle of the active item, then attribution, then the topmost
		/// selectable item, then empty space.
		/// </summary>
		void _ui_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				return;
			}
			using (LockWrite(false))
			{
				// Control key is down
				var isControlPressed = Garvanex.Infrastructure.Utililities.Keyboard.IsKeyDown(System.Windows.Forms.Keys.LControlKey);
				var pointClient = e.Location.ToPoint();
				var p = Helpers.TransformClientPoint(_data, pointClient);
				_mode = Mode.None;

				var activeItem = GetActiveItem();
				// Only the active item's handles are tested. A hit skips item selection and starts
				// a handle drag.
				var activeItemHandleType = activeItem == null ? HandleType.None : activeItem.GetHandleTypeByPoint(_data, p);
				if (activeItemHandleType == HandleType.None)
				{
					// No handle hit
					var itemAttibutionHit = GetItemsByClientPoint(pointClient).FirstOrDefault(x => x is Attribution);
					if (itemAttibutionHit != null)
					{
						// An attribution click raises ItemClicked but does not stop the item
						// selection below.
						OnAttributionClicked(new ItemEventArgs { MapItem = itemAttibutionHit });
					}

					// item hit
					var item = GetItemsByHitPoint(p).FirstOrDefault(x => x.IsSelectable);
					if (item != null)
					{
						//handle item selection

						if (!isControlPressed)
						{
							// Without Ctrl, clicking an unselected item makes it the only
							// selection. Clicking a selected item that is not first moves it to
							// the front, making it active, and the whole selection is dragged
							// together.
							_mode = Mode.ItemMove;
							if (!_data.SelectedItems.Contains(item))
							{
								ClearSelection();
								AddRemoveSelection(item);
							}
							else
							{
								// Already in the selection
								// Multi-select
								var index = _data.SelectedItems.IndexOf(item);
								if (index == 0)
								{
									// We want don't have to sync the selection.
									_mode = Mode.ItemMove;
								}
								else
								{
									// Set the selected item to front and start the dragging process
									SelectItem(item);
								}
							}

						}
						else
						{
							//if already selected, deselect
							_mode = Mode.None;
							// With Ctrl, the item is toggled in or out of the selection and no
							// drag starts.
							AddRemoveSelection(item);
						}
					}
					else if (!isControlPressed)
					{
						// Not with the ctrl-key
						ClearSelection();
						// Clicking empty space without Ctrl clears the selection and starts
						// panning. With Ctrl, the mode stays None and the selection is unchanged.
						_mode = Mode.Move;
					}
					_startPoint = pointClient;
					_activeHandleType = HandleType.None;
				}
				else
				{
					_activeHandleType = activeItemHandleType;
					_mode = Mode.HandleMove; // handle selected
					_startPoint = e.Location.ToPoint();
				}
				OnTouched();
			}
		}

		/// <summary>
		/// Items are reversed so the last one in GetAllItems order is tested first; callers take
		/// the first match as the topmost. The query is lazy and runs when enumerated.
		/// </summary>
		protected virtual IEnumerable<MapItem> GetItemsByHitPoint(Point point)
		{
			return _data
				.GetAllItems()
				.Reverse()
				.Where(item => item.HitTest(_data, point));
		}

		/// <summary>
		/// Same ordering as above, but tested in client coordinates; used for attributions.
		/// </summary>
		protected virtual IEnumerable<MapItem> GetItemsByClientPoint(Point point)
		{
			return _data
				.GetAllItems()
				.Reverse()
				.Where(item => item.HitTestClient(_data, point));
		}

		/// <summary>
		/// Zooms about the cursor. The map point under the cursor is taken before and after the
		/// zoom, and the viewport moves by the difference, so that point stays under the cursor;
		/// before (100,50) and after (90,45) moves by (10,5). A positive wheel delta zooms in one
		/// level, and zero or negative zooms out.
		/// </summary>
		void _ui_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			using (LockWrite(false))
			{
				var pointClient = e.Location.ToPoint();
				var before = Helpers.TransformClientPoint(_data, pointClient);

				if (e.Delta > 0)
				{
					ZoomIn();
				}
				else
				{
					ZoomOut();
				}

				var after = Helpers.TransformClientPoint(_data, pointClient);
				var delta = before - after;
				_data.MoveViewPort(delta);
			}
		}

		/// <summary>
		/// Snaps ScaleVector to the best entry of MapData.Scales; a negative index leaves the scale
		/// as it is.
		/// </summary>
		private void EnsureZoom()
		{
			using (LockWrite(false))
			{
				// Keep the zoom between the limits
				var index = MapData.GetBestZoomLevel(Data);
				if (index < 0)
				{
					return;
				}
				Data.ScaleVector = MapData.Scales[index];
			}
		}

		public int ZoomLevel
		{
			get
			{
				using (LockRead(false))
				{
					return Data.ZoomLevel;
				}
			}
			// The setter raises Touched after changing the level.
			set
			{
				using (LockWrite(false))
				{
					Data.ZoomLevel = value;
					OnTouched();
				}
			}
		}

		/// <summary>
		/// One level per call; the ZoomLevel setter raises Touched.
		/// </summary>
		public void ZoomIn()
		{
			using (LockWrite(false))
			{
				ZoomLevel += 1;
			}
		}

		public void ZoomOut()
		{
			using (LockWrite(false))
			{
				ZoomLevel -= 1;
			}
		}

		/// <summary>
		/// Order matters: clamp, set the relative zoom, then snap the scale to an allowed level.
		/// </summary>
		public void SetZoom(double zoom)
		{
			using (LockWrite(false))
			{
				Helpers.CheckBounds(ref zoom, _minRelativeZoom, _maxRelativeZoom);
				_data.RelativeZoom = zoom;
				EnsureZoom();
				OnTouched();
			}
		}

		/// <summary>
		/// Is the client point a hit to the image.
		/// </summary>
		/// <param name="clientPoint">Client point in point coordinates</param>
		/// <returns>Is the client point a hit to the image</returns>
		public bool HitTest(System.Drawing.Point clientPoint)
		{
			// The client point is converted to map coordinates and checked against the map bounds;
			// no lock is taken.
			var point = Helpers.TransformClientPoint(_data, clientPoint.ToPoint());
			return _data.Bounds.Contains(point);
		}

		/// <summary>
		/// Add a map item to the controllers data using a client point as
		/// location.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="clientPoint"></param>
		/// <remarks>
		/// Item location will be transformed to map coordinates
		/// </remarks>
		public void AddItem(MapItem item, System.Drawing.Point clientPoint)
		{
			using (LockWrite(false))
			{
				var point = clientPoint.ToPoint();
				// The client point is converted to map coordinates before the item is added. After
				// the selection is cleared, SelectItem makes the new item the only and active
				// selection.
				item.Location = Helpers.TransformClientPoint(_data, point);
				_data.Items.Add(item);
				ClearSelection();
				SelectItem(item);
				OnItemsCollectionUpdated();
				OnTouched();
			}
		}

		public event EventHandler ItemsCollectionUpdated;

		/// <summary>
		/// Raised after items are added or removed.
		/// </summary>
		protected virtual void OnItemsCollectionUpdated()
		{
			var handler = ItemsCollectionUpdated;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}


		/// <summary>
		/// Fit the map to the control.
		/// </summary>
		public void Fit()
		{
			using (LockWrite(false))
			{
				// Relative zoom 1 is the lower clamp limit, so the map is shown at its widest
				// before centering.
				SetZoom(1);
				Center();
				OnTouched();
			}
		}

		/// <summary>
		/// Reset the map to its home position
		/// </summary>
		[Garvanex.Infrastructure.Annotations.UsedImplicitly]
		public void Reset()
		{
			using (LockWrite(false))
			{
				GoTo(Data.HomePosition);
			}
		}

		/// <summary>
		/// Go to a position in the map
		/// </summary>
		/// <param name="position"></param>
		/// <remarks>
		/// If Data.LockPosition is set (lock = true), the position
		/// will not be applied but the home position will be applied 
		/// instead.
		/// </remarks>
		public void GoTo(Garvanex.Infrastructure.Ui.GeoPosition position)
		{
			using (LockWrite(false))
			{
				// With a locked position, the requested position is ignored and the home position
				// is applied.
				if (Data.LockPosition)
				{
					// It's not possible to alter the map position.
					Data.CenterCoordinate = Data.HomePosition.Coordinate;
					// The cast truncates, so a zoom of 12.7 becomes level 12.
					ZoomLevel = (int)Data.HomePosition.Zoom;
				}
				else
				{
					Data.CenterCoordinate = position.Coordinate;
					ZoomLevel = (int)position.Zoom;
				}
				EnsureZoom();
			}
		}

		public bool LockPosition
		{
			get
			{
				using (LockRead(true))
				{
					return Data.LockPosition;
				}
			}
			set
			{
				using (LockWrite(false))
				{
					// The current center and zoom are stored as home before the flag is set, so
					// locking freezes the present view. Setting the flag to false also overwrites
					// home.
					Data.HomePosition = new Garvanex.Infrastructure.Ui.GeoPosition { Coordinate = Data.CenterCoordinate, Zoom = ZoomLevel };
					Data.LockPosition = value;
				}
			}
		}

		#region Selection

		/// <summary>
		/// Sync the selection states of the map items.
		/// </summary>
		protected void SyncSelection()
		{
			// Setting none on all items
			foreach (var item in _data.GetAllItems())
			{
				// Assigning None also clears MouseOver flags; hover is set again on the next mouse
				// move.
				item.Status = ItemStatuses.None;
			}
			// The first selected item is the active one and carries both flags.
			if (_data.SelectedItems.Count > 0)
			{
				// Activating the first item
				_data.SelectedItems[0].Status = ItemStatuses.Active | ItemStatuses.Selected;
			}
			// Other items are selected
			for (var i = 1; i < _data.SelectedItems.Count; i++)
			{
				_data.SelectedItems[i].Status = ItemStatuses.Selected;
			}
		}

		protected void SelectAll()
		{
			using (LockWrite(false))
			{
				// Selectable items not yet selected are appended, so the existing order and the
				// active item are kept.
				foreach (var item in _data.GetAllItems().Where(item => item.IsSelectable && !_data.SelectedItems.Contains(item)))
				{
					_data.SelectedItems.Add(item);
				}
				SyncSelection();
			}
		}

		/// <summary>
		/// Add to or remove from the selected items
		/// </summary>
		/// <param name="item"></param>
		protected void AddRemoveSelection(MapItem item)
		{
			// A null item is ignored. Removing the first entry makes the next one active.
			if (item == null)
			{
				return;
			}
			using (LockWrite(false))
			{
				if (_data.SelectedItems.Contains(item))
				{
					_data.SelectedItems.Remove(item);
				}
				else
				{
					_data.SelectedItems.Add(item);
				}
				SyncSelection();
			}
		}

		/// <summary>
		/// Select the item and make it active
		/// </summary>
		/// <param name="item"></param>
		protected void SelectItem(MapItem item)
		{
			using (LockWrite(false))
			{
				// Index 0 means already active, and nothing changes. An item not in the list is
				// appended, so it becomes active only if the selection was empty.
				var index = _data.SelectedItems.IndexOf(item);
				if (index == 0)
				{
					// It's already active; no need for update...
					return;
				}
				if (index < 0)
				{
					_data.SelectedItems.Add(item);
				}
				else if (index > 0)
				{
					// Move the item from index to position 0
					_data.SelectedItems.RemoveAt(index);
					_data.SelectedItems.Insert(0, item);
				}
				SyncSelection();
			}
		}

		protected void ClearSelection()
		{
			using (LockWrite(false))
			{
				_data.SelectedItems.Clear();
				SyncSelection();
			}
		}

		/// <summary>
		/// Move selection in a direction
		/// </summary>
		/// <param name="delta">Movement in model coordinates</param>
		private void MoveSelection(Vector delta)
		{
			using (LockWrite(false))
			{
				// The combined placement bounds of the selection and the map bounds go to
				// ConstrainDelta, which can shorten the delta before every selected item is moved
				// by it.
				var overallBounds =
					_data.SelectedItems.Select(x => x.GetPlacementBounds(_data)).ToList().Union();
				overallBounds.Intersect(_data.Bounds);
				HelpersD2D.ConstrainDelta(ref delta, overallBounds, _data.Bounds);
				foreach (var mapItem in _data.SelectedItems)
				{
					mapItem.Location += delta;
				}
			}
		}

		/// <summary>
		/// Return the active item
		/// </summary>
		/// <returns>The active item, null of none</returns>
		public MapItem GetActiveItem()
		{
			// The active item is the first selected entry; null when nothing is selected.
			return (_data.SelectedItems.Count == 0) ? null : _data.SelectedItems[0];
		}

		#endregion

		#region Touched

		/// <summary>
		/// Lets outside callers raise Touched to request a redraw.
		/// </summary>
		public void Touch()
		{
			OnTouched();
		}

		public event EventHandler Touched;

		/// <summary>
		/// Raised after view, selection or item changes.
		/// </summary>
		protected virtual void OnTouched()
		{
			var handler = Touched;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Disposal

		/// <summary>
		/// Runs only when disposing: it detaches every handler attached in the constructor and
		/// disposes the tile data.
		/// </summary>
		protected override void Dispose(bool isDisposing)
		{
			if (!isDisposing)
			{
				return;
			}
			_ui.MouseWheel -= _ui_MouseWheel;
			_ui.MouseDown -= _ui_MouseDown;
			_ui.MouseUp -= _ui_MouseUp;
			_ui.MouseMove -= _ui_MouseMove;
			_ui.MouseLeave -= _ui_MouseLeave;
			_ui.Resize -= _ui_Resize;
			_ui.KeyDown -= _ui_KeyDown;
			_osmData.Dispose();
		}

		#endregion

		#region SetMouseOverItem

		/// <summary>
		/// Only selectable items are visited. The given item gets the MouseOver flag and all others
		/// lose it; a null item clears it everywhere. Other status flags are kept.
		/// </summary>
		void SetMouseOverItem(MapItem item)
		{
			foreach (
				var mapItem in
					_data.GetAllItems().Where(x => x.IsSelectable))
			{
				if (mapItem != item)
				{
					// Remove the mouse over
					mapItem.Status &= ~ItemStatuses.MouseOver;
				}
				else
				{
					mapItem.Status = mapItem.Status | ItemStatuses.MouseOver;
				}
			}
		}

		#endregion

		#region Raising Events

		/// <summary>
		/// Attribution clicks are reported through the ItemClicked event.
		/// </summary>
		protected virtual void OnAttributionClicked(ItemEventArgs e)
		{
			var handler = ItemClicked;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		protected virtual void OnItemMouseOver(ItemEventArgs e)
		{
			var handler = ItemMouseOver;
			if (handler != null)
			{
				handler(this, e);
			}
		}

		#endregion

		#region ItemEventArgs Class

		/// <summary>
		/// A null MapItem means no item is involved, as when the mouse leaves the control.
		/// </summary>
		public class ItemEventArgs : EventArgs
		{
			public MapItem MapItem { get; set; }
		}

		#endregion

		#endregion
	}
}
