/*
 * Holds the overlay items for one video frame and keeps a frame-to-client transform in step with
 * the frame and client sizes. Setting FrameSize or ClientSize runs Calculate, which rebuilds the
 * scale, view port and matrix. Compute then packs those values into a Scene, as a WPF matrix and
 * as a float Direct2D matrix, with one scene item per visible item. Items added through Items are
 * bound to this data by the private collection. Clone deep-copies the items, so the copy owns its
 * own set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using SharpDX;
using Point = System.Windows.Point;
using Matrix = System.Windows.Media.Matrix;
using Size = System.Windows.Size;
using Vector = System.Windows.Vector;

namespace Garvanex.D2D.VideoOverlay
{
    /// <summary>
    /// The shapes drawn over one video frame. Scene coordinates are frame pixels (Bounds); the
    /// frame is fitted into the client area keeping its aspect ratio and centred.
    /// </summary>
    public class VideoOverlayData : ISceneData, ICloneable
    {
        /// <summary>
        /// Frame size used until the video reports its own.
        /// </summary>
        public static readonly Size DefaultFrameSize = new Size(1920, 1080);

        private readonly ItemCollection _items;
        /// <summary>
        /// Always starts at the origin, because it is only ever built from a size, so the bounds
        /// offsets in Calculate are zero.
        /// </summary>
        private Rect _bounds = new Rect(DefaultFrameSize);
        private Size _clientSize;
        private Vector _scaleVector = new Vector(1, 1);
        private Rect _viewPort;
        private Matrix _transform = Matrix.Identity;

        public VideoOverlayData()
        {
            _items = new ItemCollection(this);
        }

        protected VideoOverlayData(VideoOverlayData other)
            : this()
        {
            _bounds = other._bounds;
            _clientSize = other._clientSize;
            _scaleVector = other._scaleVector;
            _viewPort = other._viewPort;
            _transform = other._transform;
            foreach (var item in other._items)
            {
                _items.Add((VideoOverlayItem)item.Clone());
            }
        }

        public IList<VideoOverlayItem> Items => _items;

        public Rect Bounds => _bounds;

        /// <summary>
        /// The video frame size. Items keep their place relative to the frame when it changes.
        /// </summary>
        public Size FrameSize
        {
            get { return _bounds.Size; }
            set
            {
                // Non-positive sizes and the current size are ignored, so items are not moved and
                // nothing is recalculated. Otherwise items first get the old and new bounds, e.g.
                // 1920x1080 to 1280x720, and Calculate then refits the frame.
                if (value.Width <= 0 || value.Height <= 0 || value == _bounds.Size)
                {
                    return;
                }
                var old = _bounds;
                _bounds = new Rect(value);
                foreach (var item in _items)
                {
                    item.RespondSceneBoundsChange(old, _bounds);
                }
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

        public Vector ScaleVector => _scaleVector;

        public Rect ViewPort
        {
            get { return _viewPort; }
            // Stored as given; the next Calculate replaces it with the frame bounds.
            set { _viewPort = value; }
        }

        public Matrix Transform => _transform;

        public Point TransformClientPoint(Point clientPoint)
        {
            return Helpers.TransformClientPoint(this, clientPoint);
        }

        public object Clone()
        {
            return new VideoOverlayData(this);
        }

        public IScene Compute(TimeSpan renderTime)
        {
            // ViewTransform and Transform carry the same matrix, the second narrowed to float for
            // Direct2D; the Scene refers to this data through SceneData.
            var scene = new Scene
            {
                Bounds = _bounds,
                SceneData = this,
                ViewTransform = _transform,
                Transform = new Matrix3x2((float)_transform.M11, (float)_transform.M12, (float)_transform.M21, (float)_transform.M22, (float)_transform.OffsetX, (float)_transform.OffsetY),
                ScaleVector = _scaleVector,
                Size = new Size2F((float)_clientSize.Width, (float)_clientSize.Height)
            };
            foreach (var item in _items)
            {
                // Hidden items, and items whose Compute returns null, add nothing to the scene.
                if (!item.IsVisible)
                {
                    continue;
                }
                var sceneItem = item.Compute(this, renderTime);
                if (sceneItem != null)
                {
                    scene.ItemList.Add(sceneItem);
                }
            }
            return scene;
        }

        /// <summary>
        /// Uniform scale that fits the whole frame into the client area, the frame centred.
        /// </summary>
        private void Calculate()
        {
            // While there is no client area, the previous scale, view port and transform stay in
            // place.
            if (_clientSize.Width <= 0 || _clientSize.Height <= 0)
            {
                return;
            }
            // Example: client 1000x540 and frame 1920x1080 give scale min(0.521, 0.5) = 0.5 and
            // offset ((1000 - 960) / 2, 0) = (20, 0), so frame point (100, 100) lands on client
            // point (70, 50).
            var scale = Math.Min(_clientSize.Width / _bounds.Width, _clientSize.Height / _bounds.Height);
            _scaleVector = new Vector(scale, scale);
            _viewPort = _bounds;
            var offset = new Vector((_clientSize.Width - _bounds.Width * scale) / 2, (_clientSize.Height - _bounds.Height * scale) / 2);
            // The scale is applied before the translation, so the offset is in client pixels and
            // is not itself scaled.
            _transform = Matrix.Identity;
            _transform.Scale(scale, scale);
            _transform.Translate(offset.X - _bounds.X * scale, offset.Y - _bounds.Y * scale);
        }

        /// <summary>
        /// Items added to the data know it as their scene data.
        /// </summary>
        private sealed class ItemCollection : Collection<VideoOverlayItem>
        {
            private readonly VideoOverlayData _owner;

            public ItemCollection(VideoOverlayData owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, VideoOverlayItem item)
            {
                // InsertItem serves both Add and Insert, and SetItem serves the indexer, so every
                // way of putting an item in sets its SceneData.
                item.SceneData = _owner;
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, VideoOverlayItem item)
            {
                item.SceneData = _owner;
                base.SetItem(index, item);
            }
        }
    }

    public class VideoOverlayLayer : EnumLayer<VideoOverlayLayer.VideoOverlayLayerType, VideoOverlayLayer>
    {
        public enum VideoOverlayLayerType
        {
            Shapes,
            Handles,
            Text
        }
    }
}
