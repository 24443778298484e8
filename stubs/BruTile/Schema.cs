// Stand-in for the BruTile library: extents, tile indexes and the tile schema maths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace BruTile
{
    /// <summary>
    /// An axis-aligned box in schema units (y grows to the north).
    /// </summary>
    public struct Extent : IEquatable<Extent>
    {
        public Extent(double minX, double minY, double maxX, double maxY)
            : this()
        {
            MinX = Math.Min(minX, maxX);
            MinY = Math.Min(minY, maxY);
            MaxX = Math.Max(minX, maxX);
            MaxY = Math.Max(minY, maxY);
        }

        public double MinX { get; private set; }

        public double MinY { get; private set; }

        public double MaxX { get; private set; }

        public double MaxY { get; private set; }

        public double Width => MaxX - MinX;

        public double Height => MaxY - MinY;

        public double CenterX => (MinX + MaxX) / 2;

        public double CenterY => (MinY + MaxY) / 2;

        public double Area => Width * Height;

        public bool Intersects(Extent other)
        {
            return MinX < other.MaxX && other.MinX < MaxX && MinY < other.MaxY && other.MinY < MaxY;
        }

        /// <summary>
        /// The common part; an extent of zero size when they do not overlap.
        /// </summary>
        public Extent Intersect(Extent other)
        {
            if (!Intersects(other))
            {
                return new Extent();
            }
            return new Extent(Math.Max(MinX, other.MinX), Math.Max(MinY, other.MinY), Math.Min(MaxX, other.MaxX), Math.Min(MaxY, other.MaxY));
        }

        public bool Equals(Extent other)
        {
            return MinX.Equals(other.MinX) && MinY.Equals(other.MinY) && MaxX.Equals(other.MaxX) && MaxY.Equals(other.MaxY);
        }

        public override bool Equals(object obj)
        {
            return obj is Extent && Equals((Extent)obj);
        }

        public override int GetHashCode()
        {
            return MinX.GetHashCode() ^ (MinY.GetHashCode() * 3) ^ (MaxX.GetHashCode() * 7) ^ (MaxY.GetHashCode() * 11);
        }
    }

    /// <summary>
    /// Column, row and level of a tile; row 0 is the northern edge.
    /// </summary>
    public struct TileIndex : IEquatable<TileIndex>
    {
        public TileIndex(int col, int row, string level)
            : this()
        {
            Col = col;
            Row = row;
            Level = level;
        }

        public int Col { get; private set; }

        public int Row { get; private set; }

        public string Level { get; private set; }

        public bool Equals(TileIndex other)
        {
            return Col == other.Col && Row == other.Row && Level == other.Level;
        }

        public override bool Equals(object obj)
        {
            return obj is TileIndex && Equals((TileIndex)obj);
        }

        public override int GetHashCode()
        {
            return ((Level ?? string.Empty).GetHashCode() * 397) ^ (Col * 7919) ^ Row;
        }

        public override string ToString()
        {
            return Level + "/" + Col + "/" + Row;
        }
    }

    public class TileInfo
    {
        public TileIndex Index { get; set; }

        public Extent Extent { get; set; }
    }

    /// <summary>
    /// Size of one pixel in schema units at a level (levels are named by ids, "0", "1" ...).
    /// </summary>
    public struct Resolution
    {
        public Resolution(string id, double unitsPerPixel)
            : this()
        {
            Id = id;
            UnitsPerPixel = unitsPerPixel;
        }

        public string Id { get; private set; }

        public double UnitsPerPixel { get; private set; }
    }

    public interface ITileSchema
    {
        string Name { get; }

        Extent Extent { get; }

        int TileWidth { get; }

        int TileHeight { get; }

        /// <summary>
        /// Levels from the coarsest up.
        /// </summary>
        IDictionary<string, Resolution> Resolutions { get; }

        IEnumerable<TileInfo> GetTileInfos(Extent extent, string levelId);
    }

    public interface ITileProvider
    {
        /// <summary>
        /// The encoded tile image, or null when there is none.
        /// </summary>
        byte[] GetTile(TileInfo tileInfo);
    }

    public interface ITileSource : ITileProvider
    {
        ITileSchema Schema { get; }

        string Name { get; }
    }

    public static class Utilities
    {
        /// <summary>
        /// The id of the level whose resolution is closest to the given units per pixel.
        /// </summary>
        public static string GetNearestLevel(IDictionary<string, Resolution> resolutions, double unitsPerPixel)
        {
            if (resolutions == null || resolutions.Count == 0)
            {
                throw new ArgumentException("No resolutions.", nameof(resolutions));
            }
            return resolutions.OrderBy(r => Math.Abs(r.Value.UnitsPerPixel - unitsPerPixel)).First().Key;
        }
    }
}

