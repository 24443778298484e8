using SharpDX;

namespace Garvanex.D2D.Maps.ImageMap
{
    /// <summary>
    /// Builds the image-map editor (the marking page): renderer, editor controller and resources.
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
            // The area around a fitted map is drawn grey so the map's edges stay visible.
            return new MapResources { BackColor = new Color4(0.85f, 0.85f, 0.85f, 1f) };
        }
    }
}
