using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using SharpDX;
using SharpDX.Direct2D1;
using DirectWriteFactory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D
{
    /// <summary>
    /// Brushes, formats and bitmaps of one render target.
    /// </summary>
    public interface ISceneResources : IDisposable
    {
        DirectWriteFactory DirectWriteFactory { get; }

        void Initialize(RenderTarget renderTarget, DirectWriteFactory directWriteFactory);
    }

    /// <summary>
    /// Draws a whole scene.
    /// </summary>
    public interface ISceneRenderer
    {
        void Render(RenderTarget renderTarget, ISceneResources resources, IScene scene);
    }

    /// <summary>
    /// Draws one kind of scene item on one layer.
    /// </summary>
    public interface ISceneItemRenderer
    {
        void Render(RenderTarget renderTarget, DirectWriteFactory directWriteFactory, ISceneResources resources, IScene scene, ISceneItem sceneItem, ILayer layer);
    }

    /// <summary>
    /// The factories a scene draws with.
    /// </summary>
    public class Cache
    {
        public Cache(Factory direct2D1Factory, DirectWriteFactory directWriteFactory)
        {
            Direct2D1Factory = direct2D1Factory;
            DirectWriteFactory = directWriteFactory;
        }

        public Factory Direct2D1Factory { get; private set; }

        public DirectWriteFactory DirectWriteFactory { get; private set; }
    }

    public class RenderEventArgs : EventArgs
    {
        public RenderEventArgs(RenderTarget renderTarget, Cache cache)
        {
            RenderTarget = renderTarget;
            Cache = cache;
        }

        public RenderTarget RenderTarget { get; private set; }

        public Cache Cache { get; private set; }
    }

    public class RenderingEventArgs<TResources, TScene> : EventArgs
    {
        public RenderingEventArgs(RenderTarget renderTarget, TResources resources, TScene scene)
        {
            RenderTarget = renderTarget;
            Resources = resources;
            Scene = scene;
        }

        public RenderTarget RenderTarget { get; private set; }

        public TResources Resources { get; private set; }

        public TScene Scene { get; private set; }
    }

    public class LayerRenderingEventArgs<TResources, TScene, TLayer> : RenderingEventArgs<TResources, TScene>
    {
        public LayerRenderingEventArgs(RenderingEventArgs<TResources, TScene> e, TLayer layer)
            : base(e.RenderTarget, e.Resources, e.Scene)
        {
            Layer = layer;
        }

        public TLayer Layer { get; private set; }
    }

    /// <summary>
    /// A layer per value of an enum, drawn in the enum's order.
    /// </summary>
    public abstract class EnumLayer<TEnum, TLayer> : ILayer
        where TEnum : struct
        where TLayer : EnumLayer<TEnum, TLayer>, new()
    {
        public TEnum LayerType { get; private set; }

        public int Index { get; private set; }

        public static IList<TLayer> CreateLayers()
        {
            return Enum.GetValues(typeof(TEnum)).Cast<TEnum>()
                .Select((value, index) => new TLayer { LayerType = value, Index = index })
                .ToList();
        }

        public override string ToString()
        {
            return LayerType.ToString();
        }
    }

    /// <summary>
    /// Draws a scene layer by layer: clears, then raises each layer in order; item renderers are
    /// picked by the subclass.
    /// </summary>
    public abstract class SceneRenderer<TResources, TScene, TLayer> : ISceneRenderer
        where TResources : ISceneResources
        where TScene : IScene
        where TLayer : ILayer
    {
        private readonly IList<TLayer> _layers;

        protected SceneRenderer(IEnumerable<TLayer> layers)
        {
            _layers = layers.ToList();
        }

        public IList<TLayer> Layers => _layers;

        public void Render(RenderTarget renderTarget, ISceneResources resources, IScene scene)
        {
            var e = new RenderingEventArgs<TResources, TScene>(renderTarget, (TResources)resources, (TScene)scene);
            OnClearing(e);
            OnRendering(e);
        }

        protected abstract ISceneItemRenderer GetRenderer(ISceneItem item);

        protected virtual void OnClearing(RenderingEventArgs<TResources, TScene> e)
        {
        }

        protected virtual void OnRendering(RenderingEventArgs<TResources, TScene> e)
        {
            foreach (var layer in _layers)
            {
                OnLayerRendering(new LayerRenderingEventArgs<TResources, TScene, TLayer>(e, layer));
            }
        }

        protected virtual void OnLayerRendering(LayerRenderingEventArgs<TResources, TScene, TLayer> e)
        {
            foreach (var item in e.Scene.Items)
            {
                if (item.IsDrawableOnLayer(e.Layer))
                {
                    SafeRender(e.RenderTarget, e.Scene, item, e.Resources, e.Layer);
                }
            }
        }

        /// <summary>
        /// Draws one item; an item without a renderer is skipped, and a failing item is traced so
        /// the rest of the frame is still drawn.
        /// </summary>
        protected void SafeRender(RenderTarget renderTarget, TScene scene, ISceneItem item, TResources resources, TLayer layer)
        {
            var renderer = GetRenderer(item);
            if (renderer == null)
            {
                return;
            }
            try
            {
                renderer.Render(renderTarget, resources.DirectWriteFactory, resources, scene, item, layer);
            }
            catch (Exception ex) when (!(ex is SharpDXException))
            {
                Trace.TraceError("Rendering {0} on layer {1} failed: {2}", item.GetType().Name, layer, ex);
            }
        }
    }

    /// <summary>
    /// A computed frame that can also draw itself.
    /// </summary>
    public class Scene : IScene
    {
        private readonly List<ISceneItem> _items = new List<ISceneItem>();

        public Scene()
        {
            Transform = Matrix3x2.Identity;
            ViewTransform = System.Windows.Media.Matrix.Identity;
            BackColor = new Color4(1f, 1f, 1f, 1f);
        }

        public IEnumerable<ISceneItem> Items => _items;

        public IList<ISceneItem> ItemList => _items;

        public Rect Bounds { get; set; }

        /// <summary>
        /// The data snapshot the frame was computed from.
        /// </summary>
        public ISceneData SceneData { get; set; }

        /// <summary>
        /// Scene to client transform as Direct2D takes it.
        /// </summary>
        public Matrix3x2 Transform { get; set; }

        /// <summary>
        /// The same transform as the scene data holds it.
        /// </summary>
        public System.Windows.Media.Matrix ViewTransform { get; set; }

        public Vector ScaleVector { get; set; }

        public Color4 BackColor { get; set; }

        public Size2F Size { get; set; }

        public void Render(RenderTarget renderTarget, Cache cache)
        {
            OnRender(renderTarget, cache);
        }

        protected virtual void OnRender(RenderTarget renderTarget, Cache cache)
        {
            renderTarget.Transform = Transform;
            renderTarget.Clear(BackColor);
        }

        /// <summary>
        /// Turns a point size into device independent pixels at the desktop DPI.
        /// </summary>
        public float GetFontSizeDpi(float pointSize, Factory factory)
        {
            var dpi = factory != null ? factory.DesktopDpi.Height : 96f;
            return pointSize * dpi / 72f;
        }
    }

    /// <summary>
    /// Draws the controller's latest snapshot on the render target whenever the controller
    /// reports an update; asks for a new target when the device is lost.
    /// </summary>
    public class Presenter : IDisposable
    {
        private readonly IController _controller;
        private readonly ISceneRenderer _renderer;
        private readonly ISceneResources _resources;
        private readonly RenderTarget _renderTarget;
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private bool _isDisposed;

        public Presenter(RenderTarget renderTarget, IController controller, ISceneRenderer renderer, ISceneResources resources)
        {
            _renderTarget = renderTarget;
            _controller = controller;
            _renderer = renderer;
            _resources = resources;
            _controller.Updated += Controller_Updated;
        }

        public event EventHandler RecreateTarget;

        public void Present()
        {
            if (_isDisposed)
            {
                return;
            }

            var data = _controller.GetBuffer();
            if (data == null)
            {
                return;
            }

            var scene = data.Compute(_clock.Elapsed);
            lock (_renderTarget)
            {
                _renderTarget.BeginDraw();
                try
                {
                    _renderer.Render(_renderTarget, _resources, scene);
                }
                finally
                {
                    try
                    {
                        _renderTarget.EndDraw();
                    }
                    catch (SharpDXException ex) when (ex.Descriptor == SharpDX.Direct2D1.ResultCode.RecreateTarget)
                    {
                        RecreateTarget?.Invoke(this, EventArgs.Empty);
                    }
                }
            }
        }

        public void Dispose()
        {
            _isDisposed = true;
            _controller.Updated -= Controller_Updated;
        }

        private void Controller_Updated(object sender, EventArgs e)
        {
            Present();
        }
    }
}
