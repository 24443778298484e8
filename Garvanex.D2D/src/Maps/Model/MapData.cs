using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Garvanex.Infrastructure.Ui;
using SharpDX;
using Point = System.Windows.Point;
using Matrix = System.Windows.Media.Matrix;
using Size = System.Windows.Size;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D.Maps
{
    /// <summary>
    /// A map: its items and selection, and the view onto it. Bounds is the map in scene units,
    /// ScaleVector the client pixels per scene unit, ViewPort the visible part, and Transform maps
    /// scene to client. RelativeZoom 1 shows the whole map fitted into the client area.
    /// </summary>
    public abstract class MapData : ISceneData, ICloneable
    {
        protected Rect _bounds;
        protected Size _clientSize;
        protected Vector _scaleVector = new Vector(1, 1);
        protected Rect _viewPort;
        protected Matrix _transform = Matrix.Identity;

        private readonly MapItemCollection _items;
        private readonly List<MapItem> _selectedItems = new List<MapItem>();

        protected MapData()
        {
            _items = new MapItemCollection(this);
            _bounds = new Rect(0, 0, 1000, 1000);
            _clientSize = new Size(1000, 1000);
            Calculate();
        }

        /// <summary>
        /// Copies the view and clones every item; the selection refers to the clones.
        /// </summary>
        protected MapData(MapData other)
        {
            _items = new MapItemCollection(this);
            _bounds = other._bounds;
            _clientSize = other._clientSize;
            _scaleVector = other._scaleVector;
            _viewPort = other._viewPort;
            _transform = other._transform;
            foreach (var item in other._items)
            {
                var clone = (MapItem)item.Clone();
                _items.Add(clone);
                if (other._selectedItems.Contains(item))
                {
                    _selectedItems.Add(clone);
                }
            }
        }

        public IList<MapItem> Items => _items;

        /// <summary>
        /// The selection in order; index 0 is the active item.
        /// </summary>
        public IList<MapItem> SelectedItems => _selectedItems;

        public Rect Bounds
        {
            get { return _bounds; }
            set
            {
                _bounds = value;
                Calculate();
            }
        }

        public Size Size
        {
            get { return _bounds.Size; }
            set
            {
                _bounds = new Rect(_bounds.Location, value);
                Calculate();
            }
        }

        public Size ClientSize
        {
            get { return _clientSize; }
            set
            {
                _clientSize = value;
                Calculate();
            }
        }

        /// <summary>
        /// Setting the scale keeps the viewport centre where it was.
        /// </summary>
        public Vector ScaleVector
        {
            get { return _scaleVector; }
            set
            {
                var center = Center;
                _scaleVector = value;
                Calculate();
                Center = center;
            }
        }

        public Rect ViewPort
        {
            get { return _viewPort; }
            set
            {
                _viewPort = value;
                Calculate();
            }
        }

        public Matrix Transform => _transform;

        /// <summary>
        /// The scale that fits the whole map into the client area.
        /// </summary>
        public double FitScale
        {
            get
            {
                if (_bounds.Width.Equals(0) || _bounds.Height.Equals(0) || _clientSize.Width.Equals(0) || _clientSize.Height.Equals(0))
                {
                    return 1;
                }
                return Math.Min(_clientSize.Width / _bounds.Width, _clientSize.Height / _bounds.Height);
            }
        }

        public double RelativeZoom
        {
            get { return _scaleVector.X / FitScale; }
            set
            {
                var scale = FitScale * value;
                ScaleVector = new Vector(scale, scale);
            }
        }

        /// <summary>
        /// Centre of the viewport in scene coordinates.
        /// </summary>
        public Point Center
        {
            get { return _viewPort.Center(); }
            set
            {
                _viewPort = new Rect(value.X - _viewPort.Width / 2, value.Y - _viewPort.Height / 2, _viewPort.Width, _viewPort.Height);
                Calculate();
            }
        }

        public void MoveViewPort(Vector delta)
        {
            _viewPort.Offset(delta);
            Calculate();
        }

        public Point TransformClientPoint(Point clientPoint)
        {
            return Helpers.TransformClientPoint(this, clientPoint);
        }

        public virtual IEnumerable<MapItem> GetAllItems()
        {
            return _items;
        }

        public virtual IUiProperties GetUiProperties(object context)
        {
            return new MapUiProperties(this);
        }

        public abstract object Clone();

        /// <summary>
        /// Builds the frame: each item yields its copy, in drawing order.
        /// </summary>
        public virtual IScene Compute(TimeSpan renderTime)
        {
            var scene = new Scene
            {
                Bounds = _bounds,
                SceneData = this,
                ViewTransform = _transform,
                Transform = new Matrix3x2((float)_transform.M11, (float)_transform.M12, (float)_transform.M21, (float)_transform.M22, (float)_transform.OffsetX, (float)_transform.OffsetY),
                ScaleVector = _scaleVector,
                Size = new Size2F((float)_clientSize.Width, (float)_clientSize.Height)
            };
            foreach (var item in GetAllItems())
            {
                var sceneItem = item.Compute(this, renderTime);
                if (sceneItem != null)
                {
                    scene.ItemList.Add(sceneItem);
                }
            }
            return scene;
        }

        /// <summary>
        /// Fits the viewport to the client size at the current scale, keeps it inside the bounds
        /// (or at their origin when it is larger), centres a map smaller than the client area, and
        /// builds the scale-then-translate transform.
        /// </summary>
        protected virtual void Calculate()
        {
            Calculate(_bounds, _clientSize, _scaleVector, ref _viewPort, ref _transform);
        }

        protected static void Calculate(Rect bounds, Size clientSize, Vector scaleVector, ref Rect viewPort, ref Matrix transform)
        {
            if (clientSize.Width.Equals(0) || clientSize.Height.Equals(0) || scaleVector.X.Equals(0) || scaleVector.Y.Equals(0))
            {
                return;
            }

            viewPort.Width = Math.Min(clientSize.Width / scaleVector.X, bounds.Width);
            viewPort.Height = Math.Min(clientSize.Height / scaleVector.Y, bounds.Height);
            if (viewPort.X > bounds.Right - viewPort.Width)
            {
                viewPort.X = bounds.Right - viewPort.Width;
            }
            if (viewPort.Y > bounds.Bottom - viewPort.Height)
            {
                viewPort.Y = bounds.Bottom - viewPort.Height;
            }
            if (viewPort.X < bounds.X)
            {
                viewPort.X = bounds.X;
            }
            if (viewPort.Y < bounds.Y)
            {
                viewPort.Y = bounds.Y;
            }

            var drawOffset = new Vector(
                clientSize.Width > bounds.Width * scaleVector.X ? (clientSize.Width - bounds.Width * scaleVector.X) / 2 : 0,
                clientSize.Height > bounds.Height * scaleVector.Y ? (clientSize.Height - bounds.Height * scaleVector.Y) / 2 : 0);

            transform = Matrix.Identity;
            transform.Scale(scaleVector.X, scaleVector.Y);
            transform.Translate(-viewPort.X * scaleVector.X + drawOffset.X, -viewPort.Y * scaleVector.Y + drawOffset.Y);
        }

        /// <summary>
        /// Items added to a map know the map as their scene data.
        /// </summary>
        private sealed class MapItemCollection : Collection<MapItem>
        {
            private readonly MapData _owner;

            public MapItemCollection(MapData owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, MapItem item)
            {
                item.SceneData = _owner;
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, MapItem item)
            {
                item.SceneData = _owner;
                base.SetItem(index, item);
            }
        }
    }

    /// <summary>
    /// Property-grid view of a map: its size in scene units, read-only.
    /// </summary>
    public class MapUiProperties : UiProperties<MapData>
    {
        public MapUiProperties(MapData owner)
            : base(owner)
        {
        }

        [Category("Appearance")]
        [DisplayName("Size")]
        public UiPointF Size => new UiPointF((float)Owner.Size.Width, (float)Owner.Size.Height);
    }
}
