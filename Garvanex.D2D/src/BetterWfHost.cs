/*
 * Hosts Direct2D rendering of a scene inside a Windows Forms control. Initiaize must run before
 * the window handle is created, and it creates the renderer and controller once. Each handle
 * creation builds a fresh set of Direct2D and DirectWrite objects, scene resources and a
 * presenter, all owned by one disposable collection. That collection is emptied when the handle
 * goes away or the set is rebuilt. Requests from outside are queued onto the UI thread with
 * BeginInvoke, and the controller is disposed only when the handle is destroyed for good, not
 * while it is being recreated.
 */
using System.Threading;
using System.Windows.Forms;
using Garvanex.Infrastructure.Ui;
using Garvanex.Infrastructure.Utililities;
using SharpDX.Direct2D1;
using SharpDX.DirectWrite;
using Factory = SharpDX.DirectWrite.Factory;

namespace Garvanex.D2D
{
    public class BetterWfHost : Control
    {
        /// <summary>
        /// Owns every object InitializeRendering creates, so one DisposeAndClear releases the whole
        /// rendering set.
        /// </summary>
        private readonly DisposableCollection _disposables = new DisposableCollection();
        private IController _controller;
        /// <summary>
        /// Non-null once Initiaize has run; CheckInitialized uses it as the initialized flag.
        /// </summary>
        private IFactory _objectFactory;
        private ISceneRenderer _renderer;
        private Factory _directWriteFactory;
        private SharpDX.Direct2D1.Factory _factory;
        /// <summary>
        /// True only after InitializeRendering has completed; paint, resize and queued callbacks
        /// check it before they touch the render target or presenter.
        /// </summary>
        private bool _isInitialized;
        private Presenter _presenter;
        private WindowRenderTarget _renderTarget;

        private ISceneResources _resources;

        public BetterWfHost()
        {
            // Together with the empty OnPaintBackground, these styles send all painting through
            // OnPaint and repaint the control whenever it is resized.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            UpdateStyles();

            HandleDestroyed += BetterWfHost_HandleDestroyed;
        }

        private void BetterWfHost_HandleDestroyed(object sender, System.EventArgs e)
        {
            // During handle recreation the controller has to survive, because OnHandleCreated
            // builds new rendering objects around the same controller.
            if (!RecreatingHandle)
                Terminate();
        }

        public void Initiaize(IFactory factory)
        {
            // A second call throws, so the renderer and controller are created once per control
            // and outlive any number of handle recreations.
            if (_objectFactory != null)
            {
                throw new System.Exception("Already initialized");
            }
            _objectFactory = factory;
            _renderer = factory.CreateRenderer();
            _controller = factory.CreateController(new WfUiEventSource(this));
        }

        public void Terminate()
        {
            // Only the controller is released; _controller still refers to the disposed instance
            // afterwards.
            var disposable = _controller as System.IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }

        public IController Controller
        {
            get { return _controller; }
        }

        private void CheckInitialized()
        {
            if (_objectFactory == null)
            {
                throw new System.Exception("Not initialized");
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus on click lets later keyboard events reach this control.
            if (!Focused)
            {
                Focus();
            }
            base.OnMouseDown(e);
        }

        protected override void OnResize(System.EventArgs e)
        {
            if (_isInitialized)
            {
                // This is the same object InitializeResources locks while it raises
                // InitializingResources. The render target was sized from ClientSize when it was
                // created and has to follow every later resize.
                lock (_renderTarget)
                {
                    _renderTarget.Resize(ClientSize.ToSize2());
                }
            }

            base.OnResize(e);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Do not delete, this prevent WF from drawing background and creating flickering.
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_isInitialized)
            {
                // Nothing is drawn here; the controller is asked for an update while its lock is
                // held.
                using (Controller.Lock())
                {
                    Controller.RequestUpdate();
                }
            }
            else
            {
                // Reached when rendering was never set up, for example after a
                // DllNotFoundException in OnHandleCreated.
                e.Graphics.Clear(BackColor);
                System.Windows.Forms.TextRenderer.DrawText(e.Graphics, "Direct2D rendering is not available.", Font, ClientRectangle, ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }


        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);

            if (this.IsDesignMode())
            {
                return;
            }

            // Throws if Initiaize was not called before the handle was created.
            CheckInitialized();
            try
            {
                InitializeRendering();
            }
            catch (System.DllNotFoundException ex)
            {
                // Without Direct2D (Mono, no DirectX) the controller still works; the control
                // only shows a note instead of the scene.
                System.Diagnostics.Trace.TraceWarning("Direct2D rendering is not available: {0}", ex.Message);
                // Releases whatever InitializeRendering created before it failed; _isInitialized
                // stays false, so OnPaint shows the fallback text.
                _disposables.DisposeAndClear();
            }
        }

