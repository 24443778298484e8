/*
 * Connects the definitions page's controls to a DefinitionsPageViewModel once a view model is
 * bound, and releases those connections on unbinding. The refresh button runs the reload command,
 * the tree and editor placeholder receive sub-view-models, and the warning strip shows the view
 * model's Warning text. Every binding goes through ControlBindings, so registration and clearing
 * stay paired.
 */
using System;
using System.Linq.Expressions;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views;
using DevExpress.XtraEditors;
using ICommand = Garvanex.Infrastructure.Bindings.Commands.ICommand;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions
{
    public partial class DefinitionsPageView : GarvanexXtraView
    {
        public DefinitionsPageView()
        {
            InitializeComponent();
            // Keeps the splitter visible only while the editor is, so no divider is left beside
            // empty space.
            _editorHolder.VisibleChanged += _editorView_VisibleChanged;
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }
        
        private void _editorView_VisibleChanged(object sender, EventArgs e)
        {
            _splitter.Visible = _editorHolder.Visible;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // Throws InvalidCastException if the bound view model is not a
            // DefinitionsPageViewModel.
            var viewModel = (DefinitionsPageViewModel)ViewModel;

            ControlBindings.AddCommandBinding(_refresh, viewModel, (Expression<Func<DefinitionsPageViewModel, ICommand>>)(x => x.ReloadConfigurationCommand), BindingOptions.Disabled, BindingOptions.Hidden);

            _itemsTreeView.ViewModel = viewModel.ItemsTable;

            ControlBindings.AddOneWayBinding<PlaceHolderView, object, DefinitionsPageViewModel, object>(
                _editorHolder,
                v => v.ViewModel,
                viewModel,
                vm => vm.EditorViewModel);

            // Shows the warning strip only when Warning has text: null or "" hides it, and "x"
            // shows it.
            ControlBindings.AddOneWayBinding<GarvanexBorder, bool, DefinitionsPageViewModel, string>(
                _warning,
                v => v.Visible,
                viewModel,
                vm => vm.Warning,
                x => !string.IsNullOrEmpty(x));

            ControlBindings.AddOneWayBinding<GarvanexLabel, string, DefinitionsPageViewModel, string>(
                _warningLabel,
                v => v.Text,
                viewModel,
                vm => vm.Warning);

            // Passes the saved-state flag to the tree's error holder as its edit value.
            ControlBindings.AddOneWayBinding<BaseEdit, object, DefinitionsPageViewModel, bool>(
                _itemsTreeView.ItemsErrorHolder,
                v => v.EditValue,
                viewModel,
                vm => vm.IsActualConfigurationSaved);

            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = ViewModel });
        }
        
        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            // Clears everything OnViewModelBinding added through ControlBindings, so a later
            // binding does not stack on it.
            ControlBindings.Clear();
        }
    }
}
