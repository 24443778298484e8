// Stand-in for the BruTile library: tile caches, one in memory and one that reads a local folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace BruTile.Cache
{
    /// <summary>
    /// Tiles kept in memory, at most MaxTiles of them; the oldest go first.
    /// </summary>
    public class MemoryCache<T>
    {
        private readonly Dictionary<TileIndex, T> _tiles = new Dictionary<TileIndex, T>();
        private readonly LinkedList<TileIndex> _order = new LinkedList<TileIndex>();
        private readonly object _sync = new object();

        public MemoryCache(int maxTiles = 512)
        {
            MaxTiles = maxTiles;
        }

        public int MaxTiles { get; private set; }

        public int TileCount
        {
            get
            {
                lock (_sync)
                {
                    return _tiles.Count;
                }
            }
        }

        public void Add(TileIndex index, T tile)
        {
            lock (_sync)
            {
                if (_tiles.ContainsKey(index))
                {
                    _order.Remove(index);
                }
                _tiles[index] = tile;
                _order.AddLast(index);
                while (_tiles.Count > MaxTiles)
                {
                    var oldest = _order.First.Value;
                    _order.RemoveFirst();
                    _tiles.Remove(oldest);
                }
            }
        }

        public void Remove(TileIndex index)
        {
            lock (_sync)
            {
                if (_tiles.Remove(index))
                {
                    _order.Remove(index);
                }
            }
        }

        /// <summary>
        /// The cached tile, or default(T) when it is not cached.
        /// </summary>
        public T Find(TileIndex index)
        {
            lock (_sync)
            {
                T tile;
                return _tiles.TryGetValue(index, out tile) ? tile : default(T);
            }
        }

        public bool Contains(TileIndex index)
        {
            lock (_sync)
            {
                return _tiles.ContainsKey(index);
            }
        }
    }

    /// <summary>
    /// Tiles stored as files {directory}/{level}/{col}/{row}.{format}, the layout slippy-map tile
    /// folders use.
    /// </summary>
    public class FileCache : ITileProvider
    {
        public FileCache(string directory, string format)
        {
            Directory = directory;
            Format = format;
        }

        public string Directory { get; private set; }

        public string Format { get; private set; }

        public string GetFileName(TileIndex index)
        {
            return Path.Combine(Directory, index.Level, index.Col.ToString(), index.Row + "." + Format);
        }

        public bool Exists(TileIndex index)
        {
            return File.Exists(GetFileName(index));
        }

        /// <summary>
        /// The file's bytes, or null when the tile is not in the folder.
        /// </summary>
        public byte[] Find(TileIndex index)
        {
            var fileName = GetFileName(index);
            return File.Exists(fileName) ? File.ReadAllBytes(fileName) : null;
        }

        public void Add(TileIndex index, byte[] image)
        {
            var fileName = GetFileName(index);
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            File.WriteAllBytes(fileName, image);
        }

        public byte[] GetTile(TileInfo tileInfo)
        {
            return Find(tileInfo.Index);
        }
    }
}
