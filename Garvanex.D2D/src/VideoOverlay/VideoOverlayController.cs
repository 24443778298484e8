/*
 * Turns mouse and keyboard input on the video view into edits of the overlay items held in the
 * controller's data. All coordinates are first converted from client pixels to scene points. A
 * left press starts either a vertex drag on the selected item or a whole-item drag on the item
 * hit, and movement events apply it. Every move is clipped so the item, or the dragged vertex,
 * stays inside the data bounds. Release or Delete raises Touched, and changing the selection by
 * click raises SelectionChanged. The public methods make the same edits under the write lock and
 * request a redraw afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// Edits the shapes over the video: a click selects the top item under the cursor, dragging
    /// moves it (kept inside the frame), dragging a vertex of the selected item reshapes it, Del
    /// removes it. Touched is raised after each change made with the mouse or keyboard.
    /// </summary>
    public class VideoOverlayController : Controller<VideoOverlayData>
    {
        /// <summary>
        /// A grab radius in client pixels; Ui_MouseDown turns it into scene units.
        /// </summary>
        private const double VertexTolerance = 8;

        private readonly IUiEventSource _ui;
        /// <summary>
        /// The item being dragged; null when no drag is in progress.
        /// </summary>
        private VideoOverlayItem _dragItem;
        /// <summary>
        /// The index of the vertex being dragged, or -1 when the whole item moves.
        /// </summary>
        private int _dragVertex = -1;
        /// <summary>
        /// The scene point at which the last applied move ended, not necessarily the press point.
        /// </summary>
        private Point _dragStart;

        public VideoOverlayController(IUiEventSource ui)
        {
            _ui = ui;
            // Without an event source the controller only responds to its public methods, and
            // ClientSize stays unset.
            if (_ui != null)
            {
                _ui.MouseDown += Ui_MouseDown;
                _ui.MouseMove += Ui_MouseMove;
                _ui.MouseUp += Ui_MouseUp;
                _ui.KeyDown += Ui_KeyDown;
                _ui.Resize += Ui_Resize;
                ClientSize = _ui.ClientSize.ToSize();
            }
            SetData(new VideoOverlayData());
        }

        public event EventHandler Touched;

        public event EventHandler SelectionChanged;

        public VideoOverlayItem SelectedItem
        {
            get
            {
                using (LockRead())
                {
                    return _data.Items.FirstOrDefault(x => x.Status.HasFlag(ItemStatuses.Selected));
                }
            }
        }

        public void AddItem(VideoOverlayItem item)
        {
            using (LockWrite())
            {
                _data.Items.Add(item);
            }
            RequestUpdate();
        }

        /// <summary>
        /// Adds the item centred on a client point (a drop), moved back inside the frame.
        /// </summary>
        public void AddItem(VideoOverlayItem item, System.Drawing.Point clientPoint)
        {
            using (LockWrite())
            {
                _data.Items.Add(item);
                // The item is moved so its bounds centre lands on the drop point. The move is
                // clipped, so an item dropped near an edge ends up touching that edge instead.
                var target = _data.TransformClientPoint(new Point(clientPoint.X, clientPoint.Y));
                var bounds = item.GetBounds();
                // Empty bounds have no meaningful centre, so such items stay where they are.
                if (!bounds.IsEmpty)
                {
                    item.Move(CalculateMove(item, target - bounds.Center()));
                }
            }
            RequestUpdate();
        }

        public void RemoveItem(VideoOverlayItem item)
        {
            using (LockWrite())
            {
                _data.Items.Remove(item);
                // This keeps further mouse moves from acting on an item that is no longer in the
                // list.
                if (_dragItem == item)
                {
                    _dragItem = null;
                }
            }
            RequestUpdate();
        }

        /// <summary>
        /// The part of the wanted move that keeps the item inside the frame.
        /// </summary>
        public Vector CalculateMove(VideoOverlayItem item, Vector delta)
        {
            using (LockRead())
            {
                HelpersD2D.ConstrainDelta(ref delta, item.GetBounds(), _data.Bounds);
                return delta;
            }
        }

        public void MoveItem(VideoOverlayItem item, Vector delta)
        {
            using (LockWrite())
            {
                item.Move(CalculateMove(item, delta));
            }
            RequestUpdate();
        }

        public void Select(VideoOverlayItem item)
        {
            using (LockWrite())
            {
                foreach (var other in _data.Items)
                {
                    // The chosen item gets both Selected and Active, and every other item loses
                    // both. Passing null therefore clears the selection.
                    other.Status = other == item ? other.Status | ItemStatuses.Selected | ItemStatuses.Active : other.Status & ~(ItemStatuses.Selected | ItemStatuses.Active);
                }
            }
            RequestUpdate();
        }

        public void ClearSelection()
        {
            Select(null);
        }

        /// <summary>
        /// Selects the first selectable item when nothing is selected.
        /// </summary>
        public void EnsureSelection()
        {
            using (LockWrite())
            {
                if (_data.Items.Any(x => x.Status.HasFlag(ItemStatuses.Selected)))
                {
                    return;
                }
                // Only a visible, selectable item is chosen, and only when no item is selected at
                // all.
                var first = _data.Items.FirstOrDefault(x => x.IsSelectable && x.IsVisible);
                if (first != null)
                {
                    Select(first);
                }
            }
        }

        /// <summary>
        /// The top visible, selectable item under a scene point.
        /// </summary>
        public VideoOverlayItem HitTest(Point point)
        {
            using (LockRead())
            {
                // Searching in reverse returns the last matching item in the list.
                return _data.Items.Reverse().FirstOrDefault(x => x.IsVisible && x.IsSelectable && x.HitTest(point));
            }
        }

        private void Ui_MouseDown(object sender, HandledMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            using (LockWrite())
            {
                var point = _data.TransformClientPoint(new Point(e.X, e.Y));
                var selected = SelectedItem;
                // Converts the grab radius to scene units. For example, with a scale of 2 the
                // 8-pixel radius becomes 4 scene units. The max with double.Epsilon avoids
                // dividing by zero.
                var tolerance = VertexTolerance / Math.Max(_data.ScaleVector.X, double.Epsilon);
                _dragVertex = selected?.GetVertexIndex(point, tolerance) ?? -1;
                // A vertex of the selected item takes priority over a hit on any other item under
                // the cursor.
                _dragItem = _dragVertex >= 0 ? selected : HitTest(point);
                _dragStart = point;
                // Clicking empty space gives null here, which clears the selection and still
                // raises SelectionChanged.
                if (_dragItem != selected)
                {
                    Select(_dragItem);
                    SelectionChanged?.Invoke(this, EventArgs.Empty);
                }
                // The press is marked handled only when a drag will follow.
                e.Handled = _dragItem != null;
            }
        }

        private void Ui_MouseMove(object sender, HandledMouseEventArgs e)
        {
            if (_dragItem == null || e.Button != MouseButtons.Left)
            {
                return;
            }
            using (LockWrite())
            {
                var point = _data.TransformClientPoint(new Point(e.X, e.Y));
                if (_dragVertex >= 0)
                {
                    var bounds = _data.Bounds;
                    // The vertex is clamped to the bounds on each axis separately.
                    _dragItem.SetVertex(_dragVertex, new Point(Math.Max(bounds.Left, Math.Min(bounds.Right, point.X)), Math.Max(bounds.Top, Math.Min(bounds.Bottom, point.Y))));
                }
                else
                {
                    var move = CalculateMove(_dragItem, point - _dragStart);
                    _dragItem.Move(move);
                    // Only the applied move advances the anchor. If an item at the right edge is
                    // dragged 10 further, the move is 0 and the anchor stays put. The item then
                    // stays still until the cursor returns past its grab point.
                    _dragStart += move;
                }
                e.Handled = true;
            }
            RequestUpdate();
        }

        private void Ui_MouseUp(object sender, HandledMouseEventArgs e)
        {
            if (_dragItem == null)
            {
                return;
            }
            // A release of any button ends the drag. Touched is raised even when the item never
            // moved.
            _dragItem = null;
            _dragVertex = -1;
            Touched?.Invoke(this, EventArgs.Empty);
        }

        private void Ui_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete)
            {
                return;
            }
            var selected = SelectedItem;
            if (selected == null || !selected.IsRemovable)
            {
                return;
            }
            // RemoveItem also clears _dragItem if the removed item was being dragged.
            RemoveItem(selected);
            e.Handled = true;
            Touched?.Invoke(this, EventArgs.Empty);
        }

        private void Ui_Resize(object sender, EventArgs e)
        {
            ClientSize = _ui.ClientSize.ToSize();
            RequestUpdate();
        }
    }
}
