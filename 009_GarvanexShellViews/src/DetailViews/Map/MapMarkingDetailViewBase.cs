using System;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.D2D;
using Garvanex.D2D.Maps;

namespace Garvanex.Shell.Views.DetailViews.Map
{
    /// <summary>
    /// Hosts a map editor (a Direct2D scene with its editor controller) for a marking page view
    /// model: hands the view model's scene to the controller and reports the editor's changes.
    /// </summary>
    public abstract class MapMarkingDetailViewBase : GarvanexXtraView
    {
        private readonly BetterWfHost _host;
        private MapMarkingDetailViewModelBase _viewModel;

        protected MapMarkingDetailViewBase(IFactory editorFactory)
        {
            _host = new BetterWfHost { Dock = DockStyle.Fill, Name = "_host" };
            _host.Initiaize(editorFactory);
            Controls.Add(_host);

            ViewModelType = typeof(MapMarkingDetailViewModelBase);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;

            Controller.Touched += Controller_Changed;
            Controller.ItemsCollectionUpdated += Controller_Changed;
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
            using (Controller.Lock())
            {
                SetControllerData(_viewModel.MapData);
                Controller.Fit();
                Controller.RequestUpdate();
            }
        }

        private void Controller_Changed(object sender, EventArgs e)
        {
            _viewModel?.Touch();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Controller.Touched -= Controller_Changed;
                Controller.ItemsCollectionUpdated -= Controller_Changed;
                _host.Terminate();
            }
            base.Dispose(disposing);
        }
    }
}
