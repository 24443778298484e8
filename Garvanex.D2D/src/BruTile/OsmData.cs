using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows;
using BruTile;
using BruTile.Cache;
using BruTile.Predefined;

namespace Garvanex.D2D.BruTile
{
    /// <summary>
    /// One tile of a frame: where it lies in scene coordinates and its encoded image (null when
    /// the tile folder has no such tile).
    /// </summary>
    public class TileImage
    {
        public TileImage(TileIndex index, Rect bounds, byte[] data)
        {
            Index = index;
            Bounds = bounds;
            Data = data;
        }

        public TileIndex Index { get; private set; }

        public Rect Bounds { get; private set; }

        public byte[] Data { get; private set; }
    }

    /// <summary>
    /// Slippy-map tiles of the geo maps. The scene is the Web-Mercator square with north at the
    /// top (scene y = -Mercator y). Tiles are read from a local folder ({level}/{col}/{row}.png,
    /// set by the "GeoMapTileFolder" app setting, default "Tiles" beside the program) and kept in
    /// memory; nothing is fetched from the network.
    /// </summary>
    public class OsmData : IDisposable
    {
        public const string AttributionText = "\u00a9 OpenStreetMap contributors";
        public const string AttributionUrl = "https://www.openstreetmap.org/copyright";

        public static readonly ITileSchema TileSchema = new GlobalSphericalMercator(0, 18);

        private static readonly MemoryCache<byte[]> MemoryCache = new MemoryCache<byte[]>(512);
        private static readonly HashSet<TileIndex> Missing = new HashSet<TileIndex>();
        private static FileCache _fileCache;

        private readonly List<TileIndex> _loaded = new List<TileIndex>();
        private Extent _extent;
        private double _unitsPerPixel;

        public static string TileFolder
        {
            get { return FileCache.Directory; }
            set
            {
                lock (Missing)
                {
                    _fileCache = new FileCache(value, "png");
                    Missing.Clear();
                }
            }
        }

        private static FileCache FileCache
        {
            get
            {
                lock (Missing)
                {
                    if (_fileCache == null)
                    {
                        var folder = ConfigurationManager.AppSettings["GeoMapTileFolder"];
                        if (string.IsNullOrWhiteSpace(folder))
                        {
                            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tiles");
                        }
                        _fileCache = new FileCache(folder, "png");
                    }
                    return _fileCache;
                }
            }
        }

        /// <summary>
        /// Tiles of the last UpdateExtent, in the schema's order.
        /// </summary>
        public IList<TileIndex> CurrentTiles => _loaded.ToList();

        /// <summary>
        /// The visible part of the scene as a schema extent, cut to the given extent.
        /// </summary>
        public static Extent GetExtent(ISceneData data, Extent extent)
        {
            var viewPort = data.ViewPort;
            var visible = new Extent(viewPort.Left, -viewPort.Bottom, viewPort.Right, -viewPort.Top);
            return visible.Intersect(extent);
        }

        /// <summary>
        /// Schema units per client pixel at the data's scale.
        /// </summary>
        public static double GetUnits(ISceneData data, Extent extent)
        {
            var pixels = extent.Width * data.ScaleVector.X;
            return pixels.Equals(0) ? 0 : extent.Width / pixels;
        }

        public static double GetUnits(ISceneData data, ITileSchema schema)
        {
            return GetUnits(data, schema.Extent);
        }

        /// <summary>
        /// The tiles that cover the visible part of the scene at the level nearest to its scale.
        /// </summary>
        public static IList<TileImage> GetTileImages(ISceneData data)
        {
            if (data.ClientSize.Width.Equals(0) || data.ClientSize.Height.Equals(0))
            {
                return new TileImage[0];
            }
            var extent = GetExtent(data, TileSchema.Extent);
            if (extent.Width <= 0 || extent.Height <= 0)
            {
                return new TileImage[0];
            }
            var level = Utilities.GetNearestLevel(TileSchema.Resolutions, GetUnits(data, extent));
            return TileSchema.GetTileInfos(extent, level)
                .Select(info => new TileImage(info.Index, ToScene(info.Extent), GetTile(info)))
                .ToList();
        }

        /// <summary>
        /// Loads the tiles of the extent at the level of unitsPerPixel into memory, so the next
        /// frame finds them there; tiles this instance loaded before and no longer needs are let
        /// go.
        /// </summary>
        public void UpdateExtent(Extent extent, double unitsPerPixel)
        {
            if (extent.Equals(_extent) && unitsPerPixel.Equals(_unitsPerPixel))
            {
                return;
            }
            _extent = extent;
            _unitsPerPixel = unitsPerPixel;

            var level = Utilities.GetNearestLevel(TileSchema.Resolutions, unitsPerPixel);
            var needed = TileSchema.GetTileInfos(extent, level).ToList();
            foreach (var index in _loaded.Except(needed.Select(x => x.Index)).ToList())
            {
                MemoryCache.Remove(index);
            }
            _loaded.Clear();
            foreach (var info in needed)
            {
                GetTile(info);
                _loaded.Add(info.Index);
            }
        }

        public void Dispose()
        {
            foreach (var index in _loaded)
            {
                MemoryCache.Remove(index);
            }
            _loaded.Clear();
        }

        /// <summary>
        /// Schema extent to scene rectangle (y flipped).
        /// </summary>
        public static Rect ToScene(Extent extent)
        {
            return new Rect(extent.MinX, -extent.MaxY, extent.Width, extent.Height);
        }

        private static byte[] GetTile(TileInfo info)
        {
            var tile = MemoryCache.Find(info.Index);
            if (tile != null)
            {
                return tile;
            }
            lock (Missing)
            {
                if (Missing.Contains(info.Index))
                {
                    return null;
                }
            }
            tile = FileCache.GetTile(info);
            if (tile == null)
            {
                lock (Missing)
                {
                    Missing.Add(info.Index);
                }
                return null;
            }
            MemoryCache.Add(info.Index, tile);
            return tile;
        }
    }
}