        protected override void OnHandleDestroyed(System.EventArgs e)
        {
            if (_isInitialized)
            {
                _isInitialized = false;
                // The handler is removed before the presenter is disposed, so a disposed presenter
                // no longer calls back into this control.
                _presenter.RecreateTarget -= _scenePresenter_RecreateTarget;
            }
            _disposables.DisposeAndClear();

            // The base call raises HandleDestroyed, so Terminate runs after the rendering objects
            // have already been disposed.
            base.OnHandleDestroyed(e);
        }

        private void _scenePresenter_RecreateTarget(object sender, System.EventArgs e)
        {
            RecreateResources();
        }

        public void RecreateResources()
        {
            CheckInitialized();
           
            // The work is queued to the UI thread, which needs a window handle to exist. The
            // handle may be gone by the time the callback runs, hence the IsHandleCreated check,
            // and an update is requested either way.
            this.BeginInvoke(new System.Action(() =>
            {
                if (IsHandleCreated)
                {
                    InitializeRendering();
                }

                using (Controller.Lock())
                {
                    Controller.RequestUpdate();
                }
            }));
        }

        protected void InitializeRendering()
        {
            CheckInitialized();

            // When rebuilding, the old set is torn down and the flag cleared first, so a failure
            // further down leaves the control marked uninitialized.
            if (_isInitialized)
            {
                _isInitialized = false;
                _presenter.RecreateTarget -= _scenePresenter_RecreateTarget;

                _disposables.DisposeAndClear();
            }

            // The factory is single-threaded; the public entry points below queue their work onto
            // the UI thread with BeginInvoke.
            _disposables.Add(_factory = new SharpDX.Direct2D1.Factory(SharpDX.Direct2D1.FactoryType.SingleThreaded, DebugLevel.None));
            _disposables.Add(_directWriteFactory = new Factory());

            // The target is bound to this window's handle and starts at the current client size;
            // OnResize keeps it in step after that.
            _disposables.Add(_renderTarget = new WindowRenderTarget(_factory, new RenderTargetProperties(new PixelFormat(SharpDX.DXGI.Format.B8G8R8A8_UNorm, AlphaMode.Premultiplied)), new HwndRenderTargetProperties() { Hwnd = Handle, PixelSize = ClientSize.ToSize2(), PresentOptions = PresentOptions.None }));
            _disposables.Add(_resources = _objectFactory.CreateResources());


            // Resources are initialized before the event so handlers receive ready objects, and
            // the presenter is created last because it takes all of them.
            _resources.Initialize(_renderTarget, _directWriteFactory);

            var args = new InitializingResourcesEventArgs(_renderTarget, _resources, _directWriteFactory);
            OnInitializingResources(args);

            _disposables.Add(_presenter = new Presenter(_renderTarget, _controller, _renderer, _resources));
            _presenter.RecreateTarget += _scenePresenter_RecreateTarget;

            // Set only after every step above has succeeded.
            _isInitialized = true;
        }

        public void InitializeResources()
        {
            CheckInitialized();

            // Re-raises InitializingResources with the current objects on the UI thread, then
            // presents. It does nothing if rendering is not set up when the callback runs.
            this.BeginInvoke(new System.Action(() =>
            {
                if (!_isInitialized)
                {
                    return;
                }

                InitializingResourcesEventArgs args;
                lock (_renderTarget)
                {
                    args = new InitializingResourcesEventArgs(_renderTarget, _resources, _directWriteFactory);
                    OnInitializingResources(args);
                }

                _presenter.Present();
            }));
        }

        public void RequestRender()
        {
            CheckInitialized();

            // Queues one presentation on the UI thread, and skips it if rendering was torn down in
            // the meantime.
            this.BeginInvoke(new System.Action(() =>
            {
                if (!_isInitialized)
                {
                    return;
                }

                _presenter.Present();
            }));
        }

        #region Events

        /// <summary>
        /// Carries the render target, scene resources and DirectWrite factory currently in use.
        /// They belong to the host's disposable collection and are replaced on each rebuild.
        /// </summary>
        public class InitializingResourcesEventArgs : System.EventArgs
        {
            public InitializingResourcesEventArgs(RenderTarget renderTarget, ISceneResources resources, Factory directWriteFactory)
            {
                RenderTarget = renderTarget;
                Resources = resources;
                DirectWriteFactory = directWriteFactory;
            }

            public ISceneResources Resources
            {
                get;
                private set;
            }

            public RenderTarget RenderTarget
            {
                get;
                private set;
            }

            public Factory DirectWriteFactory
            {
                get;
                private set;
            }
        }

        public event System.EventHandler<InitializingResourcesEventArgs> InitializingResources;
        protected virtual void OnInitializingResources(InitializingResourcesEventArgs eventArgs)
        {
            // Copying the delegate first means an unsubscription between the null check and the
            // call cannot leave a null handler to invoke.
            var handler = InitializingResources;
            if (handler != null) handler(this, eventArgs);
        }

        #endregion Events
    }
}
