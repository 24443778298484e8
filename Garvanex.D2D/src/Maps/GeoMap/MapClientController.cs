/*
 * Turns input from a UI event source into view changes on a geo map. Dragging pans the viewport,
 * the wheel zooms around the cursor, and left clicks on selectable items raise click or
 * double-click events. Center and scale are exposed relative to the map size as PtzData. After
 * each update the controller compares that value with the cached one to raise
 * RelativeViewPortChanged, and it refreshes the OSM tile extent. Highlight and blink end times on
 * items are cleared in BeforeUpdate once they pass. Mouse handlers touch state under the write
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.Infrastructure.Ui;
using Point = System.Windows.Point;

namespace Garvanex.D2D.Maps.GeoMap
{
	// The map data of this generation is named GeoMapData; MapData below means it.
	using MapData = Garvanex.D2D.Maps.GeoMap.GeoMapData;

	public class MapClientController : Controller<MapData>, IMapClientController
	{
		#region Events

		public event EventHandler<ItemClickedEvenArgs> ItemClicked;
		protected virtual void OnItemClicked(ItemClickedEvenArgs e)
		{
			EventHandler<ItemClickedEvenArgs> handler = ItemClicked;
			if (handler != null) handler(this, e);
		}

		/// <summary>
		/// Walks GetAllItems in reverse and lazily, so callers taking the first selectable match
		/// get the last-listed item that contains the map point.
		/// </summary>
		protected virtual IEnumerable<MapItem> GetItemsByHitPoint(System.Windows.Point point)
		{
			return _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));
		}

		public event EventHandler<ItemClickedEvenArgs> ItemDoubleClicked;

		protected virtual void OnItemDoubleClicked(ItemClickedEvenArgs e)
		{
			EventHandler<ItemClickedEvenArgs> handler = ItemDoubleClicked;
			if (handler != null) handler(this, e);
		}

		#endregion

		enum Mode
		{
			None,
			Move
		}

		/// <summary>
		/// Данные о позиции камеры над картой
		/// </summary>
		PtzData _ptz = new PtzData(0.5, 0.5);
			
		/// <summary>
		/// Set when a highlight or blink time is given. BeforeUpdate returns it to ask for further
		/// updates while timed states are pending.
		/// </summary>
		bool _beforeUpdate;
		/// <summary>
		/// Click count of the last left press. MouseUp reads it to choose between a click and a
		/// double-click, then clears it.
		/// </summary>
		int _clicks;
		bool _isAutoResize = false;
		/// <summary>
		/// Move lasts from a single left press until the left release. While in Move, mouse motion
		/// pans instead of hover-testing.
		/// </summary>
		Mode _mode;
		/// <summary>
		/// The down point stays fixed so a release at the same pixel counts as a click. The move
		/// start advances on every move so each pan step uses only the new delta.
		/// </summary>
		Point _mouseDownPoint, _moveStartPoint;
		readonly Garvanex.D2D.BruTile.OsmData _osmData = new BruTile.OsmData();
		IUiEventSource _ui;

		public MapClientController()
		{
			_data = new MapData();
			_clientRect.Size = new System.Windows.Size(320, 240);
		}

		public MapClientController(IUiEventSource ui)
			: this()
		{
			// _raiseUpdated is cleared while handlers are attached, which includes the initial
			// Resize, and set again afterwards.
			_raiseUpdated = false;
			SetUiEventSource(ui);
			_raiseUpdated = true;
		}

		public Garvanex.D2D.BruTile.OsmData OsmData
		{
			get { return _osmData; }
		}

		protected override void OnUpdated()
		{
			base.OnUpdated();
			using (LockRead())
			{
				// The viewport check runs before the tile refresh, and both read data under one
				// read lock.
				UpdateRelativeViewPort();
				UpdateSlippyMap();
			}
		}

		/// <summary>
		/// The changed event is raised only when PtzData differs from the cached _ptz, and only
		/// after the lock is released.
		/// </summary>
		private void UpdateRelativeViewPort()
		{
			PtzData ptzData;
			bool raiseChanged;
			using (LockRead())
			{
				ptzData = PtzData;
				raiseChanged = !_ptz.Equals(ptzData);
				if (!raiseChanged) return;
				_ptz = ptzData;
			}
			OnRelativeViewPortChanged();
		}

		private void UpdateSlippyMap()
		{
			using (LockRead())
			{
				if (_osmData == null) return;
				var tileSchema = BruTile.OsmData.TileSchema;

				// A zero-width or zero-height client area gives no usable extent, so the tile
				// refresh is skipped.
				if (Data.ClientSize.Width.Equals(0) || Data.ClientSize.Height.Equals(0)) return;

				var extent = BruTile.OsmData.GetExtent(Data, tileSchema.Extent);
				var units = BruTile.OsmData.GetUnits(Data, extent);
				// The nearest tile level for the current units per pixel is chosen, and that
				// level's own resolution is passed on as the scale.
				var levelId = global::BruTile.Utilities.GetNearestLevel(tileSchema.Resolutions, units);
				var scale = tileSchema.Resolutions[levelId].UnitsPerPixel;
				_osmData.UpdateExtent(extent, scale);
			}
		}

		public new PtzData PtzData
		{
			get
			{
				double zoom;
				using (LockRead(false))
				{
					zoom = Data.RelativeScale;
					return new PtzData(_data.Center.ToRelative(_data.Size), zoom);
				}
			}
			// Converts the relative center back to absolute map coordinates. EnsureZoom then snaps
			// ScaleVector to an entry of MapData.Scales.
			set
			{
				using (LockWrite())
				{
					Data.Center = new Point(value.X, value.Y).ToAbsolute(Data.Size);
					Data.RelativeScale = value.Zoom;
					EnsureZoom();
				}
			}
		}

		public IUiEventSource UiEventSource
		{
			get { return _ui; }
			set
			{
				// Only a different source rewires handlers and resets drag and click state, so a
				// drag begun on the old source cannot continue.
				if (!object.Equals(_ui, value))
				{
					SetUiEventSource(value);
					ResetState();
				}
			}
		}

		[Infrastructure.Annotations.UsedImplicitly]
		public bool IsAutoResize
		{
			get { return _isAutoResize; }
			set
			{
				// Turning this on resizes at once. Afterwards the UI Resize event keeps the client
				// size in step.
				if (_isAutoResize != value)
				{
					_isAutoResize = value;
					if (_isAutoResize)
						Resize();
				}
			}
		}

		public Rect RelativeViewPort
		{
			get
			{
				using (LockRead())
				{
					return Data.ViewPort.ToRelative(Data.Size);
				}
			}
			set
			{
				using (LockWrite())
				{
					_data.ViewPort = value.ToAbosolute(Data.Size);
				}
			}
		}

		public void ResetState()
		{
			using (LockWrite())
			{
				// Back to idle: no drag, no pending click count.
				_mode = Mode.None;
				_mouseDownPoint = default(Point);
				_moveStartPoint = default(Point);
				_clicks = 0;
			}
		}

		public Boolean Resize()
		{
			// Returns false when no UI is attached. Otherwise the client size is taken from the
			// UI.
			if (_ui == null) return false;
			ClientSize = _ui.ClientSize.ToSize();
			return true;
		}

		private void SetUiEventSource(IUiEventSource ui)
		{
			// The old source is unhooked first so handlers are never attached twice. Passing null
			// only detaches.
			if (_ui != null)
			{
				_ui.MouseWheel -= _ui_MouseWheel;
				_ui.MouseDown -= _ui_MouseDown;
				_ui.MouseUp -= _ui_MouseUp;
				_ui.MouseMove -= _ui_MouseMove;
				_ui.MouseLeave -= _ui_MouseLeave;
				_ui.Resize -= _ui_Resize;
				_ui = null;
			}
			if (ui != null)
			{
				_ui = ui;
				_ui.MouseWheel += _ui_MouseWheel;
				_ui.MouseDown += _ui_MouseDown;
				_ui.MouseUp += _ui_MouseUp;
				_ui.MouseMove += _ui_MouseMove;
				_ui.MouseLeave += _ui_MouseLeave;
				_ui.Resize += _ui_Resize;
				// Attaching always resizes once, whatever IsAutoResize is.
				Resize();
			}
		}

		void _ui_Resize(object sender, EventArgs e)
		{
			if (_isAutoResize)
				Resize();
		}

		protected override void SetClientRect(Rect rectangle)
		{
			// Scale and center are saved across the base resize so the view keeps its scale and
			// center. EnsureZoom then snaps the scale.
			var oldScaleVector = Data.ScaleVector;
			var oldCenter = Data.Center;
			base.SetClientRect(rectangle);
			Data.ScaleVector = oldScaleVector;
			Data.Center = oldCenter;
			EnsureZoom();
		}

		/// <summary>
		/// Настроить масштабирование
		/// </summary>
		private void EnsureZoom()
		{
			using (LockWrite())
			{
				var zoom = MapData.GetBestZoomLevel(Data);
				// A negative level means no best level was found, and the current scale is left as
				// is.
				if (zoom < 0) return;
				Data.ScaleVector = MapData.Scales[zoom];
			}
		}

		/// <summary>
		/// Увеличить масштаб
		/// </summary>
		public void ZoomIn()
		{
			using (LockWrite())
			{
				// Steps one level. Any bounds are left to Data.ZoomLevel.
				ZoomLevel += 1;
			}
		}

		/// <summary>
		/// Уменьшить масштаб
		/// </summary>
		public void ZoomOut()
		{
			using (LockWrite())
			{
				ZoomLevel -= 1;
			}
		}

		public int ZoomLevel
		{
			get
			{
				using (LockRead())
				{
					return Data.ZoomLevel;
				}
			}
			set
			{
				using (LockWrite())
				{
					Data.ZoomLevel = value;
				}
			}
		}

		/// <summary>
		/// Выделить на миллисекунд
		/// </summary>
		public void HighlightItem(MapItem item, double milliseconds)
		{
			using (LockWrite())
			{
				var time = DateTime.Now.AddMilliseconds(milliseconds);
				// Only extends the end time. If a highlight already ends in 5 s, a call with 2000
				// ms leaves it unchanged.
				if (item.WarnEndTime == null || (time > item.WarnEndTime))
				{
					item.WarnEndTime = time;
					_beforeUpdate = true;
				}
			}
		}

		public void BlinkItem(MapItem item, double milliseconds)
		{
			using (LockWrite())
			{
				var time = DateTime.Now.AddMilliseconds(milliseconds);
				if (item.BlinkEndTime == null || (time > item.BlinkEndTime))
				{
					item.BlinkEndTime = time;
					_beforeUpdate = true;
				}
			}
		}

		/// <summary>
		/// Clears expired end times. The flag stays true for any pass that found an item with a
		/// time, so one pass after the last expiry finds none and returns false.
		/// </summary>
		protected override bool BeforeUpdate()
		{
			// сброс выделения
			if (_beforeUpdate)
			{
				_beforeUpdate = false;
				var now = DateTime.Now;
				var list1 = _data.Items.Where(x => x.WarnEndTime != null).ToList();
				if (list1.Any())
				{
					foreach (var mi in list1.Where(x => x.WarnEndTime <= now))
						mi.WarnEndTime = null;
					_beforeUpdate = true;
				}
				var list2 = _data.Items.Where(x => x.BlinkEndTime != null).ToList();
				if (list2.Any())
				{
					foreach (var mi in list2.Where(x=>x.BlinkEndTime <= now))
						mi.BlinkEndTime = null;
					_beforeUpdate = true;
				}
			}
			return _beforeUpdate;
		}

		public void ResetWarn(MapItem item)
		{
			using (LockWrite())
			{
				item.WarnEndTime = null;
			}
		}

		public void ResetBlink(MapItem item)
		{
			using (LockWrite())
			{
				item.BlinkEndTime = null;
			}
		}

		public void ResetItem(MapItem item)
		{
			using (LockWrite())
			{
				// Clears both highlight and blink end times.
				ResetWarn(item);
				ResetBlink(item);
			}
		}

		public bool HitTest(System.Drawing.Point clientPoint)
		{
			// The client point is transformed to map coordinates and tested against the map
			// bounds, edges included.
			var point = Helpers.TransformClientPoint(_data, clientPoint.ToPoint());
			return (point.X >= 0 && point.Y >= 0 && point.X <= _data.Size.Width && point.Y <= _data.Size.Height);
		}

		[Infrastructure.Annotations.UsedImplicitly]
		public void Reset()
		{
			using (LockWrite())
			{
				GoTo(Data.HomePosition);
			}
		}

		public void GoTo(GeoPosition position)
		{
			using (LockWrite())
			{
				Data.CenterCoordinate = position.Coordinate;
				// The zoom is truncated, so 12.7 becomes level 12.
				ZoomLevel = (int)position.Zoom;
			}
		}

		protected void SyncSelection()
		{
			// Every item is set to None first, which also drops MouseOver. The first selected item
			// then becomes Active and Selected, and the others become Selected.
			foreach (var item in _data.GetAllItems())
				item.Status = ItemStatuses.None;
			if (_data.SelectedItems.Count > 0)
				_data.SelectedItems[0].Status = ItemStatuses.Active | ItemStatuses.Selected;
			for (var i = 1; i < _data.SelectedItems.Count; i++)
				_data.SelectedItems[i].Status = ItemStatuses.Selected;
		}

		void _ui_MouseLeave(object sender, EventArgs e)
		{
			using (LockWrite())
			{
				SetMouseOverItem(null);
			}
		}

		void _ui_MouseMove(object sender, HandledMouseEventArgs e)
		{
			using (LockWrite())
			{
				if (_mode == Mode.Move)
				{
					// The pixel delta is divided by the transform scale to get map units. Dragging
					// 20 px right with M11 = 2 gives 10, and the viewport moves by -10 so the
					// content follows the cursor.
					var diff = new Vector(
						(e.X - _moveStartPoint.X) / _data.Transform.M11,
						(e.Y - _moveStartPoint.Y) / _data.Transform.M22);
					_moveStartPoint = e.Location.ToPoint();
					_data.MoveViewPort(-diff);
				}
				else if (_mode == Mode.None)
				{
					var point = e.Location.ToPoint();
					var workPoint = Helpers.TransformClientPoint(_data, point);
					var item =
						GetItemsByHitPoint(workPoint)
							.FirstOrDefault(x => x.IsSelectable);
					SetMouseOverItem(item);
				}
			}
		}

		/// <summary>
		/// Получить первый элемент по координатам
		/// </summary>
		public MapItem GetItemsByHitPoint(double x, double y)
		{
			var point = new System.Windows.Point(x, y);
			var workPoint = Helpers.TransformClientPoint(_data, point);
			var item = GetItemsByHitPoint(workPoint)
							.FirstOrDefault(i => i.IsSelectable);
			return item;
		}

		private void SetMouseOverItem(MapItem item)
		{
			// Only selectable items change. Passing null clears MouseOver on all of them.
			foreach (var mapItem in _data.GetAllItems().Where(x => x.IsSelectable))
			{
				if (mapItem != item)
					mapItem.Status &= ~(ItemStatuses.MouseOver);
				else
					mapItem.Status |= ItemStatuses.MouseOver;
			}
		}

		void _ui_MouseUp(object sender, HandledMouseEventArgs e)
		{
			// Only the left button is handled.
			if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
			var clicks = 0;
			MapItem item = null;
			using (LockWrite())
			{
				var mouseUpPoint = e.Location.ToPoint();
				var workPoint = Helpers.TransformClientPoint(_data, mouseUpPoint);
				if (_mode == Mode.Move)
				{
					// Applies the last drag segment that no MouseMove has applied yet.
					if (mouseUpPoint != _moveStartPoint)
					{
						var diff = new Vector(
							(e.X - _moveStartPoint.X) / _data.Transform.M11,
							(e.Y - _moveStartPoint.Y) / _data.Transform.M22);
						_data.MoveViewPort(-diff);
					}
					_mode = Mode.None;
				}
				// A click is recognised only when the release happens at the exact pixel of the
				// press, and only when not dragging.
				if (_mode == Mode.None && mouseUpPoint == _mouseDownPoint)
				{
					item =
						GetItemsByHitPoint(workPoint)
							.FirstOrDefault(x => x.IsSelectable);
					clicks = _clicks;
				}
				_clicks = 0;
			}
			// The events are raised after the lock is released. A count of 1 or less gives
			// ItemClicked, and more gives ItemDoubleClicked.
			if (item != null)
			{
				if (clicks <= 1)
				{
					var args = new ItemClickedEvenArgs(item);
					OnItemClicked(args);
				}
				else
				{
					var args = new ItemClickedEvenArgs(item);
					OnItemDoubleClicked(args);
				}
			}
		}

		void _ui_MouseDown(object sender, HandledMouseEventArgs e)
		{
			using (LockWrite())
			{
				if (e.Button != System.Windows.Forms.MouseButtons.Left) return;
				_clicks = e.Clicks;
				var mouseDownPoint = e.Location.ToPoint();
				var workPoint = Helpers.TransformClientPoint(_data, mouseDownPoint);
				// Only a single press starts a drag. The second press of a double-click leaves the
				// mode idle.
				if (_clicks == 1)
				{
					_mode = Mode.Move;
					_moveStartPoint = mouseDownPoint;
				}

				_mouseDownPoint = mouseDownPoint;

				if (_clicks > 1)
				{
					var item =
						GetItemsByHitPoint(workPoint)
							.FirstOrDefault(x => x.IsSelectable);

					// On a multi-click over a selectable item the event is marked handled.
					if (item != null)
						e.Handled = true;
				}
			}
		}

		void _ui_MouseWheel(object sender, HandledMouseEventArgs e)
		{
			using (LockWrite())
			{
				var point = e.Location.ToPoint();
				// Records the map point under the cursor before zooming. After zooming, the
				// viewport is shifted by the difference so that same map point stays under the
				// cursor.
				var workPoint1 = Helpers.TransformClientPoint(_data, point);
				// A positive delta zooms in. Zero or negative zooms out.
				if (e.Delta > 0)
					ZoomIn();
				else
					ZoomOut();
				var workPoint2 = Helpers.TransformClientPoint(_data, point);
				var diff = workPoint1 - workPoint2;
				_data.MoveViewPort(diff);
			}
		}

		public event EventHandler RelativeViewPortChanged;

		protected virtual void OnRelativeViewPortChanged()
		{
			var handler = RelativeViewPortChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns the data typed as the base Maps.MapData.
		/// </summary>
		public Maps.MapData GetData()
		{
			return Data;
		}

		public void SetData(MapData mapData)
		{
			base.SetData(mapData);
		}

		[Infrastructure.Annotations.UsedImplicitly]
		public void ResetItems()
		{
			using (LockWrite())
			{
				foreach (var mapItem in GetData().GetAllItems())
					ResetItem(mapItem);
			}
		}

		protected override void Dispose(bool isDisposing)
		{
			// Only explicit disposal detaches UI handlers and disposes the tile data.
			if (!isDisposing) return;
			SetUiEventSource(null);
			_osmData.Dispose();
		}
	}
}
