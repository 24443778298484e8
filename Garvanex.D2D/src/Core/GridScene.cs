using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using SharpDX;
using Point = System.Windows.Point;
using Matrix = System.Windows.Media.Matrix;
using Size = System.Windows.Size;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D
{
    /// <summary>
    /// Scene data of the cell-grid editors: a scene the size of the client area split into
    /// GridSize columns and rows, holding rectangle items that cover cell ranges.
    /// </summary>
    public abstract class GridSceneData : ISceneData, ICloneable
    {
        private readonly List<RectangleItem> _items = new List<RectangleItem>();
        private Size _size = new Size(100, 100);
        private Rect _viewPort = new Rect(0, 0, 100, 100);

        protected GridSceneData()
        {
            GridSize = new Size2(1, 1);
        }

        protected GridSceneData(GridSceneData other)
        {
            _size = other._size;
            _viewPort = other._viewPort;
            GridSize = other.GridSize;
            foreach (var item in other._items)
            {
                var clone = (RectangleItem)item.Clone();
                clone.SceneData = this;
                _items.Add(clone);
            }
        }

        public List<RectangleItem> Items => _items;

        public Size2 GridSize { get; set; }

        /// <summary>
        /// Scene size; it follows the client size, and the items are rescaled with it.
        /// </summary>
        public Size Size
        {
            get { return _size; }
            set
            {
                var old = Bounds;
                _size = value;
                if (old.Width > 0 && old.Height > 0)
                {
                    foreach (var item in _items)
                    {
                        item.RespondSceneBoundsChange(old, Bounds);
                    }
                }
            }
        }

        public Rect Bounds => new Rect(_size);

        public Size ClientSize
        {
            get { return _size; }
            set { Size = value; }
        }

        public Vector ScaleVector => new Vector(1, 1);

        public Rect ViewPort
        {
            get { return new Rect(_size); }
            set { _viewPort = value; }
        }

        public Matrix Transform => Matrix.Identity;

        /// <summary>
        /// Width and height of one cell in scene units.
        /// </summary>
        public Size CellSize => new Size(_size.Width / Math.Max(1, GridSize.Width), _size.Height / Math.Max(1, GridSize.Height));

        /// <summary>
        /// The cell under a scene point, clamped into the grid.
        /// </summary>
        public SharpDX.Point GetCell(Point point)
        {
            var cell = CellSize;
            var column = (int)Math.Floor(point.X / cell.Width);
            var row = (int)Math.Floor(point.Y / cell.Height);
            return new SharpDX.Point(Math.Max(0, Math.Min(GridSize.Width - 1, column)), Math.Max(0, Math.Min(GridSize.Height - 1, row)));
        }

        /// <summary>
        /// The cell range spanned by two cells, both included.
        /// </summary>
        public static SharpDX.Rectangle GetCellRange(SharpDX.Point cell1, SharpDX.Point cell2)
        {
            var left = Math.Min(cell1.X, cell2.X);
            var top = Math.Min(cell1.Y, cell2.Y);
            return new SharpDX.Rectangle(left, top, Math.Abs(cell2.X - cell1.X) + 1, Math.Abs(cell2.Y - cell1.Y) + 1);
        }

        public abstract object Clone();

        public IScene Compute(TimeSpan renderTime)
        {
            var scene = new Scene
            {
                Bounds = Bounds,
                SceneData = this,
                Size = new Size2F((float)_size.Width, (float)_size.Height)
            };
            foreach (var item in _items)
            {
                scene.ItemList.Add(item.Compute(this, renderTime));
            }
            return scene;
        }
    }
}
