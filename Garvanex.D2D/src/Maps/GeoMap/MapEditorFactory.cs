using SharpDX;

namespace Garvanex.D2D.Maps.GeoMap
{
    /// <summary>
    /// Builds the geo-map editor (the geo marking page): renderer, editor controller and
    /// resources.
    /// </summary>
    public class MapEditorFactory : IFactory
    {
        public ISceneRenderer CreateRenderer()
        {
            return new MapRenderer();
        }

        public IController CreateController(IUiEventSource ui)
        {
            return new MapEditorController(ui);
        }

        public ISceneResources CreateResources()
        {
            return new MapResources { BackColor = new Color4(0.85f, 0.85f, 0.85f, 1f) };
        }
    }
}
