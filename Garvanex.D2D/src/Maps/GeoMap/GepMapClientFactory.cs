/*
 * Supplies the geographic map view's renderer, controller and resources, with a yellow brush for
 * active handles and no back colour.
 */
using SharpDX;

namespace Garvanex.D2D.Maps.GeoMap
{
    public class GepMapClientFactory : IFactory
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
            // A null back color means Clear is called with no color.
            return new MapResources
            {
                BackColor = null,
                HandleSelectedBrushColor = new Color4(Color.Yellow.ToVector4())
            };
        }
    }
}
