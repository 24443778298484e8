/*
 * Shows and edits a device's main fields. InitializeComponent builds the controls as one column of
 * five boxes. When a view model is attached, OnViewModelBinding binds each box to a
 * DeviceDetailViewModel property and the model, server and code buttons to its commands. It then
 * registers an error manager on the view model.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Device
{
    /// <summary>
    /// Details page of a device: title, model, server, hardware identifier and, for external
    /// source models, the generated source code.
    /// </summary>
    public class DeviceDetailView : DetailView
    {
        private IContainer components;
        private GarvanexTableLayoutPanel _table;
        private GarvanexTextBox _title;
        private GarvanexIconEditBox _model;
        private GarvanexIconEditBox _server;
        private GarvanexTextBox _hardwareId;
        private GarvanexIconEditBox _externalSourceCode;

        public DeviceDetailView()
        {
            InitializeComponent();

            ViewModelType = typeof(DeviceDetailViewModel);
            ViewModelBinding += OnViewModelBinding;
        }

        /// <summary>
        /// Bindings are made when a view model is attached; any view model other than
        /// DeviceDetailViewModel throws InvalidCastException here.
        /// </summary>
        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (DeviceDetailViewModel)ViewModel;

            // Typed text reaches the view model on every change, not only when the box is left.
            ControlBindings.AddBinding(_title.Edit, x => x.EditValue, viewModel, x => x.Title, DataSourceUpdateMode.OnPropertyChanged);
            // Inverted, so the box is read-only when IsTitleEditable is false.
            ControlBindings.AddOneWayBinding(_title.Edit, x => x.ReadOnly, viewModel, x => x.IsTitleEditable, x => !x);

            // Model name and image are display only; the model changes through
            // SelectDeviceModelCommand.
            ControlBindings.AddOneWayBinding(_model.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel, x => x.DeviceModelName);
            ControlBindings.AddOneWayBinding(_model.GarvanexIconTextEditButton.IconTextEdit, x => x.Image, viewModel, x => x.DeviceModelImage);
            ControlBindings.AddCommandBinding(_model.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectDeviceModelCommand);

            // The server is shown by its title; an id the cache does not know shows empty.
            ControlBindings.AddOneWayBinding(_server.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel, x => x.ParentId,
                id => (object)Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Server>(id)?.Title);
            ControlBindings.AddCommandBinding(_server.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectServerCommand);

            // Like the title, the hardware identifier reaches the view model as it is typed.
            ControlBindings.AddBinding(_hardwareId.Edit, x => x.EditValue, viewModel, x => x.HardwareId, DataSourceUpdateMode.OnPropertyChanged);

            // The code box is shown only for external-source models, whose code can be generated
            // again with its button.
            ControlBindings.AddOneWayBinding(_externalSourceCode.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel, x => x.ExternalSourceCode);
            ControlBindings.AddOneWayBinding(_externalSourceCode, x => x.Visible, viewModel, x => x.DeviceModel, model => model != null && model.IsExternalSource());
            ControlBindings.AddCommandBinding(_externalSourceCode.GarvanexIconTextEditButton.SimpleButton, viewModel.GenerateExternalSourceCodeCommand);

            // Keys are view-model property names and values are the captions shown here, so these
            // two fields are named as the user sees them.
            viewModel.FieldNames["Title"] = _title.Caption;
            viewModel.FieldNames["DeviceModelName"] = _model.Caption;
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = viewModel });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the five boxes and places them in rows 0 to 4 of a single full-width column. The
        /// model, server and code boxes are read-only; their values change only through bindings
        /// and their buttons.
        /// </summary>
        private void InitializeComponent()
        {
            _table = new GarvanexTableLayoutPanel();
            _title = new GarvanexTextBox();
            _model = new GarvanexIconEditBox();
            _server = new GarvanexIconEditBox();
            _hardwareId = new GarvanexTextBox();
            _externalSourceCode = new GarvanexIconEditBox();
            _table.SuspendLayout();
            SuspendLayout();
            // 
            // _title
            // 
            _title.Caption = Resources.DeviceDetailView_Title_Caption;
            _title.Dock = DockStyle.Top;
            _title.Name = "_title";
            // 
            // _model
            // 
            _model.Caption = Resources.DeviceDetailView_Model_Caption;
            _model.Dock = DockStyle.Top;
            _model.ReadOnly = true;
            _model.Name = "_model";
            // 
            // _server
            // 
            _server.Caption = Resources.DeviceDetailView_Server_Caption;
            _server.Dock = DockStyle.Top;
            _server.ReadOnly = true;
            _server.Name = "_server";
            // 
            // _hardwareId
            // 
            _hardwareId.Caption = Resources.DeviceDetailView_HardwareId_Caption;
            _hardwareId.Dock = DockStyle.Top;
            _hardwareId.Name = "_hardwareId";
            // 
            // _externalSourceCode
            // 
            _externalSourceCode.Caption = Resources.DeviceDetailView_ExternalSourceCode_Caption;
            _externalSourceCode.ButtonText = Resources.DeviceDetailView_ExternalSourceCode_Generate;
            _externalSourceCode.Dock = DockStyle.Top;
            _externalSourceCode.ReadOnly = true;
            _externalSourceCode.Name = "_externalSourceCode";
            // 
            // _table
            // 
            _table.AutoSize = true;
            _table.ColumnCount = 1;
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _table.Controls.Add(_title, 0, 0);
            _table.Controls.Add(_model, 0, 1);
            _table.Controls.Add(_server, 0, 2);
            _table.Controls.Add(_hardwareId, 0, 3);
            _table.Controls.Add(_externalSourceCode, 0, 4);
            _table.Dock = DockStyle.Top;
            _table.Name = "_table";
            _table.RowCount = 5;
            // 
            // DeviceDetailView
            // 
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_table);
            Name = "DeviceDetailView";
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
