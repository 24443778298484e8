using BruTile;
using BruTile.Cache;
using BruTile.Predefined;
using BruTile.Web;
using Garvanex.Infrastructure.Ui;
using SharpDX;
using System.Windows;

namespace Garvanex.D2D.Maps.GeoMap
{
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
