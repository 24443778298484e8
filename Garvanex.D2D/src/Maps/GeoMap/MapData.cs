/*
 * Keeps the view state of a tiled geographic map and ties its zoom to tile levels. The static
 * constructor runs the shared Calculate once over the whole tile-schema extent to get a base
 * scale, then builds one scale per zoom level from the schema's resolutions. ZoomLevel,
 * RelativeScale and GetBestZoomLevel convert between those level scales and the current
 * ScaleVector. Calculate turns bounds, client size and scale into a clamped viewport and a
 * world-to-screen matrix, and takes scale and position from HomePosition when LockPosition is set.
 * GetAllItems yields the slippy map first, then the items, then the attribution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Garvanex.D2D.BruTile;
using Garvanex.Infrastructure.Ui;

namespace Garvanex.D2D.Maps.GeoMap
{
    public class GeoMapData : Garvanex.D2D.Maps.MapData
    {
        #region static Members

        /// <summary>
        /// One uniform scale per zoom level, indexed 0 to MaxZoomLevel and filled once by the
        /// static constructor.
        /// </summary>
        public static readonly Vector[] Scales;
        public static readonly int MaxZoomLevel = 20;
        public static readonly int MinZoomLevel = 0;

        #endregion

        #region ctors

        static GeoMapData()
        {
            var extent = OsmData.TileSchema.Extent;
            var bounds = new Rect(new Point(extent.MinX, extent.MinY), new Size(extent.Width, extent.Height));
            var viewPort = new Rect();
            var matrix = new Matrix();
            var clientSize = bounds.Size;
            var scaleVector = new Vector(1, 1);

            // With the client size equal to the bounds size and a scale of 1, the viewport covers
            // the whole extent at one world unit per pixel, and this gives the base view.
            Calculate(bounds, clientSize, ref scaleVector, ref viewPort, ref matrix, false, new GeoPosition());

            var save = new ViewData()
            {
                Bounds = bounds,
                ClientSize = clientSize,
                ScaleVector = scaleVector,
                ViewPort = viewPort,
                Transform = matrix
            };

            var initialScale = scaleVector.X;
            // Each level's UnitsPerPixel is divided into this value, so every scale is taken
            // relative to the base view.
            var units = OsmData.GetUnits(save, OsmData.TileSchema);

            var scales = new Vector[MaxZoomLevel + 1];
            var unitsScale = OsmData.TileSchema.Resolutions.Select(x=>x.Value.UnitsPerPixel).ToArray();

            var value = initialScale;
            for (int i = 0; i < MaxZoomLevel + 1; i++)
            {
                // Levels past the last resolution the schema defines keep doubling the previous
                // scale; if the schema defines 19 resolutions, levels 19 and 20 are 2x and 4x
                // level 18.
                if (unitsScale.Length - 1 < i)
                {
                    value = value*2;
                }
                else
                {
                    // A resolution with half the units per pixel gets twice the scale.
                    value = (units/unitsScale[i])*initialScale;
                }
                scales[i] = new Vector(value, value);
            }
            Scales = scales;
        }

        public GeoMapData()
        {
            var extent = OsmData.TileSchema.Extent;
            ClientSize = new Size(1000, 1000);
            Bounds = new Rect(new Point(extent.MinX, extent.MinY), new Size(extent.Width, extent.Height));

            // The slippy map covers the full tile extent.
            SlippyMap = new SlippyMap(){Rectangle =  Bounds};
        }

        protected GeoMapData(GeoMapData other) : base(other)
        {
            // The slippy map is cloned so the copy does not share it, while Attribution is cloned
            // only when present.
            SlippyMap = (SlippyMap)other.SlippyMap.Clone();
            if (other.Attribution != null)
            {
                Attribution = (Attribution)other.Attribution.Clone();
            }
            _lockPosition = other._lockPosition;
            _homePosition = other.HomePosition;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// The LockPosition and HomePosition setters recalculate the view, but the copy constructor
        /// writes these fields directly and skips that.
        /// </summary>
        protected bool _lockPosition;
        protected GeoPosition _homePosition;

        /// <summary>
        /// When true the ViewPort and ScaleVector will be calculated from the 
        /// HomePosition, and updates to the MapData will be ignored.
        /// </summary>
        public bool LockPosition
        {
            get { return _lockPosition; }
            set
            {
                _lockPosition = value;
                Calculate();
            }
        }

        public GeoCoordinate CenterCoordinate
        {
            get
            {
                var transformed = Helpers.Transform(Center, Bounds);
                return transformed;
            }
            set
            {
                var transformed = Helpers.Transform(value, Bounds);
                Center = transformed;
            }
        }

        /// <summary>
        /// When LockPosition is set to true, the ViewPort and ScaleVector will be calculated from
        /// this home position.
        /// </summary>
        public GeoPosition HomePosition
        {
            get { return _homePosition; }
            set
            {
                _homePosition = value;
                Calculate();
            }
        }

        public SlippyMap SlippyMap { get; private set; }

        /// <summary>
        /// The zoom as a share of the tile levels: 0 is level MinZoomLevel, 1 is MaxZoomLevel, and
        /// values between follow the scale doubling per level.
        /// </summary>
        public double RelativeScale
        {
            get
            {
                // This counts the doublings above level MinZoomLevel, so a scale 8 times Scales[0]
                // gives 3 levels, and 3 / 20 = 0.15. The setter reverses this: 0.15 gives 2^3 = 8
                // times Scales[0].
                var levels = Math.Log(ScaleVector.X / Scales[MinZoomLevel].X, 2);
                return levels / (MaxZoomLevel - MinZoomLevel);
            }
            set
            {
                var scale = Scales[MinZoomLevel].X * Math.Pow(2, value * (MaxZoomLevel - MinZoomLevel));
                ScaleVector = new Vector(scale, scale);
            }
        }

        public int ZoomLevel
        {
            get
            {
                return GetBestZoomLevel(this);
            }
            set
            {
                // Clamping keeps the Scales index in range.
                if (value < MinZoomLevel)
                {
                    value = MinZoomLevel;
                }
                if (value > MaxZoomLevel)
                {
                    value = MaxZoomLevel;
                }
                ScaleVector = Scales[value];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Picks the level whose X scale lies nearest to the current one. Because of the &gt;=
        /// test, ties go to the higher level, and a NaN scale matches nothing and returns -1.
        /// </summary>
        public static int GetBestZoomLevel(GeoMapData data)
        {
            var index = -1;
            var diff = double.MaxValue;
            for (var i = 0; i < Scales.Length; i++)
            {
                var vector = Scales[i];
                var newDiff = Math.Abs(data.ScaleVector.X - vector.X);
                if (diff >= newDiff)
                {
                    diff = newDiff;
                    index = i;
                }
            }
            return index;
        }

        #endregion

        /// <summary>
        /// Fills the viewport and transform in place through the ref parameters.
        /// </summary>
        private static void Calculate(Rect bounds, Size clientSize, ref Vector scaleVector, ref Rect viewPort, ref Matrix transform, bool lockPosition, GeoPosition home)
        {
            if (lockPosition)
            {
                var position = Helpers.Transform(home.Coordinate, bounds);
                // A fractional home zoom is truncated, and a zoom outside 0..20 throws on the
                // index.
                scaleVector = GeoMapData.Scales[(int)home.Zoom];
                // The viewport takes the size of the home scale before it is centred on the home
                // position.
                if (!clientSize.Width.Equals(0) && !clientSize.Height.Equals(0))
                {
                    viewPort.Width = Math.Min(clientSize.Width / scaleVector.X, bounds.Width);
                    viewPort.Height = Math.Min(clientSize.Height / scaleVector.Y, bounds.Height);
                }
                viewPort.Location = new Point(position.X - viewPort.Width / 2, position.Y - viewPort.Height / 2);
            }

            // With a zero client size, or a zero scale below, the method returns early and leaves
            // the transform as it was. In the locked case the viewport location has already moved.
            if (clientSize.Width.Equals(0) || clientSize.Height.Equals(0))
            {
                return;
            }

            if (scaleVector.X.Equals(0) || scaleVector.Y.Equals(0))
            {
                return;
            }
            
            // The viewport size in world units is the client pixels divided by the scale, capped
            // at the bounds.
            viewPort.Width = clientSize.Width / scaleVector.X;
            viewPort.Height = clientSize.Height / scaleVector.Y;
            
            if (viewPort.Width > bounds.Width)
            {
                viewPort.Width = bounds.Width;
            }
            if (viewPort.Height > bounds.Height)
            {
                viewPort.Height = bounds.Height;
            }

            // The viewport is pushed back inside the bounds. The right and bottom edges are
            // clamped before the left and top, so if the two conflict the left or top edge wins.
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

            // This centres the map when the scaled bounds are smaller than the client; a client
            // 1000 wide showing bounds 400 wide at scale 2 draws 800 pixels, so the offset is 100.
            var drawOffset = new Vector
                (
                clientSize.Width > bounds.Width * scaleVector.X ? (clientSize.Width - (bounds.Width * scaleVector.X)) / 2 : 0,
                clientSize.Height > bounds.Height * scaleVector.Y ? (clientSize.Height - (bounds.Height * scaleVector.Y)) / 2 : 0
                );

            // The matrix scales first and then translates in pixels, so a world point x maps to (x
            // - viewPort.X) * scale + offset.
            transform = Matrix.Identity;
            transform.Scale(scaleVector.X, scaleVector.Y);
            transform.Translate(-viewPort.X * scaleVector.X + drawOffset.X, -viewPort.Y * scaleVector.Y + drawOffset.Y);
        }

        public override IUiProperties GetUiProperties(object context)
        {
            return new MapUiProperties(this);
        }

        public override IEnumerable<MapItem> GetAllItems()
        {
            if (SlippyMap != null)
            {
                yield return this.SlippyMap;
            }
            foreach (var mapItem in Items)
            {
                yield return mapItem;
            }
            if (Attribution != null)
            {
                yield return this.Attribution;
            }
        }

        /// <summary>
        /// A minimal scene-data holder that only carries the base view into OsmData.GetUnits.
        /// Compute returns null, and Clone returns the struct value itself.
        /// </summary>
        private struct ViewData : ISceneData, ICloneable
        {
            public Rect Bounds { get; set; }

            public Size ClientSize { get; set; }

            public Vector ScaleVector { get; set; }

            public Rect ViewPort { get; set; }

            public Matrix Transform { get; set; }

            public IScene Compute(TimeSpan renderTime)
            {
                return null;
            }

            public object Clone()
            {
                return this;
            }
        }

        public Attribution Attribution { get; set; }

        public override object Clone()
        {
            return new GeoMapData(this);
        }

        protected override void Calculate()
        {
            // Runs the shared calculation on this instance's stored fields, so the results land
            // back in them.
            Calculate(_bounds, _clientSize, ref _scaleVector, ref _viewPort, ref _transform, _lockPosition, _homePosition);
        }
    }
}
