/*
 * Turns mouse, wheel, keyboard and resize events from an IUiEventSource into edits of a
 * GeoMapData: panning the viewport, zooming in whole levels, selecting, moving and reshaping map
 * items, and deleting them. Most changes run inside a LockWrite scope and end with OnTouched, so
 * Touched, ItemsCollectionUpdated, ItemClicked and ItemMouseOver listeners learn of them.
 * GetSceneBuffer hands renderers a clone of the data. The Mode chosen on left mouse-down decides
 * what mouse-move and mouse-up do until the button is released. The first entry of SelectedItems
 * is the active item whose handles can be dragged, and SyncSelection rewrites every item's Status
 * from that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using BruTile;
using Garvanex.D2D.BruTile;
using Garvanex.Infrastructure;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.D2D.Maps.GeoMap
{
    public class GeoMapEditorController : Controller, IMapEditorController
    {
        /// <summary>
        /// Carries the item for ItemClicked and ItemMouseOver; an instance with a null MapItem
        /// tells listeners the pointer is over no attribution.
        /// </summary>
        public class ItemEventArgs : EventArgs
        {
            public MapItem MapItem { get; set; }
        }

        /// <summary>
        /// Drag state set in _ui_MouseDown: Move pans the viewport, ItemMove shifts the selected
        /// items, HandleMove drags one handle of the active item, and None means plain hover
        /// tracking.
        /// </summary>
        private enum Mode
        {
            None,
            Move,
            ItemMove,
            HandleMove
        }

        /// <summary>
        /// Range that SetZoom passes to Helpers.CheckBounds for the relative zoom: 1 to 1,000,000.
        /// </summary>
        private readonly double _maxRelativeZoom = 1000*1000;
        private readonly double _minRelativeZoom = 1;
        private readonly OsmData _osmData = new OsmData();
        private readonly IUiEventSource _ui;
        private HandleType _activeHandleType;
        /// <summary>
        /// Placeholder size; the constructor replaces it with the real client size.
        /// </summary>
        private System.Windows.Rect _clientRect = new System.Windows.Rect(0, 0, 10, 10);
        private GeoMapData _data;
        private GeoMapEditorController.Mode _mode;
        /// <summary>
        /// Client-space position of the last handled mouse event in a drag; Move and ItemMove reset
        /// it on every move, so each delta covers only the latest step.
        /// </summary>
        private System.Windows.Point _startPoint;

        public GeoMapEditorController(IUiEventSource ui)
        {
            _ui = ui;

            _ui.MouseWheel += _ui_MouseWheel;
            _ui.MouseDown += _ui_MouseDown;
            _ui.MouseUp += _ui_MouseUp;
            _ui.MouseMove += _ui_MouseMove;
            _ui.MouseLeave += _ui_MouseLeave;
            _ui.KeyDown += _ui_KeyDown;
            _ui.Resize += _ui_Resize;

            _data = new GeoMapData();
            // Assigned through the property so that ApplyClientRect runs; if the client size is
            // exactly 10 by 10 it matches the placeholder and the setter does nothing.
            ClientRect = new System.Windows.Rect(0, 0, _ui.ClientSize.Width, _ui.ClientSize.Height);
        }

        public GeoMapData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// The setter stores the current center and zoom as HomePosition whenever it is set, to
        /// true or false, so GoTo and Reset return to that view while the position is locked.
        /// </summary>
        public bool LockPosition
        {
            get
            {
                using (LockRead(true))
                {
                    return _data.LockPosition;
                }
            }

            set
            {
                using (LockWrite(false))
                {
                    // The snapshot is taken before the flag changes, reading ZoomLevel through its
                    // getter inside this write scope.
                    _data.HomePosition = new Infrastructure.Ui.GeoPosition {Coordinate = _data.CenterCoordinate, Zoom = ZoomLevel};
                    _data.LockPosition = value;
                }
            }
        }

        public OsmData OsmData
        {
            get { return _osmData; }
        }

        public int ZoomLevel
        {
            get
            {
                using (LockRead(false))
                {
                    return _data.ZoomLevel;
                }
            }

            // ZoomIn, ZoomOut and GoTo all go through this setter, which picks the matching scale
            // through EnsureZoom and then raises Touched.
            set
            {
                using (LockWrite(false))
                {
                    _data.ZoomLevel = value;
                    EnsureZoom();
                    OnTouched();
                }
            }
        }

        public System.Windows.Rect ClientRect
        {
            get
            {
                using (LockRead(false))
                {
                    return _clientRect;
                }
            }

            set
            {
                using (LockWrite(false))
                {
                    // Only a changed rect reaches ApplyClientRect; with no data set, the new rect
                    // is kept for when SetData applies it.
                    if (_clientRect != value)
                    {
                        _clientRect = value;
                        if (_data == null)
                        {
                            return;
                        }
                        ApplyClientRect();
                    }
                }
            }
        }

        public IList<MapItem> SelectedItems
        {
            get { return _data.SelectedItems; }
        }

        public MapData GetData()
        {
            return _data;
        }

        /// <summary>
        /// Iterates SelectedItems while removing from Items, a separate list, then empties the
        /// selection; raises ItemsCollectionUpdated before Touched.
        /// </summary>
        public void RemoveSelectedItems()
        {
            using (LockWrite(false))
            {
                foreach (MapItem item in _data.SelectedItems)
                {
                    _data.Items.Remove(item);
                }
                _data.SelectedItems.Clear();
                OnItemsCollectionUpdated();
                OnTouched();
            }
        }

        /// <summary>
        /// Converts the client pixel to map coordinates and tests it against the map bounds; no
        /// lock is taken here.
        /// </summary>
        public bool HitTest(System.Drawing.Point clientPoint)
        {
            System.Windows.Point pt = Helpers.TransformClientPoint(_data, clientPoint.ToPoint());
            return _data.Bounds.Contains(pt);
        }

        /// <summary>
        /// Places the item at the map point under the cursor and makes it the only selected item,
        /// and so the active one.
        /// </summary>
        public void AddItem(MapItem item, System.Drawing.Point clientPoint)
        {
            using (LockWrite(false))
            {
                item.Location = Helpers.TransformClientPoint(_data, clientPoint.ToPoint());
                _data.Items.Add(item);
                ClearSelection();
                SelectItem(item);
                OnItemsCollectionUpdated();
                OnTouched();
            }
        }

        /// <summary>
        /// Resets the relative zoom to 1, then moves the viewport so its center matches the center
        /// of the map bounds.
        /// </summary>
        public void Fit()
        {
            using (LockWrite(false))
            {
                SetZoom(1);
                Center();
                OnTouched();
            }
        }

        /// <summary>
        /// Both branches of GoTo end at HomePosition: the locked branch ignores the argument, and
        /// the unlocked one is given HomePosition.
        /// </summary>
        [UsedImplicitly]
        public void Reset()
        {
            using (LockWrite(false))
            {
                GoTo(_data.HomePosition);
            }
        }

        public void Touch()
        {
            OnTouched();
        }

        public MapItem GetActiveItem()
        {
            // The active item is the first selected item; null when nothing is selected.
            return _data.SelectedItems.Count == 0 ? null : _data.SelectedItems[0];
        }

        /// <summary>
        /// With LockPosition set, the requested position is ignored and the view returns home. Zoom
        /// is cast to int, so 12.7 gives level 12. Touched is raised by the ZoomLevel setter before
        /// CenterCoordinate is assigned.
        /// </summary>
        public void GoTo(Infrastructure.Ui.GeoPosition position)
        {
            using (LockWrite(false))
            {
                if (_data.LockPosition)
                {
                    ZoomLevel = (int) _data.HomePosition.Zoom;
                    _data.CenterCoordinate = _data.HomePosition.Coordinate;
                }
                else
                {
                    ZoomLevel = (int) position.Zoom;
                    _data.CenterCoordinate = position.Coordinate;
                }
            }
        }

        public event EventHandler<ItemEventArgs> ItemClicked;
        public event EventHandler<ItemEventArgs> ItemMouseOver;
        public event EventHandler ItemsCollectionUpdated;

        /// <summary>
        /// The cast throws InvalidCastException for any MapData that is not a GeoMapData;
        /// ApplyClientRect then applies the current client size to the new data.
        /// </summary>
        public void SetData(MapData data)
        {
            using (LockWrite(false))
            {
                _data = (GeoMapData) data;
                ApplyClientRect();
            }
        }

        /// <summary>
        /// The zoom is passed by ref through Helpers.CheckBounds with the 1 to 1,000,000 range
        /// before being stored, then EnsureZoom snaps the scale to a level.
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

        public event EventHandler Touched;

        /// <summary>
        /// Steps one level through the ZoomLevel setter, which takes LockWrite again inside this
        /// scope.
        /// </summary>
        public void ZoomIn()
        {
            using (LockWrite(false))
            {
                ZoomLevel++;
            }
        }

        public void ZoomOut()
        {
            using (LockWrite(false))
            {
                ZoomLevel--;
            }
        }

        /// <summary>
        /// Toggles membership; null is ignored. Adding appends to the end, so the item becomes
        /// active only when the selection was empty.
        /// </summary>
        protected void AddRemoveSelection(MapItem item)
        {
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

        protected void ClearSelection()
        {
            using (LockWrite(false))
            {
                _data.SelectedItems.Clear();
                SyncSelection();
            }
        }

        /// <summary>
        /// Detaches the same seven handlers the constructor attached and disposes the tile data,
        /// only when called with isDisposing true.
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

        /// <summary>
        /// Items come in reverse GetAllItems order, so the last item in that list is tested first;
        /// this variant tests in client pixels and is used for attributions.
        /// </summary>
        protected virtual IEnumerable<MapItem> GetItemsByClientPoint(System.Windows.Point point)
        {
            return _data.GetAllItems().Reverse().Where(item => item.HitTestClient(_data, point));
        }

        /// <summary>
        /// Same reverse order, but tested in map coordinates; used for selectable items.
        /// </summary>
        protected virtual IEnumerable<MapItem> GetItemsByHitPoint(System.Windows.Point point)
        {
            return _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));
        }

        /// <summary>
        /// Returns a clone of the data, or null when no data is set, taken under a read lock.
        /// </summary>
        protected override ISceneData GetSceneBuffer()
        {
            using (LockRead(false))
            {
                return _data == null ? null : (ISceneData) _data.Clone();
            }
        }

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between check
        /// and call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void OnAttributionClicked(ItemEventArgs e)
        {
            EventHandler<ItemEventArgs> handler = ItemClicked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnItemMouseOver(ItemEventArgs e)
        {
            EventHandler<ItemEventArgs> handler = ItemMouseOver;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnItemsCollectionUpdated()
        {
            EventHandler handler = ItemsCollectionUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected virtual void OnTouched()
        {
            EventHandler handler = Touched;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// After the base update, recomputes the tile extent for the current view.
        /// </summary>
        protected override void OnUpdated()
        {
            base.OnUpdated();
            UpdateSlippyMap();
        }

        /// <summary>
        /// Appends only selectable items that are not yet selected, keeping the existing order, so
        /// the current active item stays first.
        /// </summary>
        protected void SelectAll()
        {
            using (LockWrite(false))
            {
                foreach (MapItem item in _data.GetAllItems().Where(item => item.IsSelectable && !_data.SelectedItems.Contains(item)))
                {
                    _data.SelectedItems.Add(item);
                }
                SyncSelection();
            }
        }

        /// <summary>
        /// Makes the item active by moving it to the front: for [A, B, C], SelectItem(C) gives [C,
        /// A, B]. If it is already first, it returns without SyncSelection; if absent, it is
        /// appended and becomes active only if the list was empty.
        /// </summary>
        protected void SelectItem(MapItem item)
        {
            using (LockWrite(false))
            {
                int index = _data.SelectedItems.IndexOf(item);
                if (index == 0)
                {
                    return;
                }
                if (index < 0)
                {
                    _data.SelectedItems.Add(item);
                }
                else if (index > 0)
                {
                    _data.SelectedItems.RemoveAt(index);
                    _data.SelectedItems.Insert(0, item);
                }
                SyncSelection();
            }
        }

        /// <summary>
        /// Resets every item to None, which also clears MouseOver flags, then marks the first
        /// selected item Active and Selected and the rest Selected. It takes no lock; every caller
        /// here holds LockWrite.
        /// </summary>
        protected void SyncSelection()
        {
            foreach (MapItem item in _data.GetAllItems())
            {
                item.Status = ItemStatuses.None;
            }

            if (_data.SelectedItems.Count > 0)
            {
                _data.SelectedItems[0].Status = ItemStatuses.Active | ItemStatuses.Selected;
            }

            for (int i = 1; i < _data.SelectedItems.Count; i++)
            {
                _data.SelectedItems[i].Status = ItemStatuses.Selected;
            }
        }

        private void _ui_KeyDown(object sender, KeyEventArgs e)
        {
            using (LockWrite(false))
            {
                // Ctrl+A selects all selectable items; Delete removes the selection.
                if ((e.KeyCode == Keys.A) && Keyboard.IsKeyDown(Keys.ControlKey))
                {
                    SelectAll();
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    RemoveSelectedItems();
                }
            }
        }

        /// <summary>
        /// Only the left button starts an interaction. A handle under the active item wins;
        /// otherwise an attribution hit is reported and the topmost selectable item, if any,
        /// decides the selection and mode.
        /// </summary>
        private void _ui_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            using (LockWrite(false))
            {
                // Only the left Control key is checked here.
                bool isCtrlPressed = Keyboard.IsKeyDown(Keys.LControlKey);
                System.Windows.Point clientPoint = e.Location.ToPoint();
                System.Windows.Point hitTestPoint = Helpers.TransformClientPoint(_data, clientPoint);
                _mode = Mode.None;

                MapItem activeItem = GetActiveItem();
                HandleType handleType = activeItem == null ? HandleType.None : activeItem.GetHandleTypeByPoint(_data, hitTestPoint);

                // A handle hit on the active item takes priority over attribution and item hits
                // and starts HandleMove.
                if (handleType == HandleType.None)
                {
                    // Reporting an attribution click does not stop the item selection below.
                    MapItem attribution = GetItemsByClientPoint(clientPoint).FirstOrDefault(x => x is Attribution);
                    if (attribution != null)
                    {
                        OnAttributionClicked(new ItemEventArgs {MapItem = attribution});
                    }

                    MapItem mapItem = GetItemsByHitPoint(hitTestPoint).FirstOrDefault(x => x.IsSelectable);

                    if (mapItem != null)
                    {
                        // Without Ctrl, all three branches end in ItemMove: an unselected item
                        // replaces the selection, the active item is left as it is, and any other
                        // selected item is made active.
                        if (!isCtrlPressed)
                        {
                            _mode = Mode.ItemMove;
                            if (!_data.SelectedItems.Contains(mapItem))
                            {
                                ClearSelection();
                                AddRemoveSelection(mapItem);
                            }
                            else if (_data.SelectedItems.IndexOf(mapItem) == 0)
                            {
                                _mode = Mode.ItemMove;
                            }
                            else
                            {
                                SelectItem(mapItem);
                            }
                        }
                        else
                        {
                            _mode = Mode.None;
                            AddRemoveSelection(mapItem);
                        }
                    }
                    else if (!isCtrlPressed)
                    {
                        ClearSelection();
                        _mode = Mode.Move;
                    }
                    _startPoint = clientPoint;
                    _activeHandleType = HandleType.None;
                }
                else
                {
                    _activeHandleType = handleType;
                    _mode = Mode.HandleMove;
                    _startPoint = clientPoint;
                }
                OnTouched();
            }
        }

        /// <summary>
        /// Clears all hover flags under the lock, then raises ItemMouseOver with a null item after
        /// releasing it.
        /// </summary>
        private void _ui_MouseLeave(object sender, EventArgs e)
        {
            using (LockWrite(false))
            {
                SetMouseOverItem(null);
            }
            OnItemMouseOver(new ItemEventArgs());
        }

        private void _ui_MouseMove(object sender, MouseEventArgs e)
        {
            using (LockWrite(false))
            {
                // Hover tracking: when an attribution is under the cursor, it is reported and the
                // method returns, leaving the items' hover flags as they were.
                switch (_mode)
                {
                    case Mode.None:
                        System.Windows.Point clientPoint = e.Location.ToPoint();
                        System.Windows.Point hitTestPoint = Helpers.TransformClientPoint(_data, clientPoint);

                        MapItem attribution = GetItemsByClientPoint(clientPoint).FirstOrDefault(x => x is Attribution);
                        if (attribution != null)
                        {
                            OnItemMouseOver(new ItemEventArgs {MapItem = attribution});
                            return;
                        }

                        OnItemMouseOver(new ItemEventArgs());

                        MapItem hoverItem = GetItemsByHitPoint(hitTestPoint).FirstOrDefault(x => x.IsSelectable);
                        SetMouseOverItem(hoverItem);
                        break;
                    case Mode.Move:
                        // Pixel movement is divided by the transform's scale to get map units: 20
                        // px with M11 = 4 gives 5. It is negated so the content follows the cursor
                        // while the viewport moves the other way.
                        var delta = new System.Windows.Vector((e.X - _startPoint.X)/_data.Transform.M11, (e.Y - _startPoint.Y)/_data.Transform.M22);
                        _startPoint = e.Location.ToPoint();
                        _data.MoveViewPort(-delta);
                        OnTouched();
                        break;
                    case Mode.ItemMove:
                        // Same conversion without negation, so the selected items follow the
                        // pointer.
                        delta = new System.Windows.Vector((e.X - _startPoint.X)/_data.Transform.M11, (e.Y - _startPoint.Y)/_data.Transform.M22);
                        _startPoint = e.Location.ToPoint();
                        MoveSelection(delta);
                        OnTouched();
                        break;

                    case Mode.HandleMove:
                        System.Windows.Point point = e.Location.ToPoint();
                        System.Windows.Point location = Helpers.TransformClientPoint(_data, point);
                        MapItem editingItem = GetActiveItem();
                        if (editingItem == null)
                        {
                            _mode = Mode.None;
                            _activeHandleType = HandleType.None;
                        }
                        else
                        {
                            // The handle is set to the absolute map point under the cursor, not
                            // moved by a delta.
                            editingItem.SetHandleLoction(_data, _activeHandleType, location);
                        }
                        OnTouched();
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the movement since the last MouseMove, then returns to None; right and middle
        /// button releases are ignored.
        /// </summary>
        private void _ui_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            using (LockWrite(false))
            {
                if (_mode == Mode.Move)
                {
                    var delta = new System.Windows.Vector((e.X - _startPoint.X)/_data.Transform.M11, (e.Y - _startPoint.Y)/_data.Transform.M22);

                    _data.MoveViewPort(-delta);

                    _mode = Mode.None;
                    OnTouched();
                }
                else if (_mode == Mode.ItemMove)
                {
                    var delta = new System.Windows.Vector((e.X - _startPoint.X)/_data.Transform.M11, (e.Y - _startPoint.Y)/_data.Transform.M22);
                    MoveSelection(delta);

                    _mode = Mode.None;
                    OnTouched();
                }
                else if (_mode == Mode.HandleMove)
                {
                    System.Windows.Point point = e.Location.ToPoint();
                    System.Windows.Point location = Helpers.TransformClientPoint(_data, point);
                    MapItem editingItem = GetActiveItem();
                    if (editingItem == null)
                    {
                        _mode = Mode.None;
                        _activeHandleType = HandleType.None;
                    }
                    else
                    {
                        editingItem.SetHandleLoction(_data, _activeHandleType, location);
                    }
                    _mode = Mode.None;
                    _activeHandleType = HandleType.None;
                    OnTouched();
                }
            }
        }

        /// <summary>
        /// Keeps the map point under the cursor fixed: it maps the cursor before and after the zoom
        /// step and shifts the viewport by the difference. A Delta of 0 or less zooms out. Touched
        /// is raised by the zoom step, before the viewport shift.
        /// </summary>
        private void _ui_MouseWheel(object sender, MouseEventArgs e)
        {
            using (LockWrite(false))
            {
                System.Windows.Point clientPt1 = e.Location.ToPoint();
                System.Windows.Point from = Helpers.TransformClientPoint(_data, clientPt1);
                if (e.Delta > 0)
                {
                    ZoomIn();
                }
                else
                {
                    ZoomOut();
                }
                System.Windows.Point clientPt2 = e.Location.ToPoint();
                System.Windows.Point to = Helpers.TransformClientPoint(_data, clientPt2);
                var delta = from - to;
                _data.MoveViewPort(delta);
            }
        }

        private void _ui_Resize(object sender, EventArgs e)
        {
            ClientRect = new System.Windows.Rect(0, 0, _ui.ClientSize.Width, _ui.ClientSize.Height);
        }

        /// <summary>
        /// Saves scale and center before assigning ClientSize and writes them back afterwards, so a
        /// resize keeps the same scale and center point; EnsureZoom then snaps the scale to a
        /// level.
        /// </summary>
        private void ApplyClientRect()
        {
            System.Windows.Vector scale = _data.ScaleVector;
            System.Windows.Point center = _data.Center;
            _data.ClientSize = _clientRect.Size;
            _data.ScaleVector = scale;
            _data.Center = center;
            EnsureZoom();
        }

        /// <summary>
        /// Keeps the viewport size and puts its center on the bounds center: with center (50, 50)
        /// and a 20 by 10 viewport, the origin becomes (40, 45).
        /// </summary>
        private void Center()
        {
            using (LockWrite(false))
            {
                System.Windows.Point pt = _data.Bounds.Center();
                _data.ViewPort = new System.Windows.Rect(pt.X - _data.ViewPort.Width/2, pt.Y - _data.ViewPort.Height/2, _data.ViewPort.Width, _data.ViewPort.Height);
            }
        }

        /// <summary>
        /// A negative level from GetBestZoomLevel leaves the current scale unchanged.
        /// </summary>
        private void EnsureZoom()
        {
            using (LockWrite(false))
            {
                int level = GeoMapData.GetBestZoomLevel(_data);
                if (level < 0)
                {
                    return;
                }
                _data.ScaleVector = GeoMapData.Scales[level];
            }
        }

        /// <summary>
        /// Builds the union of the selected items' placement bounds, clipped to the map bounds, and
        /// lets HelpersD2D.ConstrainDelta adjust the delta by ref against the map bounds. The same
        /// delta is then added to each selected item, so their relative positions are kept.
        /// </summary>
        private void MoveSelection(System.Windows.Vector delta)
        {
            using (LockWrite(false))
            {
                System.Windows.Rect boundingRect = _data.SelectedItems.Select(x => x.GetPlacementBounds(_data)).ToList().Union();
                boundingRect.Intersect(_data.Bounds);
                HelpersD2D.ConstrainDelta(ref delta, boundingRect, _data.Bounds);

                foreach (MapItem item in _data.SelectedItems)
                {
                    item.Location += delta;
                }
            }
        }

        /// <summary>
        /// Compares by reference and looks only at selectable items; passing null clears MouseOver
        /// on all of them.
        /// </summary>
        private void SetMouseOverItem(MapItem item)
        {
            foreach (MapItem mapItem in _data.GetAllItems().Where(x => x.IsSelectable))
            {
                if (!ReferenceEquals(mapItem, item))
                {
                    mapItem.Status &= ~ItemStatuses.MouseOver;
                }
                else
                {
                    mapItem.Status |= ItemStatuses.MouseOver;
                }
            }
        }

        /// <summary>
        /// Returns early while either client dimension is 0. Otherwise it computes the visible
        /// extent and units, picks the nearest BruTile resolution level, and passes the extent and
        /// that level's units per pixel to the tile data.
        /// </summary>
        private void UpdateSlippyMap()
        {
            using (LockRead(false))
            {
                ITileSchema schema = OsmData.TileSchema;
                if (_data.ClientSize.Width.Equals(0) || _data.ClientSize.Height.Equals(0))
                {
                    return;
                }
                Extent extent = OsmData.GetExtent(_data, schema.Extent);
                double units = OsmData.GetUnits(_data, extent);

                string level = global::BruTile.Utilities.GetNearestLevel(schema.Resolutions, units);
                double mapUnitsPerPixel = schema.Resolutions[level].UnitsPerPixel;

                _osmData.UpdateExtent(extent, mapUnitsPerPixel);
            }
        }
    }
}
