using BruTile;
using BruTile.Cache;
using BruTile.Predefined;
using Garvanex.Infrastructure.Ui;
using SharpDX;
using System.Windows;

namespace Garvanex.D2D.Maps.GeoMap
{
	// The map data of this generation is named GeoMapData; MapData below means it.
	using MapData = Garvanex.D2D.Maps.GeoMap.GeoMapData;

	public class MapController : Controller<MapData>
	{
		/// <summary>
		/// Shared spherical Mercator schema with zoom levels 0 through 18 inclusive.
		/// </summary>
		readonly public static ITileSchema TileSchema = new GlobalSphericalMercator(minZoom: 0, maxZoom: 18);

		public MapController()
		{
		}
	}
}
