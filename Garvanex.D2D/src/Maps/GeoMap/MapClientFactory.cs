/*
 * Supplies the geo map's renderer, a controller bound to the given UI event source, and resources
 * with no back color set.
 */
using Garvanex.Infrastructure.Ui;
using SharpDX;

namespace Garvanex.D2D.Maps.GeoMap
{
	public class MapClientFactory : IFactory
	{
		public ISceneRenderer CreateRenderer()
		{
			return new MapRenderer();
		}

		public IController CreateController(IUiEventSource ui)
		{
			return new MapClientController(ui);
		}

		public ISceneResources CreateResources()
		{
			return new MapResources {BackColor = null};
		}
	}
}
