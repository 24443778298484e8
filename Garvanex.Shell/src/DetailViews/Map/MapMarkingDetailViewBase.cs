using System;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Grids.CustomPropertyGrid;
using Garvanex.D2D;
using Garvanex.D2D.Maps;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// Hosts a map editor (a Direct2D scene with its editor controller) for a marking page view
    /// model: hands the view model's scene to the controller and reports the editor's changes. The
    /// properties of the active item (of the map when none is) stand beside it, and its menu places
    /// a channel where it was opened.
    /// </summary>
    public abstract class MapMarkingDetailViewBase : GarvanexXtraView
    {
        private readonly BetterWfHost _host;
        private readonly GarvanexPropertyGridControl _properties;
        private MapMarkingDetailViewModelBase _viewModel;
        private object _shown;
        private bool _showing;
        private System.Drawing.Point _menuPoint;

        protected MapMarkingDetailViewBase(IFactory editorFactory)
        {
            _properties = new GarvanexPropertyGridControl { Dock = DockStyle.Right, Width = 260, Name = "_properties" }.DefaultUi();
            Controls.Add(_properties);
            _host = new BetterWfHost { Dock = DockStyle.Fill, Name = "_host", ContextMenuStrip = new ContextMenuStrip() };
            _host.ContextMenuStrip.Items.Add(Resources.MapMarkingDetailView_AddChannel, null, AddChannel_Click);
            _host.ContextMenuStrip.Opening += (sender, e) => _menuPoint = _host.PointToClient(Cursor.Position);
            _host.Initiaize(editorFactory);
            Controls.Add(_host);
            _host.BringToFront();

            ViewModelType = typeof(MapMarkingDetailViewModelBase);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;

            Controller.Touched += Controller_Changed;
            Controller.ItemsCollectionUpdated += Controller_Changed;
            Controller.Updated += Controller_Updated;
        }

        /// <summary>
        /// The editor controller of the hosted scene.
        /// </summary>
        public IMapEditorController Controller => (IMapEditorController)_host.Controller;

        /// <summary>
        /// Gives the controller the scene to edit.
        /// </summary>
        protected abstract void SetControllerData(MapData data);

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            _viewModel = (MapMarkingDetailViewModelBase)ViewModel;
            _viewModel.MapDataChanged += ViewModel_MapDataChanged;
            ShowMapData();
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            if (_viewModel != null)
            {
                _viewModel.MapDataChanged -= ViewModel_MapDataChanged;
                _viewModel = null;
            }
        }

        private void ViewModel_MapDataChanged(object sender, EventArgs e)
        {
            ShowMapData();
        }

        private void ShowMapData()
        {
            // Fitting a new scene is no edit of it (the geo editor reports it as one).
            _showing = true;
            try
            {
                using (Controller.Lock())
                {
                    SetControllerData(_viewModel.MapData);
                    Controller.Fit();
                    Controller.RequestUpdate();
                }
            }
            finally
            {
                _showing = false;
            }
            ShowProperties();
        }

        /// <summary>
        /// The grid follows the active item; the editor reports every change of its scene.
        /// </summary>
        private void Controller_Updated(object sender, EventArgs e)
        {
            if (_viewModel != null && ((object)Controller.GetActiveItem() ?? _viewModel.MapData) != _shown && IsHandleCreated)
            {
                BeginInvoke(new System.Action(ShowProperties));
            }
        }

        private void ShowProperties()
        {
            var item = Controller.GetActiveItem();
            _shown = (object)item ?? _viewModel?.MapData;
            _properties.SelectedObjects = item != null ? new object[] { item.GetUiProperties() }
                : _viewModel != null ? new object[] { _viewModel.MapData.GetUiProperties(null) } : null;
        }

        private void AddChannel_Click(object sender, EventArgs e)
        {
            IResource channel = null;
            if (_viewModel == null || !Utils.SelectAddableResource(ref channel, Resources.ChannelEditor_SelectAddableResource_Caption,
                    Resources.ChannelEditor_SelectAddableResource_TableCaption, x => x.Type == ResourceType.Channel, null))
            {
                return;
            }

            var item = _viewModel.CreateItem(MapItemType.Camera, channel.Id);
            if (item != null)
            {
                Controller.AddItem(item, _menuPoint);
            }
        }

        private void Controller_Changed(object sender, EventArgs e)
        {
            if (!_showing)
            {
                _viewModel?.Touch();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Controller.Touched -= Controller_Changed;
                Controller.ItemsCollectionUpdated -= Controller_Changed;
                Controller.Updated -= Controller_Updated;
                _host.Terminate();
            }
            base.Dispose(disposing);
        }
    }
}
