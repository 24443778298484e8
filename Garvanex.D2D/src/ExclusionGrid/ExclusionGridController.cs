/*
 * Wires up the exclusion grid editor. The controller turns mouse drags on an IUiEventSource into
 * selection rectangles in ExclusionGridData, the factory hands out the controller, renderer and
 * brushes as one set, and the renderer paints the data on two layers. Each press adds one
 * rectangle in Add or Remove mode, each move replaces it in place as the drag grows, and the
 * release finishes it and raises DataUpdated. Whether a cell is excluded is always asked of the
 * data's IsExcluded, so reading, drawing and the choice of mode agree. Within the controller, all
 * data access happens under its read or write lock.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using SharpDX;
using SharpDX.Direct2D1;
using DirectWriteFactory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D.ExclusionGrid
{
    /// <summary>
    /// Edits the motion exclusion grid with the mouse: a drag over cells adds them to the
    /// exclusion area, or takes them out when the drag starts on an excluded cell.
    /// </summary>
    public class ExclusionGridController : Controller<ExclusionGridData>
    {
        private readonly IUiEventSource _ui;
        /// <summary>
        /// Set on a left press and cleared on release; only while it is set do moves change the
        /// selection.
        /// </summary>
        private SharpDX.Point? _startCell;
        /// <summary>
        /// The rectangle of the drag in progress, found by reference in Items when it is replaced.
        /// </summary>
        private SelectionRectangle _current;

        public ExclusionGridController(IUiEventSource ui)
        {
            _ui = ui;
            if (_ui != null)
            {
                _ui.MouseDown += Ui_MouseDown;
                _ui.MouseMove += Ui_MouseMove;
                _ui.MouseUp += Ui_MouseUp;
                _ui.Resize += Ui_Resize;
                // Starts from the control's current size, so the pointer-to-cell mapping works
                // before the first resize.
                ClientSize = _ui.ClientSize.ToSize();
            }
            // Starts with empty data, so the lock-guarded methods have data before any cells are
            // set.
            SetData(new ExclusionGridData());
        }

        /// <summary>
        /// Raised after a drag changed the exclusion area.
        /// </summary>
        public event EventHandler DataUpdated;

        /// <summary>
        /// The excluded cells, [column, row].
        /// </summary>
        public bool[,] GetExcludedCells()
        {
            using (LockRead())
            {
                var size = _data.GridSize;
                // Copies the state cell by cell into a new array, so later drags do not change
                // what the caller holds; a 3 by 2 grid gives bool[3, 2].
                var cells = new bool[size.Width, size.Height];
                for (var column = 0; column < size.Width; column++)
                {
                    for (var row = 0; row < size.Height; row++)
                    {
                        cells[column, row] = _data.IsExcluded(column, row);
                    }
                }
                return cells;
            }
        }

        /// <summary>
        /// Replaces the grid: its size and the excluded cells, [column, row].
        /// </summary>
        public void SetExcludedCells(bool[,] cells)
        {
            using (LockWrite())
            {
                // The grid size comes from the array bounds, and earlier rectangles are dropped.
                // Each true cell then becomes its own 1 by 1 Add rectangle, e.g. a 2 by 2 array
                // with only [0, 1] true gives one rectangle at column 0, row 1. DataUpdated is not
                // raised here.
                _data.GridSize = new Size2(cells.GetLength(0), cells.GetLength(1));
                _data.Items.Clear();
                for (var column = 0; column < cells.GetLength(0); column++)
                {
                    for (var row = 0; row < cells.GetLength(1); row++)
                    {
                        if (cells[column, row])
                        {
                            _data.Items.Add(new SelectionRectangle(new Rectangle(column, row, 1, 1), _data) { SelectionMode = SelectionMode.Add });
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            // Disposing only unsubscribes, and with no event source there is nothing to detach.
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
            // Only the left button starts a drag.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            using (LockWrite())
            {
                var cell = _data.GetCell(e.Location.ToPoint());
                _startCell = cell;
                // The pressed cell decides the mode for the whole drag: starting on an excluded
                // cell removes, and anything else adds.
                var mode = _data.IsExcluded(cell.X, cell.Y) ? SelectionMode.Remove : SelectionMode.Add;
                _current = new SelectionRectangle(new Rectangle(cell.X, cell.Y, 1, 1), _data) { SelectionMode = mode };
                _data.Items.Add(_current);
            }
        }

        private void Ui_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_startCell.HasValue)
            {
                return;
            }
            using (LockWrite())
            {
                // The range spans the start cell and the cell under the pointer. A new rectangle
                // replaces the old one at the same index, so its place in Items relative to
                // earlier rectangles stays the same.
                var range = GridSceneData.GetCellRange(_startCell.Value, _data.GetCell(e.Location.ToPoint()));
                var index = _data.Items.IndexOf(_current);
                _current = new SelectionRectangle(range, _data) { SelectionMode = _current.SelectionMode };
                _data.Items[index] = _current;
            }
        }

        private void Ui_MouseUp(object sender, MouseEventArgs e)
        {
            if (!_startCell.HasValue || e.Button != MouseButtons.Left)
            {
                return;
            }
            // Takes the release point into the range before the drag ends, so the last cell counts
            // even when no move reported it.
            Ui_MouseMove(sender, e);
            _startCell = null;
            _current = null;
            // Raised after the write lock is released and the drag state is cleared.
            DataUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Builds the exclusion grid editor for a BetterWfHost.
    /// </summary>
    public class ExclusionGridFactory : IFactory
    {
        public ISceneRenderer CreateRenderer()
        {
            return new ExclusionGridRenderer();
        }

        public IController CreateController(IUiEventSource ui)
        {
            return new ExclusionGridController(ui);
        }

        public ISceneResources CreateResources()
        {
            return new ExclusionGridResources();
        }
    }

    public class ExclusionGridResources : ISceneResources
    {
        public DirectWriteFactory DirectWriteFactory { get; private set; }

        public SolidColorBrush ExcludedBrush { get; private set; }

        public SolidColorBrush LineBrush { get; private set; }

        public void Initialize(RenderTarget renderTarget, DirectWriteFactory directWriteFactory)
        {
            // Releases the brushes of an earlier target first, so initialising again on a new
            // target does not leave them undisposed.
            Dispose();
            DirectWriteFactory = directWriteFactory;
            ExcludedBrush = new SolidColorBrush(renderTarget, new Color4(1f, 0.1f, 0.1f, 0.4f));
            LineBrush = new SolidColorBrush(renderTarget, new Color4(1f, 1f, 1f, 0.6f));
        }

        public void Dispose()
        {
            ExcludedBrush?.Dispose();
            LineBrush?.Dispose();
            // Nulling the brushes makes a second Dispose or Initialize skip them; the DirectWrite
            // factory is only held, not released.
            ExcludedBrush = LineBrush = null;
        }
    }

    /// <summary>
    /// Draws the grid lines and fills the excluded cells; the target keeps what was drawn under it
    /// (the video picture).
    /// </summary>
    public class ExclusionGridRenderer : SceneRenderer<ExclusionGridResources, Scene, ExclusionGridLayer>
    {
        public ExclusionGridRenderer()
            : base(EnumLayer<ExclusionGridLayer.ExclusionGridLayerType, ExclusionGridLayer>.CreateLayers())
        {
        }

        protected override ISceneItemRenderer GetRenderer(ISceneItem item)
        {
            // Items get no per-item renderer; all drawing happens in OnLayerRendering.
            return null;
        }

        protected override void OnLayerRendering(LayerRenderingEventArgs<ExclusionGridResources, Scene, ExclusionGridLayer> e)
        {
            var data = (ExclusionGridData)e.Scene.SceneData;
            var size = data.GridSize;
            var cell = data.CellSize;
            // The identity transform makes cell positions from CellSize map straight to target
            // coordinates, unaffected by any transform left from earlier drawing.
            e.RenderTarget.Transform = Matrix3x2.Identity;
            if (e.Layer.LayerType == ExclusionGridLayer.ExclusionGridLayerType.Selection)
            {
                for (var column = 0; column < size.Width; column++)
                {
                    for (var row = 0; row < size.Height; row++)
                    {
                        if (data.IsExcluded(column, row))
                        {
                            var rect = new RectangleF((float)(column * cell.Width), (float)(row * cell.Height), (float)cell.Width, (float)cell.Height);
                            e.RenderTarget.FillRectangle(rect, e.Resources.ExcludedBrush);
                        }
                    }
                }
                // The selection layer only fills cells, and the other layer only draws lines.
                return;
            }
            // Inclusive bounds draw one more line than there are cells, e.g. 4 columns give lines
            // at 0, 1, 2, 3 and 4 cell widths, closing the right and bottom edges; each line spans
            // the full data.Size.
            for (var column = 0; column <= size.Width; column++)
            {
                var x = (float)(column * cell.Width);
                e.RenderTarget.DrawLine(new Vector2(x, 0), new Vector2(x, (float)data.Size.Height), e.Resources.LineBrush, 1f);
            }
            for (var row = 0; row <= size.Height; row++)
            {
                var y = (float)(row * cell.Height);
                e.RenderTarget.DrawLine(new Vector2(0, y), new Vector2((float)data.Size.Width, y), e.Resources.LineBrush, 1f);
            }
        }
    }
}
