/*
 * Turns mouse, wheel, keyboard and resize events from an IUiEventSource into edits of an
 * ImageMapData: panning and zooming the view, selecting items, dragging them and dragging an
 * item's handles. A mouse press decides a Mode and records the press position, moves apply
 * incremental deltas for that mode, and release applies the last delta and resets the mode.
 * Selection order matters throughout, because the first entry of SelectedItems is the active item
 * and SyncSelection rewrites every item's Status from that list. Public and event-handler entry
 * points take the write lock and often call other locked members inside it, so the lock is
 * acquired in nested fashion. Renderers get a cloned snapshot of the data through GetSceneBuffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.Infrastructure.Utililities;

using Keyboard = Garvanex.Infrastructure.Utililities.Keyboard;

namespace Garvanex.D2D.Maps.ImageMap
{
    public class ImageMapEditorController : Controller, IMapEditorController
    {
        /// <summary>
        /// Limits for RelativeZoom, enforced by SetZoom and EnsureZoom through Helpers.CheckBounds.
        /// </summary>
        private readonly double _maxZoom = 100;
        private readonly double _minZoom = 1e-1f;

        private readonly IUiEventSource _ui;
        private HandleType _activeHandleType;
        private ImageMapData _data;
        private Rect _clientRect = new Rect(0.0, 0, 10.0, 10.0);

        /// <summary>
        /// Current drag mode, set on left press, consumed by MouseMove and MouseUp, and returned to
        /// None when the drag ends.
        /// </summary>
        private Mode _mode;
        /// <summary>
        /// Last mouse position in raw client pixels, not content coordinates; each move handler
        /// replaces it so the next delta is measured from here.
        /// </summary>
        private Point _startPoint;

        /// <summary>
        /// The handlers subscribed here are the same seven removed in Dispose. The ClientSize
        /// assignment replaces the 10×10 placeholder rectangle and runs ApplyClientRect on the
        /// freshly created data.
        /// </summary>
        public ImageMapEditorController(IUiEventSource ui)
        {
            _ui = ui;
            _ui.MouseWheel += _ui_MouseWheel;
            _ui.MouseDown += _ui_MouseDown;
            _ui.MouseUp += _ui_MouseUp;
            _ui.MouseMove += _ui_MouseMove;
            _ui.MouseLeave += _ui_MouseLeave;
            _ui.KeyDown += _ui_KeyDown;
            _ui.Resize += _ui_Resize;
            _data = new ImageMapData();
            ClientSize = _ui.ClientSize.ToSize();
        }

        /// <summary>
        /// The setter keeps the current X and Y and changes only width and height, going through
        /// ClientRect so the change reaches the data.
        /// </summary>
        public Size ClientSize
        {
            get
            {
                using (LockRead())
                {
                    return _clientRect.Size;
                }
            }
            set
            {
                using (LockWrite())
                {
                    ClientRect = new Rect(_clientRect.X, _clientRect.Y, value.Width, value.Height);
                }
            }
        }

        public ImageMapData Data
        {
            get { return _data; }
        }

        public Rect ClientRect
        {
            get
            {
                using (LockRead())
                {
                    return _clientRect;
                }
            }
            set
            {
                using (LockWrite())
                {
                    // Assigning an equal rectangle does nothing, so repeated Resize events with
                    // the same size cost nothing; ApplyClientRect is skipped while there is no
                    // data.
                    if (_clientRect != value)
                    {
                        _clientRect = value;
                        if (_data != null)
                        {
                            ApplyClientRect();
                        }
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
        /// Items are removed from Items while iterating SelectedItems, a separate list; the
        /// selection is cleared only after all removals.
        /// </summary>
        public void RemoveSelectedItems()
        {
            using (LockWrite())
            {
                foreach (MapItem selectedItem in _data.SelectedItems)
                {
                    _data.Items.Remove(selectedItem);
                }
                _data.SelectedItems.Clear();
                OnItemsCollectionUpdated();
                OnTouched();
            }
        }

        /// <summary>
        /// Maps the client point into content coordinates with the current transform and reports
        /// whether it falls inside the data's Bounds.
        /// </summary>
        public bool HitTest(System.Drawing.Point clientPoint)
        {
            Point p = Helpers.TransformClientPoint(_data, clientPoint.ToPoint());
            return _data.Bounds.Contains(p);
        }

        /// <summary>
        /// The drop point is converted to content coordinates before being stored as the item's
        /// location. Clearing first makes the new item the only, and therefore active, selection,
        /// because SelectItem appends an unselected item at the end.
        /// </summary>
        public void AddItem(MapItem item, System.Drawing.Point clientPoint)
        {
            using (LockWrite())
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
        /// Fit resets the relative zoom to 1, while Reset sets ScaleVector to (1, 1); both then
        /// centre the viewport on Bounds.
        /// </summary>
        public void Fit()
        {
            using (LockWrite())
            {
                SetZoom(1.0);
                Center();
            }
        }

        public void Reset()
        {
            using (LockWrite())
            {
                _data.ScaleVector = new Vector(1, 1);
                Center();
            }
        }

        public void Touch()
        {
            OnTouched();
        }

        public MapItem GetActiveItem()
        {
            if (_data.SelectedItems.Count > 0)
            {
                return _data.SelectedItems[0];
            }
            return null;
        }

        public event EventHandler ItemsCollectionUpdated;

        /// <summary>
        /// The cast requires an ImageMapData; the current client size is then pushed into the new
        /// data.
        /// </summary>
        public void SetData(MapData data)
        {
            using (LockWrite())
            {
                _data = (ImageMapData) data;
                ApplyClientRect();
            }
        }

        /// <summary>
        /// CheckBounds gets zoom by reference with the 0.1 and 100 limits, and whatever value it
        /// leaves is stored.
        /// </summary>
        public void SetZoom(double zoom)
        {
            using (LockWrite())
            {
                Helpers.CheckBounds(ref zoom, _minZoom, _maxZoom);
                _data.RelativeZoom = zoom;
            }
        }

        public event EventHandler Touched;

        /// <summary>
        /// Each step multiplies by 1.1, e.g. 1.0 becomes 1.1; a value such as 95 gives 104.5, which
        /// SetZoom passes through CheckBounds against the 100 limit.
        /// </summary>
        public void ZoomIn()
        {
            using (LockWrite())
            {
                SetZoom(_data.RelativeZoom*1.1);
            }
        }

        /// <summary>
        /// The inverse of ZoomIn: 1.1 divided by 1.1 returns to about 1.0.
        /// </summary>
        public void ZoomOut()
        {
            using (LockWrite())
            {
                SetZoom(_data.RelativeZoom/1.1f);
            }
        }

        /// <summary>
        /// Toggles membership, ignoring null: a selected item is removed and an unselected one is
        /// appended at the end, so it becomes active only when the list was empty.
        /// </summary>
        protected void AddRemoveSelection(MapItem item)
        {
            if (item == null) return;
            using (LockWrite())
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
            using (LockWrite())
            {
                _data.SelectedItems.Clear();
                SyncSelection();
            }
        }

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
        }

        /// <summary>
        /// Items are searched in reverse order of GetAllItems, so the last item listed, the one
        /// drawn on top, is tested first and callers taking the first match pick the topmost.
        /// </summary>
        protected virtual IEnumerable<MapItem> GetItemsByHitPoint(Point point)
        {
            return _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));
        }

        /// <summary>
        /// Rendering receives a clone taken under the read lock, so later edits do not change a
        /// frame being drawn.
        /// </summary>
        protected override ISceneData GetSceneBuffer()
        {
            using (LockRead())
            {
                if (_data == null)
                {
                    return null;
                }
                return (ISceneData) _data.Clone();
            }
        }

        protected virtual void OnItemsCollectionUpdated()
        {
            EventHandler h = ItemsCollectionUpdated;
            if (h != null) h(this, EventArgs.Empty);
        }

        protected virtual void OnTouched()
        {
            EventHandler h = Touched;
            if (h != null) h(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds only selectable items not already selected, so the current active item keeps its
        /// first position.
        /// </summary>
        protected void SelectAll()
        {
            using (LockWrite())
            {
                foreach (
                    MapItem item in
                        _data.GetAllItems().Where(item => item.IsSelectable && !_data.SelectedItems.Contains(item)))
                {
                    _data.SelectedItems.Add(item);
                }
                SyncSelection();
            }
        }

        /// <summary>
        /// Makes item the active selection when it is already selected: index 0 returns without
        /// resyncing, and a later index is moved to the front.
        /// </summary>
        protected void SelectItem(MapItem item)
        {
            using (LockWrite())
            {
                int i = _data.SelectedItems.IndexOf(item);
                if (i == 0)
                {
                    return;
                }
                // An unselected item is appended, not inserted at index 0, so it does not displace
                // the current active item.
                if (i < 0)
                {
                    _data.SelectedItems.Add(item);
                }
                else if (i > 0)
                {
                    _data.SelectedItems.RemoveAt(i);
                    _data.SelectedItems.Insert(0, item);
                }
                SyncSelection();
            }
        }

        /// <summary>
        /// Rebuilds every item's Status from SelectedItems: the first entry gets Selected and
        /// Active, the rest only Selected.
        /// </summary>
        protected void SyncSelection()
        {
            foreach (MapItem item in _data.GetAllItems())
            {
                // This resets all flags, MouseOver included, until the next mouse move sets it
                // again.
                item.Status = ItemStatuses.None;
            }
            if (_data.SelectedItems.Count > 0)
            {
                _data.SelectedItems[0].Status = ItemStatuses.Selected | ItemStatuses.Active;
            }
            for (int i = 1; i < _data.SelectedItems.Count; i++)
            {
                _data.SelectedItems[i].Status = ItemStatuses.Selected;
            }
        }

        private void _ui_KeyDown(object sender, KeyEventArgs e)
        {
            using (LockWrite())
            {
                // Ctrl+A selects all selectable items, and Delete removes the selection.
                if (e.KeyCode == Keys.A && Keyboard.IsKeyDown(Keys.ControlKey))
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
        /// Only the left button starts an interaction. A handle of the active item takes priority
        /// over items under the cursor; otherwise the topmost selectable item decides between
        /// moving, toggling or panning.
        /// </summary>
        private void _ui_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            using (LockWrite())
            {
                bool ctrl = Keyboard.IsKeyDown(Keys.LControlKey);
                Point startPoint = e.Location.ToPoint();
                Point clientPoint = Helpers.TransformClientPoint(_data, startPoint);
                _mode = Mode.None;
                MapItem selectedItem = GetActiveItem();
                // Handle hit testing uses content coordinates, while _startPoint keeps the raw
                // client position.
                HandleType selectedHandle = selectedItem == null ? HandleType.None : selectedItem.GetHandleTypeByPoint(_data, clientPoint);
                if (selectedHandle == HandleType.None)
                {
                    MapItem item = GetItemsByHitPoint(clientPoint).FirstOrDefault(x => x.IsSelectable);
                    if (item != null)
                    {
                        // Without Ctrl, an unselected item replaces the selection, the active item
                        // is simply dragged, and another selected item is promoted to active
                        // before the drag.
                        if (!ctrl)
                        {
                            _mode = Mode.ItemMove;
                            if (!_data.SelectedItems.Contains(item))
                            {
                                ClearSelection();
                                AddRemoveSelection(item);
                            }
                            else if (_data.SelectedItems.IndexOf(item) == 0)
                            {
                                _mode = Mode.ItemMove;
                            }
                            else
                            {
                                SelectItem(item);
                            }
                        }
                        else
                        {
                            // Ctrl-click toggles the item in the selection and starts no drag.
                            _mode = Mode.None;
                            AddRemoveSelection(item);
                        }
                    }
                    else if (!ctrl)
                    {
                        // A plain click on empty space clears the selection and starts panning; a
                        // Ctrl-click on empty space changes nothing.
                        ClearSelection();
                        _mode = Mode.Move;
                    }
                    _startPoint = startPoint;
                    _activeHandleType = HandleType.None;
                }
                else
                {
                    _activeHandleType = selectedHandle;
                    _mode = Mode.HandleMove;
                    _startPoint = startPoint;
                }
            }
        }

        private void _ui_MouseLeave(object sender, EventArgs e)
        {
            using (LockWrite(true))
            {
                SetMouseOverItem(null);
            }
        }

        /// <summary>
        /// With no drag in progress, moving only updates the mouse-over highlight.
        /// </summary>
        private void _ui_MouseMove(object sender, MouseEventArgs e)
        {
            using (LockWrite())
            {
                switch (_mode)
                {
                    case Mode.Move:
                        // Pixel deltas are divided by the transform's scale to get content units,
                        // e.g. a 20 px drag with M11 = 2 is 10 units; the viewport moves by the
                        // negative so the content follows the cursor.
                        var deltaW = new Vector((e.X - _startPoint.X) / _data.Transform.M11, (e.Y - _startPoint.Y) / _data.Transform.M22);
                        _startPoint = e.Location.ToPoint();
                        _data.MoveViewPort(-deltaW);
                        break;
                    case Mode.ItemMove:
                        var deltaV = new Vector((e.X - _startPoint.X) / _data.Transform.M11, (e.Y - _startPoint.Y) / _data.Transform.M22);
                        _startPoint = e.Location.ToPoint();
                        MoveSelection(deltaV);
                        break;
                    case Mode.HandleMove:
                        Point pt = e.Location.ToPoint();
                        Point ptc = Helpers.TransformClientPoint(_data, pt);
                        MapItem activeItem = GetActiveItem();
                        if (activeItem == null)
                        {
                            _mode = Mode.None;
                            _activeHandleType = HandleType.None;
                            break;
                        }
                        // The handle follows the cursor's absolute content position rather than an
                        // accumulated delta.
                        activeItem.SetHandleLoction(_data, _activeHandleType, ptc);
                        break;
                    default:
                        Point pt1 = e.Location.ToPoint();
                        Point ptc1 = Helpers.TransformClientPoint(_data, pt1);
                        MapItem item = GetItemsByHitPoint(ptc1).FirstOrDefault(x => x.IsSelectable);
                        SetMouseOverItem(item);
                        break;
                }
            }
        }

        /// <summary>
        /// Release applies the movement since the last MouseMove and ends the drag; only item and
        /// handle drags raise Touched, panning does not.
        /// </summary>
        private void _ui_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            using (LockWrite())
            {
                if (_mode == Mode.Move)
                {
                    var delta = new Vector((e.X - _startPoint.X)/_data.Transform.M11, (e.Y - _startPoint.Y)/_data.Transform.M22);
                    _data.MoveViewPort(-delta);
                    _mode = Mode.None;
                }
                else if (_mode == Mode.ItemMove)
                {
                    var delta = new Vector((e.X - _startPoint.X)/_data.Transform.M11, (e.Y - _startPoint.Y)/_data.Transform.M22);
                    MoveSelection(delta);
                    _mode = Mode.None;
                    OnTouched();
                }
                else if (_mode == Mode.HandleMove)
                {
                    Point pt = e.Location.ToPoint();
                    Point ptc = Helpers.TransformClientPoint(_data, pt);
                    MapItem activeItem = GetActiveItem();

                    if (activeItem == null)
                    {
                        _mode = Mode.None;
                        _activeHandleType = HandleType.None;
                    }
                    else
                    {
                        activeItem.SetHandleLoction(_data, _activeHandleType, ptc);
                    }
                    _mode = Mode.None;
                    _activeHandleType = HandleType.None;
                    OnTouched();
                }
            }
        }

        /// <summary>
        /// The content point under the cursor is recorded before zooming and recomputed afterwards;
        /// moving the viewport by the difference keeps that point under the cursor, so the zoom is
        /// anchored at the mouse.
        /// </summary>
        private void _ui_MouseWheel(object sender, MouseEventArgs e)
        {
            using (LockWrite())
            {
                Point pt = e.Location.ToPoint();
                Point ptC = Helpers.TransformClientPoint(_data, pt);
                if (e.Delta > 0)
                {
                    ZoomIn();
                }
                else
                {
                    ZoomOut();
                }
                Point loc = Helpers.TransformClientPoint(_data, pt);
                Vector delta = ptC - loc;
                _data.MoveViewPort(delta);
            }
        }

        private void _ui_Resize(object sender, EventArgs e)
        {
            ClientSize = _ui.ClientSize.ToSize();
        }

        /// <summary>
        /// Scale and center are read before the ClientSize assignment and written back after it, so
        /// a resize keeps the current zoom and view center.
        /// </summary>
        private void ApplyClientRect()
        {
            Vector scale = _data.ScaleVector;
            Point center = _data.Center;
            _data.ClientSize = _clientRect.Size;
            _data.ScaleVector = scale;
            _data.Center = center;
            EnsureZoom();
        }

        /// <summary>
        /// Keeps the viewport size and moves it so its centre sits at the centre of Bounds, e.g.
        /// centre (50, 40) with a 20×10 viewport gives a viewport at (40, 35).
        /// </summary>
        private void Center()
        {
            using (LockWrite())
            {
                Point point = _data.Bounds.Center();
                _data.ViewPort = new Rect(point.X - _data.ViewPort.Width/2.0, point.Y - _data.ViewPort.Height/2.0,
                                          _data.ViewPort.Width, _data.ViewPort.Height);
            }
        }

        /// <summary>
        /// When CheckBounds returns true the zoom is left untouched; otherwise the value it
        /// adjusted is written back.
        /// </summary>
        private void EnsureZoom()
        {
            double zoom = _data.RelativeZoom;
            if (Helpers.CheckBounds(ref zoom, _minZoom, _maxZoom))
            {
                return;
            }
            using (LockWrite())
            {
                _data.RelativeZoom = zoom;
            }
        }

        /// <summary>
        /// The selected items' placement bounds are merged into one rectangle clipped to Bounds,
        /// and ConstrainDelta may shrink delta by reference before the same offset is added to
        /// every selected item, so the group keeps its layout.
        /// </summary>
        private void MoveSelection(Vector delta)
        {
            using (LockWrite())
            {
                IList<Rect> rects = _data.SelectedItems.Select(x => x.GetPlacementBounds(_data)).ToList();
                Rect rect = rects.Union();
                rect.Intersect(_data.Bounds);
                HelpersD2D.ConstrainDelta(ref delta, rect, _data.Bounds);
                foreach (MapItem item in _data.SelectedItems)
                {
                    item.Location += delta;
                }
            }
        }

        /// <summary>
        /// Only the MouseOver flag is set on the given item and cleared on the other selectable
        /// items, leaving their selection flags as they are; passing null clears the highlight.
        /// </summary>
        private void SetMouseOverItem(MapItem item)
        {
            foreach (MapItem i in _data.GetAllItems().Where(x => x.IsSelectable))
            {
                if (i != item)
                {
                    i.Status &= ~ItemStatuses.MouseOver;
                }
                else
                {
                    i.Status |= ItemStatuses.MouseOver;
                }
            }
        }

        /// <summary>
        /// Drag states: Move pans the viewport, ItemMove drags the selection, and HandleMove drags
        /// one handle of the active item.
        /// </summary>
        private enum Mode
        {
            None,
            Move,
            ItemMove,
            HandleMove
        }
    }
}
