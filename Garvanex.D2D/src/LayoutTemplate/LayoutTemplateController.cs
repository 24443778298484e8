/*
 * Turns mouse drags on a grid of cells into a selection of viewports, and rewrites the viewport
 * list held in the shared LayoutTemplateData. A press records the start cell, a drag redraws a
 * SelectionRectangle item over the dragged range, and a release adds every viewport the range
 * touches to _selectedItems and removes the rectangle. Merge, Unmerge, SetGridSize and Normalize
 * replace viewports, then Renumber and SyncSelection write numbers and the Selected status onto
 * the items the renderer draws. Every read or change of the data happens under the controller's
 * read or write lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rectangle = SharpDX.Rectangle;

namespace Garvanex.D2D.LayoutTemplate
{
    /// <summary>
    /// Edits a layout template with the mouse: a press and drag selects the viewports under the
    /// dragged cell range (Ctrl adds to the selection); Merge joins the selection into one
    /// viewport, Unmerge splits it into single cells. Every cell is always covered by exactly one
    /// viewport.
    /// </summary>
    public class LayoutTemplateController : Controller<LayoutTemplateData>
    {
        /// <summary>
        /// May be null; then no mouse or resize events are handled, and ClientSize is left as it
        /// is.
        /// </summary>
        private readonly IUiEventSource _ui;
        /// <summary>
        /// The selected viewports, always a subset of the data's viewports. Every change to the
        /// viewports either clears this list or prunes it.
        /// </summary>
        private readonly List<Viewport> _selectedItems = new List<Viewport>();
        /// <summary>
        /// The cell where the left button went down. It is null when no drag is in progress, which
        /// is how the move and release handlers know whether to act.
        /// </summary>
        private SharpDX.Point? _startCell;
        /// <summary>
        /// The single rectangle item that shows the dragged range. It is replaced on every mouse
        /// move and removed from the data on release.
        /// </summary>
        private SelectionRectangle _selection;

        public LayoutTemplateController(IUiEventSource ui)
        {
            _ui = ui;
            if (_ui != null)
            {
                _ui.MouseDown += Ui_MouseDown;
                _ui.MouseMove += Ui_MouseMove;
                _ui.MouseUp += Ui_MouseUp;
                _ui.Resize += Ui_Resize;
                // Seeds the client size once; Ui_Resize keeps it current afterwards.
                ClientSize = _ui.ClientSize.ToSize();
            }
            // Starts with empty data so that _data is never null when an event arrives.
            SetData(new LayoutTemplateData());
        }

        /// <summary>
        /// Raised when the viewports themselves change (merge, unmerge, grid size), not on
        /// selection changes.
        /// </summary>
        public event EventHandler DataUpdated;

        /// <summary>
        /// Hands back a copy made under the read lock, so callers can enumerate it while the mouse
        /// handlers change the live list.
        /// </summary>
        public IList<Viewport> SelectedItems
        {
            get
            {
                using (LockRead())
                {
                    return _selectedItems.ToList();
                }
            }
        }

        /// <summary>
        /// Clips viewports to the grid, drops those outside it or overlapping an earlier one, and
        /// fills every uncovered cell with a one-cell viewport.
        /// </summary>
        public void Normalize()
        {
            using (LockWrite())
            {
                // The grid in cell units. For example, 3 columns by 2 rows gives (0,0,3,2), and
                // covered is then indexed [column, row].
                var grid = new Rectangle(0, 0, _data.GridSize.Width, _data.GridSize.Height);
                var covered = new bool[grid.Width, grid.Height];
                var kept = new List<Viewport>();
                // Viewports are visited in list order, so when two overlap, the one earlier in the
                // list wins. Example on a 2x2 grid: (0,0,2,1) is kept, (1,0,1,2) overlaps it at
                // (1,0) and is dropped, and the loops below fill (0,1) and (1,1) with one-cell
                // viewports.
                foreach (var viewport in _data.Viewports.ToList())
                {
                    // Clipping keeps the part inside the grid. For example, (1,1,3,3) on a 2x2
                    // grid becomes (1,1,1,1), and because it then differs from the original, a new
                    // Viewport is built for it.
                    var cell = Rectangle.Intersect(viewport.Cell, grid);
                    if (cell.Width <= 0 || cell.Height <= 0 || Overlaps(covered, cell))
                    {
                        continue;
                    }
                    Mark(covered, cell);
                    // An unchanged viewport keeps its object, so its selection survives the
                    // pruning below.
                    kept.Add(cell == viewport.Cell ? viewport : new Viewport(cell, _data));
                }
                for (var row = 0; row < grid.Height; row++)
                {
                    for (var column = 0; column < grid.Width; column++)
                    {
                        if (!covered[column, row])
                        {
                            kept.Add(new Viewport(new Rectangle(column, row, 1, 1), _data));
                        }
                    }
                }
                ReplaceViewports(kept);
                // Selected viewports that were dropped or replaced by a clipped copy leave the
                // selection.
                _selectedItems.RemoveAll(x => !kept.Contains(x));
            }
        }

        public void SetGridSize(int columns, int rows)
        {
            using (LockWrite())
            {
                // The grid size is set before the rebuild, so each new Viewport is created against
                // the new size.
                _data.GridSize = new SharpDX.Size2(columns, rows);
                // Viewports are rebuilt for the new cell size.
                var rebuilt = _data.Viewports.Select(x => new Viewport(x.Cell, _data)).ToList();
                ReplaceViewports(rebuilt);
                // The rebuilt viewports are new objects, so the old selection no longer refers to
                // anything in the data.
                _selectedItems.Clear();
                // Clips the rebuilt viewports to the new grid and fills any new cells. When
                // shrinking from 4x4 to 2x2, for instance, a viewport at (3,3) is dropped.
                Normalize();
            }
            // Raised after the lock is released, so handlers can read the data at once.
            OnDataUpdated();
        }

        /// <summary>
        /// Joins the selected viewports into one when together they fill the rectangle around
        /// them; otherwise nothing changes.
        /// </summary>
        public void Merge()
        {
            var merged = false;
            using (LockWrite())
            {
                if (_selectedItems.Count > 1)
                {
                    // The union is the smallest rectangle around all the selected cells.
                    var union = _selectedItems.Select(x => x.Cell).Aggregate((a, b) => Rectangle.Union(a, b));
                    var area = _selectedItems.Sum(x => x.Cell.Width * x.Cell.Height);
                    // Viewports never overlap, so the summed areas equal the union's area only
                    // when the selection fills it. Example: (0,0,1,2) and (1,0,1,2) give union
                    // (0,0,2,2); 2+2 equals 4, so they merge. The diagonal cells (0,0,1,1) and
                    // (1,1,1,1) give 1+1 against 4, so nothing changes.
                    if (area == union.Width * union.Height)
                    {
                        var viewport = new Viewport(union, _data);
                        var rest = _data.Viewports.Where(x => !_selectedItems.Contains(x)).ToList();
                        rest.Add(viewport);
                        ReplaceViewports(rest);
                        _selectedItems.Clear();
                        // The merged viewport stays selected, so a following Unmerge splits it
                        // straight back.
                        _selectedItems.Add(viewport);
                        merged = true;
                    }
                }
            }
            if (merged)
            {
                OnDataUpdated();
            }
        }

        /// <summary>
        /// Splits every selected viewport into one-cell viewports, which stay selected.
        /// </summary>
        public void Unmerge()
        {
            var split = false;
            using (LockWrite())
            {
                var parts = new List<Viewport>();
                // One-cell viewports have nothing to split and stay selected as they are. The
                // filter is copied with ToList because the loop removes items from _selectedItems.
                foreach (var viewport in _selectedItems.Where(x => x.Cell.Width > 1 || x.Cell.Height > 1).ToList())
                {
                    // Example: a viewport at (1,0) that is 2 wide and 3 high becomes six one-cell
                    // viewports, from (1,0) to (2,2), in row order.
                    for (var row = viewport.Cell.Top; row < viewport.Cell.Bottom; row++)
                    {
                        for (var column = viewport.Cell.Left; column < viewport.Cell.Right; column++)
                        {
                            parts.Add(new Viewport(new Rectangle(column, row, 1, 1), _data));
                        }
                    }
                    _selectedItems.Remove(viewport);
                    // Removes only this viewport from the items, so other viewports and the
                    // selection rectangle stay in place.
                    _data.Items.Remove(viewport);
                    split = true;
                }
                _data.Items.AddRange(parts);
                _selectedItems.AddRange(parts);
                // Runs even when nothing was split; it also refreshes the Selected status of the
                // new parts.
                Renumber();
            }
            if (split)
            {
                OnDataUpdated();
            }
        }

        protected virtual void OnDataUpdated()
        {
            DataUpdated?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool isDisposing)
        {
            // Only an explicit dispose with an event source unhooks the handlers that the
            // constructor attached.
            if (!isDisposing || _ui == null)
            {
                return;
            }
            _ui.MouseDown -= Ui_MouseDown;
            _ui.MouseMove -= Ui_MouseMove;
            _ui.MouseUp -= Ui_MouseUp;
            _ui.Resize -= Ui_Resize;
        }

        private void Ui_Resize(object sender, EventArgs e)
        {
            ClientSize = _ui.ClientSize.ToSize();
        }

        private void Ui_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            using (LockWrite())
            {
                _startCell = _data.GetCell(e.Location.ToPoint());
                // Without Ctrl a press starts a new selection. With Ctrl, viewports chosen earlier
                // stay selected, and the release adds to them.
                if (!Infrastructure.Utililities.Keyboard.IsKeyDown(Keys.ControlKey))
                {
                    _selectedItems.Clear();
                }
                // A one-cell range, so the rectangle is visible as soon as the button goes down.
                ShowSelection(GridSceneData.GetCellRange(_startCell.Value, _startCell.Value));
            }
        }

        private void Ui_MouseMove(object sender, MouseEventArgs e)
        {
            // Mouse moves without a press (plain hovering) are ignored.
            if (!_startCell.HasValue)
            {
                return;
            }
            using (LockWrite())
            {
                // Only the rectangle follows the mouse. _selectedItems is not touched until
                // release, so tiles keep showing the earlier selection during the drag.
                ShowSelection(GridSceneData.GetCellRange(_startCell.Value, _data.GetCell(e.Location.ToPoint())));
            }
        }

        private void Ui_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_startCell.HasValue || e.Button != MouseButtons.Left)
            {
                return;
            }
            using (LockWrite())
            {
                var range = GridSceneData.GetCellRange(_startCell.Value, _data.GetCell(e.Location.ToPoint()));
                // A viewport counts as selected when it touches the range anywhere, even when it
                // reaches beyond it.
                foreach (var viewport in _data.Viewports.Where(x => x.Cell.Intersects(range)))
                {
                    if (!_selectedItems.Contains(viewport))
                    {
                        _selectedItems.Add(viewport);
                    }
                }
                // Ends the drag, so later moves are ignored until the next press.
                _startCell = null;
                if (_selection != null)
                {
                    _data.Items.Remove(_selection);
                    _selection = null;
                }
                SyncSelection();
            }
        }

        private void ShowSelection(Rectangle range)
        {
            // Only one selection rectangle exists at a time; the previous one is taken out before
            // the new one is added.
            if (_selection != null)
            {
                _data.Items.Remove(_selection);
            }
            _selection = new SelectionRectangle(range, _data);
            _data.Items.Add(_selection);
            SyncSelection();
        }

        /// <summary>
        /// Writes the Selected status of every viewport from _selectedItems and clears it on all
        /// the others, so the renderer needs no access to the list.
        /// </summary>
        private void SyncSelection()
        {
            foreach (var viewport in _data.Viewports)
            {
                viewport.Status = _selectedItems.Contains(viewport) ? ItemStatuses.Selected : ItemStatuses.None;
            }
        }

        private void ReplaceViewports(IEnumerable<Viewport> viewports)
        {
            // Removes only Viewport items, so a selection rectangle that is showing stays in the
            // item list.
            _data.Items.RemoveAll(x => x is Viewport);
            _data.Items.AddRange(viewports);
            Renumber();
        }

        /// <summary>
        /// Numbers the viewports in reading order: top to bottom, then left to right.
        /// </summary>
        private void Renumber()
        {
            var number = 1;
            // Example: viewports at (0,0), (1,0) and (0,1) get 1, 2 and 3. Sorting by Top first
            // means a whole row is numbered before the next.
            foreach (var viewport in _data.Viewports.OrderBy(x => x.Cell.Top).ThenBy(x => x.Cell.Left))
            {
                viewport.Number = number++;
            }
            SyncSelection();
        }

        /// <summary>
        /// The cell must lie inside the array; Normalize ensures this by clipping to the grid
        /// first.
        /// </summary>
        private static bool Overlaps(bool[,] covered, Rectangle cell)
        {
            for (var column = cell.Left; column < cell.Right; column++)
            {
                for (var row = cell.Top; row < cell.Bottom; row++)
                {
                    if (covered[column, row])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static void Mark(bool[,] covered, Rectangle cell)
        {
            for (var column = cell.Left; column < cell.Right; column++)
            {
                for (var row = cell.Top; row < cell.Bottom; row++)
                {
                    covered[column, row] = true;
                }
            }
        }
    }
}
