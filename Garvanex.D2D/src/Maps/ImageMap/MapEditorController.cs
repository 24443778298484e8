/*
 * Turns mouse, wheel, key and resize events from an IUiEventSource into edits of an ImageMapData:
 * panning, zooming around the cursor, selecting, dragging the selected items and dragging handles
 * of the active item. Apart from resize, the handlers do their work under LockWrite. A private
 * Mode, chosen on mouse down, decides what mouse move and mouse up do until the drag ends. The
 * first entry of SelectedItems is the active item, and SyncSelection rewrites every item's Status
 * from that list after each selection change. Edits raise Touched, and adding or removing items
 * also raises ItemsCollectionUpdated.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Rect;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D.Maps.ImageMap {
	// The map data of this generation is named ImageMapData; MapData below means it.
	using MapData = Garvanex.D2D.Maps.ImageMap.ImageMapData;

    public class MapEditorController : Controller<MapData>, IMapEditorController {
        private readonly IUiEventSource _ui;
        /// <summary>
        /// Limits for RelativeZoom, applied by SetZoom and EnsureZoom; the float literals widen to
        /// double.
        /// </summary>
        private readonly double _maxZoom = 100.0f;
        private readonly double _minZoom = 0.1f;
        /// <summary>
        /// The handle grabbed on mouse down; it is only read while the mode is HandleMove.
        /// </summary>
        private HandleType _activeHandleType;
        private Mode _mode = Mode.None;
        /// <summary>
        /// Mouse position in client pixels. Move and ItemMove reset it on every mouse move, so each
        /// event applies only the distance moved since the previous one.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Subscribes to the seven ui events that Dispose later unsubscribes, then starts from
        /// empty map data sized to the ui's client area.
        /// </summary>
        public MapEditorController(IUiEventSource ui) {
            _ui = ui;
            _ui.MouseWheel += _ui_MouseWheel;
            _ui.MouseDown += _ui_MouseDown;
            _ui.MouseUp += _ui_MouseUp;
            _ui.MouseMove += _ui_MouseMove;
            _ui.MouseLeave += _ui_MouseLeave;
            _ui.KeyDown += _ui_KeyDown;
            _ui.Resize += _ui_Resize;
            _data = new MapData();
            ClientSize = _ui.ClientSize.ToSize();
        }

        public IList<MapItem> SelectedItems => _data.SelectedItems;

        private void _ui_Resize(object sender, EventArgs e) {
            ClientSize = _ui.ClientSize.ToSize();
        }

        public Maps.MapData GetData() {
            return _data;
        }

        protected override void SetClientRect(Rectangle rectangle) {
            // remeber zoom and center, because rectangle changing will affect Data.Zoom
            var zoom = Data.RelativeZoom;
            var center = Data.Center;

            // changed widht/height
            base.SetClientRect(rectangle);

            // set last zoom and last center to recalculate
            Data.RelativeZoom = zoom;
            Data.Center = center;
            // The restored zoom may lie outside the limits, so it is clamped last.
            EnsureZoom();
        }

        /// <summary>
        /// When CheckBounds returns true the zoom is left alone; otherwise the value it wrote back
        /// through ref is stored.
        /// </summary>
        private void EnsureZoom() {
            var zoom = _data.RelativeZoom;
            if (Helpers.CheckBounds(ref zoom, _minZoom, _maxZoom)) {
                return;
            }

            // store scale
            using (LockWrite()) {
                _data.RelativeZoom = zoom;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Ctrl is read from the live keyboard state rather than from the event's modifiers.
        /// </summary>
        private void _ui_KeyDown(object sender, KeyEventArgs e) {
            using (LockWrite()) {
                if (e.KeyCode == Keys.A && Garvanex.Infrastructure.Utililities.Keyboard.IsKeyDown(Keys.ControlKey))
                    SelectAll();
                else if (e.KeyCode == Keys.Delete)
                    RemoveSelectedItems();
            }
        }

        /// <summary>
        /// Each selected item is removed from Items, a different list from the one being iterated,
        /// and then the selection is emptied.
        /// </summary>
        public void RemoveSelectedItems() {
            using (LockWrite()) {
                foreach (var mapItem in _data.SelectedItems) {
                    _data.Items.Remove(mapItem);
                }
                _data.SelectedItems.Clear();
                OnItemsCollectionUpdated();
                OnTouched();
            }
        }

        /// <summary>
        /// Passing null matches no item, so every selectable item loses its MouseOver flag.
        /// </summary>
        private void _ui_MouseLeave(object sender, EventArgs e) {
            using (LockWrite(true)) {
                SetMouseOverItem(null);
            }
        }

        private void _ui_MouseMove(object sender, MouseEventArgs e) {
            using (LockWrite(false)) {
                switch (_mode) {
                    // Hovering: the topmost selectable item under the cursor gets MouseOver and
                    // all others lose it.
                    case Mode.None:
                        var mouseLocation = e.Location.ToPoint();
                        var hitPoint = _data.TransformClientPoint(mouseLocation);
                        var mouseOverItem = GetItemsByHitPoint(hitPoint).FirstOrDefault(x => x.IsSelectable);
                        SetMouseOverItem(mouseOverItem);
                        break;
                    case Mode.Move:
                        // Dividing the pixel distance by the transform's scale factors converts it
                        // to map units; for example, 20 px right at M11 = 2 gives 10 units. The
                        // vector is negated, so the viewport shifts opposite to the drag.
                        var moveVector = new Vector(
                                                    (e.X - _startPoint.X) / _data.Transform.M11,
                                                    (e.Y - _startPoint.Y) / _data.Transform.M22);
                        _startPoint = e.Location.ToPoint();
                        _data.MoveViewPort(-moveVector);
                        break;
                    case Mode.ItemMove:
                        var itemMoveVector = new Vector(
                                              (e.X - _startPoint.X) / _data.Transform.M11,
                                              (e.Y - _startPoint.Y) / _data.Transform.M22);
                        _startPoint = e.Location.ToPoint();
                        MoveSelection(itemMoveVector);
                        break;
                    // A handle is placed at the absolute map point under the cursor rather than
                    // moved by an increment. If the selection has emptied, there is no active item
                    // and the drag is cancelled.
                    case Mode.HandleMove:
                        var handlePoint = e.Location.ToPoint();
                        var movePoint = _data.TransformClientPoint(handlePoint);
                        var activeHandleItem = GetActiveItem();
                        if (activeHandleItem == null) {
                            _mode = Mode.None;
                            _activeHandleType = HandleType.None;
                        } else {
                            activeHandleItem.SetHandleLoction(_data, _activeHandleType, movePoint);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies the remaining distance since the last mouse move and ends the drag. Panning
        /// raises no Touched because only the view changed.
        /// </summary>
        private void _ui_MouseUp(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) {
                return;
            }

            using (LockWrite()) {
                if (_mode == Mode.Move) {
                    var moveVector = new Vector(
                                                (e.X - _startPoint.X) / _data.Transform.M11,
                                                (e.Y - _startPoint.Y) / _data.Transform.M22);
                    _data.MoveViewPort(-moveVector);
                    _mode = Mode.None;
                } else if (_mode == Mode.ItemMove) {
                    var itemMoveVector = new Vector(
                                                    (e.X - _startPoint.X) / _data.Transform.M11,
                                                    (e.Y - _startPoint.Y) / _data.Transform.M22);
                    MoveSelection(itemMoveVector);
                    _mode = Mode.None;
                    OnTouched();
                } else if (_mode == Mode.HandleMove) {
                    var handlePoint = e.Location.ToPoint();
                    var movePoint = _data.TransformClientPoint(handlePoint);
                    var activeHandleItem = GetActiveItem();
                    if (activeHandleItem == null) {
                        _mode = Mode.None;
                        _activeHandleType = HandleType.None;
                    } else {
                        activeHandleItem.SetHandleLoction(_data, _activeHandleType, movePoint);
                    }
                    // The handle drag ends whether or not an active item was still present.
                    _mode = Mode.None;
                    _activeHandleType = HandleType.None;
                    OnTouched();
                }
            }
        }

        private void _ui_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button != MouseButtons.Left) {
                return;
            }

            using (LockWrite()) {
                // Only the left Ctrl key turns a click into a selection toggle.
                var isSelectionKeyDown = Garvanex.Infrastructure.Utililities.Keyboard.IsKeyDown(Keys.LControlKey);
                var handlePoint = e.Location.ToPoint();
                var hitPoint = _data.TransformClientPoint(handlePoint);
                _mode = Mode.None;

                // check handles for active item
                var activeItem = GetActiveItem();
                // The active item's handles are tested before any item, so a handle lying over
                // another item still grabs the handle.
                var activeHandleType = activeItem == null ? HandleType.None : activeItem.GetHandleTypeByPoint(_data, hitPoint);

                if (activeHandleType == HandleType.None) {
                    // check any item
                    var item = GetItemsByHitPoint(hitPoint).FirstOrDefault(x => x.IsSelectable);
                    if (item != null) {
                        // A plain click on an unselected item makes it the only selection. A click
                        // on an already selected item keeps the others selected and makes that
                        // item active. Either way the whole selection is dragged.
                        if (!isSelectionKeyDown) {
                            _mode = Mode.ItemMove;
                            if (!_data.SelectedItems.Contains(item)) {
                                ClearSelection();
                                AddRemoveSelection(item);
                            } else {
                                var index = _data.SelectedItems.IndexOf(item);
                                // Index 0 means the item is already active, so nothing is
                                // reordered.
                                if (index == 0) {
                                    _mode = Mode.ItemMove;
                                } else {
                                    SelectItem(item);
                                }
                            }
                        } else {
                            // A Ctrl-click toggles the item's membership in the selection and
                            // starts no drag.
                            _mode = Mode.None;
                            AddRemoveSelection(item);
                        }
                     } else if (!isSelectionKeyDown) {
                        ClearSelection();
                        _mode = Mode.Move;
                    }
                    _startPoint = handlePoint;
                    _activeHandleType = HandleType.None;
                } else {
                    _activeHandleType = activeHandleType;
                    _mode = Mode.HandleMove;
                    _startPoint = handlePoint;
                }
            }
        }

        /// <summary>
        /// Reverses GetAllItems, so items later in that sequence are tested first. The query is
        /// deferred and runs again on each enumeration.
        /// </summary>
        protected virtual System.Collections.Generic.IEnumerable<MapItem> GetItemsByHitPoint(Point point) {
            return from item in _data.GetAllItems().Reverse()
                   where item.HitTest(_data, point)
                   select item;
        }

        /// <summary>
        /// Converts the cursor to map point p before the zoom and p1 after it, then shifts the
        /// viewport by p - p1, so the map point under the cursor stays where it was. For example,
        /// 100 before and 105 after gives a shift of -5.
        /// </summary>
        private void _ui_MouseWheel(object sender, MouseEventArgs e) {
            using (LockWrite()) {
                var pb = e.Location.ToPoint();
                var p = _data.TransformClientPoint(pb);
                if (e.Delta > 0) {
                    ZoomIn();
                } else {
                    ZoomOut();
                }
                var p1 = _data.TransformClientPoint(pb);
                var delta = p - p1;
                _data.MoveViewPort(delta);
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Each wheel step scales the zoom by 1.1, and SetZoom keeps the result within the limits.
        /// </summary>
        public void ZoomIn() {
            using (LockWrite()) {
                SetZoom(_data.RelativeZoom * 1.1);
            }
        }

        public void ZoomOut() {
            using (LockWrite()) {
                SetZoom(_data.RelativeZoom / 1.1f);
            }
        }

        /// <summary>
        /// Stores whatever CheckBounds leaves in zoom; its return value is not needed here.
        /// </summary>
        public void SetZoom(double zoom) {
            using (LockWrite()) {
                Helpers.CheckBounds(ref zoom, _minZoom, _maxZoom);
                _data.RelativeZoom = zoom;
            }
        }

        /// <summary>
        /// Reports whether the client point maps inside the map bounds; it takes no lock.
        /// </summary>
        public bool HitTest(System.Drawing.Point clientPoint) {
            var point = _data.TransformClientPoint(clientPoint.ToPoint());
            return _data.Bounds.Contains(point);
        }

        /// <summary>
        /// Places the item at the map point under the client point, appends it, and makes it the
        /// only and active selection.
        /// </summary>
        public void AddItem(MapItem item, System.Drawing.Point clientPoint) {
            using (LockWrite()) {
                item.Location = _data.TransformClientPoint(clientPoint.ToPoint());
                _data.Items.Add(item);
                ClearSelection();
                SelectItem(item);
                OnItemsCollectionUpdated();
                OnTouched();
            }
        }

        public event EventHandler ItemsCollectionUpdated;

        protected virtual void OnItemsCollectionUpdated() {
            var handler = ItemsCollectionUpdated;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Resets the relative zoom to 1, then recenters.
        /// </summary>
        public void Fit() {
            using (LockWrite()) {
                SetZoom(1);
                Center();
            }
        }

        /// <summary>
        /// Resets the scale vector to 1:1, then recenters.
        /// </summary>
        public void Reset() {
            using (LockWrite()) {
                Data.ScaleVector = new Vector(1, 1);
                Center();
            }
        }

        /// <summary>
        /// Clears every status flag, MouseOver included, until the next mouse move sets it again.
        /// It then marks the first selected item Active and Selected, and the rest Selected only.
        /// </summary>
        protected void SyncSelection() {
            foreach (var mapItem in _data.GetAllItems()) {
                mapItem.Status = ItemStatuses.None;
            }

            if (_data.SelectedItems.Count > 0) {
                _data.SelectedItems[0].Status = ItemStatuses.Active | ItemStatuses.Selected;
            }

            for (var i = 1; i < _data.SelectedItems.Count; i++) {
                _data.SelectedItems[i].Status = ItemStatuses.Selected;
            }
        }

        /// <summary>
        /// Appends only selectable items that are not yet selected, so an existing active item
        /// stays at index 0.
        /// </summary>
        protected void SelectAll() {
            using (LockWrite()) {
                foreach (var item in _data.GetAllItems().Where(item => item.IsSelectable && !_data.SelectedItems.Contains(item))) {
                    _data.SelectedItems.Add(item);
                }
                SyncSelection();
            }
        }

        /// <summary>
        /// A toggled-in item is appended, so it becomes active only when the selection was empty.
        /// Removing the first entry promotes the next one to active.
        /// </summary>
        protected void AddRemoveSelection(MapItem item) {
            if (item == null) {
                return;
            }

            using (LockWrite()) {
                if (_data.SelectedItems.Contains(item)) {
                    _data.SelectedItems.Remove(item);
                } else {
                    _data.SelectedItems.Add(item);
                }
                SyncSelection();
            }
        }


        /// <summary>
        /// Moves an already selected item to index 0 to make it active. An item that is not yet
        /// selected is appended instead, so it is active only if the selection was empty, which is
        /// why AddItem clears the selection first.
        /// </summary>
        protected void SelectItem(MapItem item) {
            using (LockWrite()) {
                var index = _data.SelectedItems.IndexOf(item);
                if (index == 0) {
                    return;
                }

                if (index < 0) {
                    _data.SelectedItems.Add(item);
                } else if (index > 0) {
                    _data.SelectedItems.RemoveAt(index);
                    _data.SelectedItems.Insert(0, item);
                }
                SyncSelection();
            }
        }

        protected void ClearSelection() {
            using (LockWrite()) {
                _data.SelectedItems.Clear();
                SyncSelection();
            }
        }

        private void MoveSelection(Vector delta) {
            using (LockWrite()) {
                // The placement bounds of all selected items are united and clipped to the map
                // bounds. The delta is then limited so that this box cannot leave the map.
                var bounds = _data.SelectedItems.Select(x => x.GetPlacementBounds(_data)).ToList().Union();
                bounds.Intersect(_data.Bounds);
                HelpersD2D.ConstrainDelta(ref delta, bounds, _data.Bounds);

                // Every selected item shifts by the same delta, so their layout relative to one
                // another is kept.
                foreach (var mapItem in _data.SelectedItems) {
                    mapItem.Location = mapItem.Location + delta;
                }
            }
        }

        /// <summary>
        /// The active item is the first selected one, or null when nothing is selected.
        /// </summary>
        public MapItem GetActiveItem() {
            return _data.SelectedItems.Count == 0
                       ? null
                       : _data.SelectedItems[0];
        }

        /// <summary>
        /// Lets callers raise Touched for edits made outside this controller.
        /// </summary>
        public void Touch() {
            OnTouched();
        }

        public event EventHandler Touched;

        protected virtual void OnTouched() {
            var handler = Touched;
            if (handler != null) {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        /// <summary>
        /// Only an explicit dispose unsubscribes the seven handlers, so the ui source stops calling
        /// into this controller.
        /// </summary>
        protected override void Dispose(bool isDisposing) {
            if (!isDisposing) {
                return;
            }
            _ui.MouseWheel -= _ui_MouseWheel;
            _ui.MouseDown -= _ui_MouseDown;
            _ui.MouseUp -= _ui_MouseUp;
            _ui.MouseMove -= _ui_MouseMove;
            _ui.MouseLeave -= _ui_MouseLeave;
            _ui.Resize -= _ui_Resize;
            _ui.KeyDown -= _ui_KeyDown;
        }

        /// <summary>
        /// Sets MouseOver on the given item and clears it on every other selectable item; null
        /// clears it everywhere. Items that are not selectable are left untouched.
        /// </summary>
        private void SetMouseOverItem(MapItem item) {
            foreach (var mapItem in _data.GetAllItems().Where(x => x.IsSelectable)) {
                if (mapItem != item) {
                    mapItem.Status &= ~ItemStatuses.MouseOver;
                    continue;
                }

                mapItem.Status |= ItemStatuses.MouseOver;
            }
        }

        #region Nested type: Mode

        /// <summary>
        /// None means hovering, Move means panning the view, ItemMove means dragging the selection,
        /// and HandleMove means dragging a handle of the active item.
        /// </summary>
        private enum Mode {
            None,
            Move,
            ItemMove,
            HandleMove
        }

        #endregion

    }
}