namespace BruTile.Predefined
{
    /// <summary>
    /// The square Web-Mercator schema of slippy-map tiles: 256 pixel tiles, level 0 is one tile
    /// for the whole world, each level doubles the tiles per axis.
    /// </summary>
    public class GlobalSphericalMercator : ITileSchema
    {
        public const double HalfWorld = 20037508.342789244;

        private readonly SortedList<string, Resolution> _resolutions = new SortedList<string, Resolution>(new LevelIdComparer());

        public GlobalSphericalMercator(int minZoom = 0, int maxZoom = 19)
        {
            if (minZoom < 0 || maxZoom < minZoom)
            {
                throw new ArgumentOutOfRangeException(nameof(maxZoom));
            }
            for (var level = minZoom; level <= maxZoom; level++)
            {
                var id = level.ToString(System.Globalization.CultureInfo.InvariantCulture);
                _resolutions.Add(id, new Resolution(id, 2 * HalfWorld / TileWidth / (1 << level)));
            }
        }

        public string Name => "GlobalSphericalMercator";

        public Extent Extent => new Extent(-HalfWorld, -HalfWorld, HalfWorld, HalfWorld);

        public int TileWidth => 256;

        public int TileHeight => 256;

        public IDictionary<string, Resolution> Resolutions => _resolutions;

        /// <summary>
        /// The tiles of a level that overlap the extent, row by row from the north.
        /// </summary>
        public IEnumerable<TileInfo> GetTileInfos(Extent extent, string levelId)
        {
            Resolution resolution;
            if (levelId == null || !_resolutions.TryGetValue(levelId, out resolution))
            {
                yield break;
            }
            var level = int.Parse(levelId, System.Globalization.CultureInfo.InvariantCulture);
            var area = extent.Intersect(Extent);
            if (area.Width <= 0 || area.Height <= 0)
            {
                yield break;
            }
            var tileSize = resolution.UnitsPerPixel * TileWidth;
            var count = 1 << level;
            var firstCol = Clamp((int)Math.Floor((area.MinX + HalfWorld) / tileSize), count);
            var lastCol = Clamp((int)Math.Ceiling((area.MaxX + HalfWorld) / tileSize) - 1, count);
            var firstRow = Clamp((int)Math.Floor((HalfWorld - area.MaxY) / tileSize), count);
            var lastRow = Clamp((int)Math.Ceiling((HalfWorld - area.MinY) / tileSize) - 1, count);
            for (var row = firstRow; row <= lastRow; row++)
            {
                for (var col = firstCol; col <= lastCol; col++)
                {
                    var minX = -HalfWorld + col * tileSize;
                    var maxY = HalfWorld - row * tileSize;
                    yield return new TileInfo
                    {
                        Index = new TileIndex(col, row, levelId),
                        Extent = new Extent(minX, maxY - tileSize, minX + tileSize, maxY)
                    };
                }
            }
        }

        private static int Clamp(int value, int count)
        {
            return Math.Max(0, Math.Min(count - 1, value));
        }

        /// <summary>
        /// Orders level ids by their number, so "10" comes after "9".
        /// </summary>
        private sealed class LevelIdComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                return int.Parse(x, System.Globalization.CultureInfo.InvariantCulture).CompareTo(int.Parse(y, System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }
}
