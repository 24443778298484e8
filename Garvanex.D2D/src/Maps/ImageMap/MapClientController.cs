/*
 * Turns mouse input from an IUiEventSource into panning, cursor-anchored zooming, hover
 * highlighting and item click events on image map data, and exposes the view as relative pan and
 * zoom values. SetUiEventSource wires the mouse handlers. Press, move and release share _mode,
 * _clicks and the two recorded points, so a press must come before a release for a drag or click
 * to register. Zoom changes are clamped to [MinZoom, MaxZoom]. Timed warn and blink states are set
 * per item and cleared in BeforeUpdate once their end times pass. Each Updated notification raises
 * RelativeViewPortChanged only when the relative view differs from the last one reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.D2D.Maps.ImageMap
{
	// The map data of this generation is named ImageMapData; MapData below means it.
	using MapData = Garvanex.D2D.Maps.ImageMap.ImageMapData;

    public class MapClientController : Controller<MapData>, IMapClientController
    {
        /// <summary>
        /// Move means a single-click left press is dragging the view; None means the pointer is
        /// only tracked for hover.
        /// </summary>
        private enum Mode
        {
            None,
            Move
        }

        /// <summary>
        /// Set when an item gets a warn or blink end time; BeforeUpdate keeps it set while timed
        /// items remain.
        /// </summary>
        private bool _beforeUpdate;
        /// <summary>
        /// Click count of the last left press, read by the release handler to choose between click
        /// and double-click.
        /// </summary>
        private int _clicks;
        private double _maxZoom = 100;
        private Mode _mode;
        private Point _mouseDownPoint;
        private Point _moveStartPoint;
        /// <summary>
        /// Last relative view reported through RelativeViewPortChanged, compared against the
        /// current PtzData after each update.
        /// </summary>
        private PtzData _ptz = new PtzData(0.5, 0.5, 0);
        private IUiEventSource _ui;

        public MapClientController()
        {
            SetData(new MapData());
            ClientSize = new Size(320, 240);
            // Every data update is checked for a view change in MapClientController_Updated.
            Updated += MapClientController_Updated;
        }

        public MapClientController(IUiEventSource ui) : this()
        {
            SetUiEventSource(ui);
        }

        public PtzData PtzData
        {
            // Reads the centre as a fraction of the map size and maps the clamped zoom linearly
            // onto 0..1; with MaxZoom 100, an absolute zoom of 50.5 gives (50.5 - 1) / 99 = 0.5.
            get
            {
                double zoom;
                PtzData result;
                using (LockRead())
                {
                    zoom = _data.RelativeZoom;
                    Helpers.CheckBounds(ref zoom, MinZoom, MaxZoom);
                    result = new PtzData(_data.Center.ToRelative(_data.Size), ToRelative(zoom, MinZoom, MaxZoom));
                }
                return result;
            }
            set
            {
                // Inverse of the getter: relative zoom 0.5 becomes 1 + 99 * 0.5 = 50.5 at MaxZoom
                // 100, and results outside the range are clamped after conversion.
                using (LockWrite())
                {
                    _data.Center = new Point(value.X, value.Y).ToAbsolute(_data.Size);
                    double zoom = ToAbsolute(value.Zoom, MinZoom, MaxZoom);
                    Helpers.CheckBounds(ref zoom, MinZoom, MaxZoom);
                    _data.RelativeZoom = zoom;
                }
            }
        }

        public IUiEventSource UiEventSource
        {
            get { return _ui; }
            set
            {
                // Rewiring happens only on a real change, and a new source starts with no pending
                // drag or click.
                if (!Equals(_ui, value))
                {
                    SetUiEventSource(value);
                    ResetState();
                }
            }
        }

        /// <summary>
        /// Fixed at 1, the zoom that Reset returns to.
        /// </summary>
        public double MinZoom
        {
            get { return 1; }
        }

        public double MaxZoom
        {
            get { return _maxZoom; }
            // Lowering the maximum re-clamps the current zoom, so a map at 80 drops to 50 when
            // MaxZoom becomes 50.
            set
            {
                using (LockWrite())
                {
                    _maxZoom = value;
                    EnsureZoom();
                }
            }
        }

        public Rect RelativeViewPort
        {
            get
            {
                Rect result;
                using (LockRead())
                {
                    result = Data.ViewPort.ToRelative(Data.Size);
                }
                return result;
            }
            set
            {
                using (LockWrite())
                {
                    _data.ViewPort = value.ToAbosolute(Data.Size);
                }
            }
        }

        /// <summary>
        /// The event is raised outside the lock, and only when the relative pan or zoom differs
        /// from the cached _ptz.
        /// </summary>
        private void MapClientController_Updated(object sender, EventArgs e)
        {
            PtzData ptz;
            bool notEqual;
            using (LockRead())
            {
                ptz = PtzData;
                notEqual = !_ptz.Equals(ptz);
                if (!notEqual) return;
                _ptz = ptz;
            }
            OnRelativeViewPortChanged();
        }

        /// <summary>
        /// Linear map of [min, max] onto [0, 1]; ToAbsolute is its inverse.
        /// </summary>
        private static double ToRelative(double value, double min, double max)
        {
            return (value - min) / (max - min);
        }

        private static double ToAbsolute(double value, double min, double max)
        {
            return min + (max - min)*value;
        }

        /// <summary>
        /// Clears drag and click tracking so that a later release cannot finish a drag begun
        /// earlier.
        /// </summary>
        public void ResetState()
        {
            using (LockWrite())
            {
                _mode = Mode.None;
                _mouseDownPoint = new Point();
                _moveStartPoint = new Point();
                _clicks = 0;
            }
        }

        /// <summary>
        /// Returns false when there is no UI source; otherwise copies that source's client size.
        /// </summary>
        public bool Resize()
        {
            if (_ui == null)
            {
                return false;
            }
            ClientSize = _ui.ClientSize.ToSize();
            return true;
        }

        private void SetUiEventSource(IUiEventSource ui)
        {
            // Old handlers are removed first so a replaced source stops driving this controller;
            // passing null only detaches.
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
                // Takes on the new source's size at once instead of waiting for a resize.
                Resize();
            }
        }

        private void _ui_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Zoom and centre are captured before the base call and restored after it, so resizing
        /// keeps the same map point in the middle at the same zoom; EnsureZoom then clamps the
        /// restored zoom.
        /// </summary>
        protected override void SetClientRect(Rect rectangle)
        {
            double zoom = Data.RelativeZoom;
            Point center = Data.Center;
            base.SetClientRect(rectangle);
            Data.RelativeZoom = zoom;
            Data.Center = center;
            EnsureZoom();
        }

        /// <summary>
        /// Each step multiplies by 1.1 and SetZoom clamps the result: 95 becomes 104.5, which is
        /// clamped to 100 at the default MaxZoom.
        /// </summary>
        public void ZoomIn()
        {
            using (LockWrite())
            {
                SetZoom(_data.RelativeZoom*1.1F);
            }
        }

        public void ZoomOut()
        {
            using (LockWrite())
            {
                // At zoom 1.05, dividing by 1.1 gives about 0.95, which is clamped back to MinZoom
                // 1.
                SetZoom(_data.RelativeZoom/1.1F);
            }
        }

        /// <summary>
        /// When CheckBounds returns true the stored zoom is left as it is; otherwise the clamped
        /// value is written back.
        /// </summary>
        private void EnsureZoom()
        {
            double currentValue = _data.RelativeZoom;
            if (Helpers.CheckBounds(ref currentValue, MinZoom, MaxZoom))
            {
                return;
            }
            using (LockWrite())
            {
                _data.RelativeZoom = currentValue;
            }
        }

        public void SetZoom(double zoom)
        {
            using (LockWrite())
            {
                Helpers.CheckBounds(ref zoom, MinZoom, MaxZoom);
                _data.RelativeZoom = zoom;
            }
        }

        /// <summary>
        /// End times only move later: if the item already warns until a later time, a shorter
        /// request leaves it unchanged. Setting _beforeUpdate makes the next BeforeUpdate sweep for
        /// expiries.
        /// </summary>
        public void HighlightItem(MapItem item, double milliseconds)
        {
            using (LockWrite())
            {
                DateTime endTime = DateTime.Now.AddMilliseconds(milliseconds);
                if (!item.WarnEndTime.HasValue || endTime > item.WarnEndTime)
                {
                    item.WarnEndTime = endTime;
                    _beforeUpdate = true;
                }
            }
        }

        /// <summary>
        /// Accepts the base map data type and forwards it to the base class.
        /// </summary>
        public void SetData(Maps.MapData mapData)
        {
            base.SetData(mapData);
        }
        
        /// <summary>
        /// Same extend-only rule as HighlightItem, applied to BlinkEndTime.
        /// </summary>
        public void BlinkItem(MapItem item, double milliseconds)
        {
            using (LockWrite())
            {
                DateTime endTime = DateTime.Now.AddMilliseconds(milliseconds);
                if (!item.BlinkEndTime.HasValue || endTime > item.BlinkEndTime)
                {
                    item.BlinkEndTime = endTime;
                    _beforeUpdate = true;
                }
            }
        }

        /// <summary>
        /// Does nothing unless a timed state was set. Each pass clears end times already reached
        /// for the entries of _data.Items. It keeps _beforeUpdate set while any item had an end
        /// time at the start of the pass, including items cleared in that pass. So for a warn until
        /// time T, a pass after T clears it and returns true, and the following pass returns false.
        /// </summary>
        protected override bool BeforeUpdate()
        {
            if (!_beforeUpdate) return false;
            _beforeUpdate = false;
            DateTime time = DateTime.Now;
            List<MapItem> items = _data.Items.Where(x => x.WarnEndTime != null).ToList();
            if (items.Any())
            {
                foreach (MapItem item in items.Where(x => x.WarnEndTime != null && x.WarnEndTime.Value <= time))
                {
                    item.WarnEndTime = null;
                }
                _beforeUpdate = true;
            }
            items = _data.Items.Where(x => x.BlinkEndTime != null).ToList();
            if (items.Any())
            {
                foreach (MapItem item in items.Where(x => x.BlinkEndTime != null && x.BlinkEndTime.Value <= time))
                {
                    item.BlinkEndTime = null;
                }
                _beforeUpdate = true;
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

        /// <summary>
        /// Clears both timed states; the nested calls take the write lock again inside this one.
        /// </summary>
        public void ResetItem(MapItem item)
        {
            using (LockWrite())
            {
                ResetWarn(item);
                ResetBlink(item);
            }
        }

        [UsedImplicitly]
        public void Reset()
        {
            using (LockWrite())
            {
                // Returns to the minimum zoom of 1 before centring.
                SetZoom(1);
                Center();
            }
        }

        [UsedImplicitly]
        public void ResetItems()
        {
            using (LockWrite(true))
            {
                // Covers every item the data yields, which for ImageMapData includes the
                // background as well as Items.
                foreach (MapItem item in GetData().GetAllItems())
                {
                    ResetItem(item);
                }
            }
        }

        private void _ui_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the control clears the hover flag from every selectable item.
            using (LockWrite(true))
            {
                SetMouseOverItem(null);
            }
        }

        private void _ui_MouseMove(object sender, HandledMouseEventArgs e)
        {
            using (LockWrite(true))
            {
                // While dragging, the screen delta since the previous event is divided by the
                // transform scale to get map units, and the view port is moved by the negated
                // shift. For example, 20 px right at M11 = 2 gives a shift of 10, so MoveViewPort
                // receives -10.
                if (_mode == Mode.Move)
                {
                    Vector shift = new Vector((e.X - _moveStartPoint.X)/_data.Transform.M11,
                        (e.Y - _moveStartPoint.Y)/_data.Transform.M22);
                    // Advancing the start point makes each event apply only its own increment.
                    _moveStartPoint = e.Location.ToPoint();
                    _data.MoveViewPort(-shift);
                }
                else if (_mode == Mode.None)
                {
                    // Without a drag, the topmost selectable item under the cursor gets the hover
                    // flag and all other items lose it.
                    Point screenPoint = e.Location.ToPoint();
                    Point transformedPoint = Helpers.TransformClientPoint(_data, screenPoint);
                    MapItem item = GetItemsByHitPoint(transformedPoint).FirstOrDefault(x => x.IsSelectable);
                    SetMouseOverItem(item);
                }
            }
        }

        /// <summary>
        /// Returns a single item, the first selectable hit in top-down order, or null.
        /// </summary>
        public MapItem GetItemsByHitPoint(double x, double y)
        {
            Point screenPoint = new Point(x, y);
            Point transformedPoint = Helpers.TransformClientPoint(_data, screenPoint);
            var item = GetItemsByHitPoint(transformedPoint).FirstOrDefault(i => i.IsSelectable);
            return item;
        }

        /// <summary>
        /// Sets MouseOver on the matching selectable item and clears it on every other one; null,
        /// or an item that is not selectable, leaves none flagged.
        /// </summary>
        private void SetMouseOverItem(MapItem item)
        {
            foreach (MapItem i in _data.GetAllItems().Where(x => x.IsSelectable))
            {
                if (!ReferenceEquals(i, item))
                {
                    i.Status &= ~ItemStatuses.MouseOver;
                }
                else
                {
                    i.Status = i.Status | ItemStatuses.MouseOver;
                }
            }
        }

        private void _ui_MouseUp(object sender, HandledMouseEventArgs e)
        {
            // Only left-button releases end a drag or produce clicks.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            int clicks = 0;
            MapItem item = null;
            using (LockWrite(true))
            {
                Point screenPoint = e.Location.ToPoint();
                Point transformedPoint = Helpers.TransformClientPoint(_data, screenPoint);
                if (_mode == Mode.Move)
                {
                    // The last segment since the final move event is applied before the drag ends.
                    if (screenPoint != _moveStartPoint)
                    {
                        Vector shift = new Vector((e.X - _moveStartPoint.X)/_data.Transform.M11,
                            (e.Y - _moveStartPoint.Y)/_data.Transform.M22);
                        _data.MoveViewPort(-shift);
                    }
                    _mode = Mode.None;
                }
                // A click counts only when the release lands exactly on the press point; any pixel
                // of movement makes the gesture a pan only.
                if (_mode == Mode.None && screenPoint == _mouseDownPoint)
                {
                    item = GetItemsByHitPoint(transformedPoint).FirstOrDefault(x => x.IsSelectable);
                    clicks = _clicks;
                }
                // Reset on every left release so a stale count cannot reach a later release.
                _clicks = 0;
            }
            // Click events are raised after the lock is released; a press count of 2 or more
            // raises ItemDoubleClicked instead of ItemClicked.
            if (item != null)
            {
                if (clicks <= 1)
                {
                    var arg = new ItemClickedEvenArgs(item);
                    OnItemClicked(arg);
                }
                else
                {
                    var arg = new ItemClickedEvenArgs(item);
                    OnItemDoubleClicked(arg);
                }
            }
        }

        private void _ui_MouseDown(object sender, HandledMouseEventArgs e)
        {
            using (LockWrite(true))
            {
                if (e.Button != MouseButtons.Left)
                {
                    return;
                }
                // Stored for the release handler. Only a single-click press starts a drag, so the
                // second press of a double-click records its point without panning.
                _clicks = e.Clicks;
                Point screenPoint = e.Location.ToPoint();
                Point transformedPoint = Helpers.TransformClientPoint(_data, screenPoint);
                if (_clicks == 1)
                {
                    _mode = Mode.Move;
                    _moveStartPoint = screenPoint;
                }
                _mouseDownPoint = screenPoint;
                // A double-click press over a selectable item is marked handled.
                if (_clicks > 1)
                {
                    MapItem item = GetItemsByHitPoint(transformedPoint).FirstOrDefault(x => x.IsSelectable);
                    if (item != null)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Zooms around the cursor: the map point under the cursor is taken before and after the
        /// zoom, and the view port moves by the difference so that point stays under the cursor. A
        /// delta of zero counts as zooming out.
        /// </summary>
        private void _ui_MouseWheel(object sender, HandledMouseEventArgs e)
        {
            using (LockWrite())
            {
                Point screenPoint = e.Location.ToPoint();
                Point abs1 = Helpers.TransformClientPoint(_data, screenPoint);
                if (e.Delta > 0)
                {
                    ZoomIn();
                }
                else
                {
                    ZoomOut();
                }
                Point abs2 = Helpers.TransformClientPoint(_data, screenPoint);
                Vector abs = abs1 - abs2;
                _data.MoveViewPort(abs);
            }
        }

        #region Events

        public event EventHandler<ItemClickedEvenArgs> ItemClicked;
        public event EventHandler<ItemClickedEvenArgs> ItemDoubleClicked;

        public event EventHandler RelativeViewPortChanged;

        protected virtual void OnItemClicked(ItemClickedEvenArgs e)
        {
            EventHandler<ItemClickedEvenArgs> handler = ItemClicked;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// Items are walked in reverse of GetAllItems order, so the last yielded item is tested
        /// first. The query is lazy and hit-tests only as far as the caller enumerates.
        /// </summary>
        protected virtual IEnumerable<MapItem> GetItemsByHitPoint(Point point)
        {
            IEnumerable<MapItem> items =
                _data.GetAllItems().Reverse().Where(item => item.HitTest(_data, point));
            return items;
        }

        protected virtual void OnItemDoubleClicked(ItemClickedEvenArgs e)
        {
            EventHandler<ItemClickedEvenArgs> handler = ItemDoubleClicked;
            if (handler != null) handler(this, e);
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Detaches from the UI source so it no longer calls into this controller.
                SetUiEventSource(null);
            }
        }

        protected virtual void OnRelativeViewPortChanged()
        {
            var handler = RelativeViewPortChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Exposes the data as the base map data type.
        /// </summary>
        public Maps.MapData GetData()
        {
            return Data;
        }

        #endregion
    }
}
