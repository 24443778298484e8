/*
 * Wires a channel detail page to its view model. The constructor builds the designer layout and
 * names the view model type; the ViewModelBinding handler, once a view model is attached, binds
 * the header to the title, the data source box's text and icon and the data ID box to view model
 * properties, and hooks the two buttons to commands. An error manager registered with the bindings
 * shows property errors from the same view model.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.D2D;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Channel.Editors;
using CentralServer;
using Garvanex.Shell.Views.Common;
using SharpDX;
using System.Windows;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public partial class DataSourceConfigurationView : DetailPageView
    {
        public DataSourceConfigurationView()
        {
            this.InitializeComponent();

            this.ViewModelType = typeof (DataSourceConfigurationViewModel);
            this.ViewModelBinding += this.DataSourceConfigurationView_ViewModelBinding;
        }

        private void DataSourceConfigurationView_ViewModelBinding(object sender, EventArgs e)
        {
            // The cast assumes the base page created an instance of the type set in the
            // constructor.
            var viewModel = (DataSourceConfigurationViewModel)this.ViewModel;

            // One-way, so the header only shows Title and never writes back to it.
            this.ControlBindings.AddOneWayBinding(this.Header, x => x.Text, viewModel, x => x.Title);

            this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = this.ViewModel });

            // Text and icon both come from the DataSourceId sub-model, so a new selection from the
            // command updates both parts of the box together.
            this.ControlBindings.AddBinding(this._dataSource.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue, viewModel, x => x.DataSourceId.Text);
            this.ControlBindings.AddBinding(this._dataSource.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image, viewModel, x => x.DataSourceId.Image);
            this.ControlBindings.AddBinding(this._dataId.TextEdit,
                x => x.EditValue, viewModel, x => x.DataId);

            // The data source edit is read-only in the designer, so this button's command is the
            // only way the user can change the source.
            this.ControlBindings.AddCommandBinding(
                this._dataSource.GarvanexIconTextEditButton.SimpleButton,
                viewModel.SelectDataSourceCommand,
                BindingOptions.DisableWhenVisitor);

            // The link button under the data ID opens the overlay placement dialog.
            this.ControlBindings.AddCommandBinding(
                this._overlayConfiguration,
                viewModel.ShowMotionExclusionGridCommand,
                BindingOptions.DisableWhenVisitor);
        }
    }
}
