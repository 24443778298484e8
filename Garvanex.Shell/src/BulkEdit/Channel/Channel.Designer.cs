namespace Garvanex.Shell.Views.BulkEdit.Channel
{
    using Controls.BaseUserControls;
    using Controls.Controls;
    using Controls.Helpers;
    using Controls.Layouts;
    using Controls.UserControls;
    using CentralServer;
    using Garvanex.Infrastructure.Bindings;
    using Data;
    using DevExpress.XtraEditors.Controls;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Channel detail page view.
    /// </summary>
    public partial class Channel : DetailPageView
    {
        #region Fields

        private System.ComponentModel.IContainer components = null;
        private GarvanexTableLayoutPanel _table;
        private GarvanexTextBox _title;
        private GarvanexIconEditBox _recordingConfig;
        private GarvanexIconEditBox _organization;
        private GarvanexIconEditBox _substreamStorage;
        private GarvanexIconEditBox _mainstreamStorage;
        private GarvanexIconEditBox _substreamRecordingConfig;
        private GarvanexIconEditBox _edgeStreamStorage;
        private GarvanexIconEditBox _edgeStreamRecordingConfiguration;
        private GarvanexTextBox _videoLostTime;
        private GarvanexScrollableControl _container;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Channel" /> class.
        /// </summary>
        public Channel()
        {
            this.InitializeComponent();

            this.ViewModelType = typeof(ChannelDetailViewModel);
            this.ViewModelBinding += this.ChannelDetailView_ViewModelBinding;
        }

        /// <summary>
        /// Gets or sets the ViewModel of this View.
        /// </summary>
        private ChannelDetailViewModel ViewModel
        {
            get
            {
                return (ChannelDetailViewModel)base.ViewModel;
            }
            set
            {
                base.ViewModel = value;
            }
        }

        private void ChannelDetailView_ViewModelBinding(object sender, EventArgs e)
        {
            this.ControlBindings.AddBinding(
                this._title.TextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.Title.Value);

            this.ControlBindings.AddOneWayBinding(
                this._title.TextEdit,
                x => x.Enabled,
                this.ViewModel,
                x => x.Title.IsEditable);

            this.ControlBindings.AddOneWayBinding(
                this._title.TextEdit,
                x => x.ReadOnly,
                this.ViewModel,
                x => x.Title.IsReadnly);

            this.ControlBindings.AddOneWayBinding(
                this._title.TextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.Title.IsChanged);

            this.ControlBindings.AddOneWayBinding(
                this._organization.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.OrganizationId.Text);

            this.ControlBindings.AddOneWayBinding(
                this._organization.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image,
                this.ViewModel,
                x => x.OrganizationId.Image);

            this.ControlBindings.AddOneWayBinding(
                this._organization.GarvanexIconTextEditButton.IconTextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.OrganizationId.IsChanged);

            this.ControlBindings.AddCommandBinding(
              this._organization.GarvanexIconTextEditButton.SimpleButton,
              this.ViewModel.ChangeOrganizationCommand);

            this.ControlBindings.AddOneWayBinding(
                this._recordingConfig.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.MainstreamRecordingGroupId.Text);

            this.ControlBindings.AddOneWayBinding(
                this._recordingConfig.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image,
                this.ViewModel,
                x => x.MainstreamRecordingGroupId.Image);

            this.ControlBindings.AddOneWayBinding(
                this._recordingConfig.GarvanexIconTextEditButton.IconTextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.MainstreamRecordingGroupId.IsChanged);

            this.ControlBindings.AddCommandBinding(
              this._recordingConfig.GarvanexIconTextEditButton.SimpleButton,
              this.ViewModel.SelectRecordingConfigCommand);

            this.ControlBindings.AddOneWayBinding(
                this._mainstreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.MainstreamStorageId.Text);

            this.ControlBindings.AddOneWayBinding(
                this._mainstreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image,
                this.ViewModel,
                x => x.MainstreamStorageId.Image);

            this.ControlBindings.AddOneWayBinding(
                this._mainstreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.MainstreamStorageId.IsChanged);

            this.ControlBindings.AddCommandBinding(
              this._mainstreamStorage.GarvanexIconTextEditButton.SimpleButton,
              this.ViewModel.SelectStorageCommand);

            this.ControlBindings.AddOneWayBinding(
                this._substreamRecordingConfig.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.SubstreamRecordingGroupId.Text);

            this.ControlBindings.AddOneWayBinding(
                this._substreamRecordingConfig.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image,
                this.ViewModel,
                x => x.SubstreamRecordingGroupId.Image);

            this.ControlBindings.AddOneWayBinding(
                this._substreamRecordingConfig.GarvanexIconTextEditButton.IconTextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.SubstreamRecordingGroupId.IsChanged);

            this.ControlBindings.AddCommandBinding(
              this._substreamRecordingConfig.GarvanexIconTextEditButton.SimpleButton,
              this.ViewModel.SelectSubstreamRecordingConfigCommand);

            this.ControlBindings.AddOneWayBinding(
                this._substreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.SubstreamStorageId.Text);

            this.ControlBindings.AddOneWayBinding(
                this._substreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image,
                this.ViewModel,
                x => x.SubstreamStorageId.Image);

            this.ControlBindings.AddOneWayBinding(
                this._substreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.SubstreamStorageId.IsChanged);

            this.ControlBindings.AddCommandBinding(
              this._substreamStorage.GarvanexIconTextEditButton.SimpleButton,
              this.ViewModel.SelectSubstreamStorageCommand);

            this.ControlBindings.AddOneWayBinding(
                this._edgeStreamRecordingConfiguration.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.EdgestreamRecordingGroupId.Text);

            this.ControlBindings.AddOneWayBinding(
                this._edgeStreamRecordingConfiguration.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image,
                this.ViewModel,
                x => x.EdgestreamRecordingGroupId.Image);

            this.ControlBindings.AddOneWayBinding(
                this._edgeStreamRecordingConfiguration.GarvanexIconTextEditButton.IconTextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.EdgestreamRecordingGroupId.IsChanged);

            this.ControlBindings.AddCommandBinding(
              this._edgeStreamRecordingConfiguration.GarvanexIconTextEditButton.SimpleButton,
              this.ViewModel.SelectEdgeStreamRecordingConfigCommand);

            this.ControlBindings.AddOneWayBinding(
                this._edgeStreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.EdgestreamStorageId.Text);

            this.ControlBindings.AddOneWayBinding(
                this._edgeStreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.Image,
                this.ViewModel,
                x => x.EdgestreamStorageId.Image);

            this.ControlBindings.AddOneWayBinding(
                this._edgeStreamStorage.GarvanexIconTextEditButton.IconTextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.EdgestreamStorageId.IsChanged);

            this.ControlBindings.AddCommandBinding(
              this._edgeStreamStorage.GarvanexIconTextEditButton.SimpleButton,
              this.ViewModel.SelectEdgeStreamStorageCommand);

            this.ControlBindings.AddBinding(
                this._videoLostTime.TextEdit,
                x => x.EditValue,
                this.ViewModel,
                x => x.VideoLostTime.Value);

            this.ControlBindings.AddOneWayBinding(
                this._videoLostTime.TextEdit,
                x => x.Enabled,
                this.ViewModel,
                x => x.VideoLostTime.IsEditable);

            this.ControlBindings.AddOneWayBinding(
                this._videoLostTime.TextEdit,
                x => x.ReadOnly,
                this.ViewModel,
                x => x.VideoLostTime.IsReadnly);

            this.ControlBindings.AddOneWayBinding(
                this._videoLostTime.TextEdit,
                x => x.IsChanged,
                this.ViewModel,
                x => x.VideoLostTime.IsChanged);

            this.ControlBindings.AddOneWayBinding(
            this._edgeStreamRecordingConfiguration,
            x => x.Visible,
            this.ViewModel,
            x => x.IsEdgeRecordingApplicable);

            this.ControlBindings.AddOneWayBinding(
            this._edgeStreamStorage,
            x => x.Visible,
            this.ViewModel,
            x => x.IsEdgeRecordingApplicable);

            this._organization.Visible = Globals.Features.Contains(Feature.Organization);
            this.ControlBindings.AddOneWayBinding(
               this,
               x => x.Enabled,
               Globals.CurrentSession,
               x => x.IsOrganizationMode,
               x => !x);

            this.ViewModel.VideoLostTime.FieldNames = new System.Collections.Generic.Dictionary<string, string>() 
            { 
                { Garvanex.Infrastructure.Utililities.ReflectionHelpers.GetPropertyName<BaseProperty, object>(x => x.Value), this._videoLostTime.Caption },
            };
            
            this.ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = this.ViewModel });
        }
    }

    partial class Channel
	{
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Channel));
            this._table = new GarvanexTableLayoutPanel();
            this._videoLostTime = new GarvanexTextBox();
            this._edgeStreamStorage = new GarvanexIconEditBox();
            this._edgeStreamRecordingConfiguration = new GarvanexIconEditBox();
            this._substreamStorage = new GarvanexIconEditBox();
            this._mainstreamStorage = new GarvanexIconEditBox();
            this._substreamRecordingConfig = new GarvanexIconEditBox();
            this._title = new GarvanexTextBox();
            this._recordingConfig = new GarvanexIconEditBox();
            this._organization = new GarvanexIconEditBox();
            this._container = new GarvanexScrollableControl();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._videoLostTime.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._edgeStreamStorage.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._edgeStreamRecordingConfiguration.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._substreamStorage.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainstreamStorage.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._substreamRecordingConfig.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._recordingConfig.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._organization.IconTextEditProperties)).BeginInit();
            this._container.SuspendLayout();
            this.SuspendLayout();
            // 
            // Header
            // 
            resources.ApplyResources(this.Header, "Header");
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._videoLostTime, 0, 8);
            this._table.Controls.Add(this._edgeStreamStorage, 0, 7);
            this._table.Controls.Add(this._edgeStreamRecordingConfiguration, 0, 6);
            this._table.Controls.Add(this._substreamStorage, 0, 5);
            this._table.Controls.Add(this._mainstreamStorage, 0, 3);
            this._table.Controls.Add(this._substreamRecordingConfig, 0, 4);
            this._table.Controls.Add(this._title, 0, 0);
            this._table.Controls.Add(this._recordingConfig, 0, 2);
            this._table.Controls.Add(this._organization, 0, 1);
            this._table.Name = "_table";
            // 
            // _videoLostTime
            // 
            resources.ApplyResources(this._videoLostTime, "_videoLostTime");
            this._videoLostTime.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._videoLostTime.Name = "_videoLostTime";
            this._videoLostTime.TextEditProperties.NullText = resources.GetString("_videoLostTime.TextEditProperties.NullText");
            this._videoLostTime.TextEditProperties.UseChangedBackColor = true;
            // 
            // _edgeStreamStorage
            // 
            resources.ApplyResources(this._edgeStreamStorage, "_edgeStreamStorage");
            this._edgeStreamStorage.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._edgeStreamStorage.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._edgeStreamStorage.IconTextEditProperties.Image = null;
            this._edgeStreamStorage.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._edgeStreamStorage.IconTextEditProperties.NullText = resources.GetString("_edgeStreamStorage.IconTextEditProperties.NullText");
            this._edgeStreamStorage.IconTextEditProperties.ReadOnly = true;
            this._edgeStreamStorage.IconTextEditProperties.UseChangedBackColor = true;
            this._edgeStreamStorage.IsButtonVisible = true;
            this._edgeStreamStorage.Name = "_edgeStreamStorage";
            // 
            // _edgeStreamRecordingConfiguration
            // 
            resources.ApplyResources(this._edgeStreamRecordingConfiguration, "_edgeStreamRecordingConfiguration");
            this._edgeStreamRecordingConfiguration.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._edgeStreamRecordingConfiguration.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._edgeStreamRecordingConfiguration.IconTextEditProperties.Image = null;
            this._edgeStreamRecordingConfiguration.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._edgeStreamRecordingConfiguration.IconTextEditProperties.NullText = resources.GetString("_edgeStreamRecordingConfiguration.IconTextEditProperties.NullText");
            this._edgeStreamRecordingConfiguration.IconTextEditProperties.ReadOnly = true;
            this._edgeStreamRecordingConfiguration.IconTextEditProperties.UseChangedBackColor = true;
            this._edgeStreamRecordingConfiguration.IsButtonVisible = true;
            this._edgeStreamRecordingConfiguration.Name = "_edgeStreamRecordingConfiguration";
            // 
            // _substreamStorage
            // 
            resources.ApplyResources(this._substreamStorage, "_substreamStorage");
            this._substreamStorage.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._substreamStorage.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._substreamStorage.IconTextEditProperties.Image = null;
            this._substreamStorage.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._substreamStorage.IconTextEditProperties.NullText = resources.GetString("_substreamStorage.IconTextEditProperties.NullText");
            this._substreamStorage.IconTextEditProperties.ReadOnly = true;
            this._substreamStorage.IconTextEditProperties.UseChangedBackColor = true;
            this._substreamStorage.IsButtonVisible = true;
            this._substreamStorage.Name = "_substreamStorage";
            // 
            // _mainstreamStorage
            // 
            resources.ApplyResources(this._mainstreamStorage, "_mainstreamStorage");
            this._mainstreamStorage.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._mainstreamStorage.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._mainstreamStorage.IconTextEditProperties.Image = null;
            this._mainstreamStorage.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._mainstreamStorage.IconTextEditProperties.NullText = resources.GetString("_mainstreamStorage.IconTextEditProperties.NullText");
            this._mainstreamStorage.IconTextEditProperties.ReadOnly = true;
            this._mainstreamStorage.IconTextEditProperties.UseChangedBackColor = true;
            this._mainstreamStorage.IsButtonVisible = true;
            this._mainstreamStorage.Name = "_mainstreamStorage";
            // 
            // _substreamRecordingConfig
            // 
            resources.ApplyResources(this._substreamRecordingConfig, "_substreamRecordingConfig");
            this._substreamRecordingConfig.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._substreamRecordingConfig.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._substreamRecordingConfig.IconTextEditProperties.Image = null;
            this._substreamRecordingConfig.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._substreamRecordingConfig.IconTextEditProperties.NullText = resources.GetString("_substreamRecordingConfig.IconTextEditProperties.NullText");
            this._substreamRecordingConfig.IconTextEditProperties.ReadOnly = true;
            this._substreamRecordingConfig.IconTextEditProperties.UseChangedBackColor = true;
            this._substreamRecordingConfig.IsButtonVisible = true;
            this._substreamRecordingConfig.Name = "_substreamRecordingConfig";
            // 
            // _title
            // 
            resources.ApplyResources(this._title, "_title");
            this._title.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._title.Name = "_title";
            this._title.TextEditProperties.NullText = resources.GetString("_titleDetailedTextbox.TextEditProperties.NullText");
            this._title.TextEditProperties.ReadOnly = true;
            this._title.TextEditProperties.UseChangedBackColor = true;
            // 
            // _recordingConfig
            // 
            resources.ApplyResources(this._recordingConfig, "_recordingConfig");
            this._recordingConfig.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._recordingConfig.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._recordingConfig.IconTextEditProperties.Image = null;
            this._recordingConfig.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._recordingConfig.IconTextEditProperties.NullText = resources.GetString("_recordingConfig.IconTextEditProperties.NullText");
            this._recordingConfig.IconTextEditProperties.ReadOnly = true;
            this._recordingConfig.IconTextEditProperties.UseChangedBackColor = true;
            this._recordingConfig.IsButtonVisible = true;
            this._recordingConfig.Name = "_recordingConfig";
            // 
            // _organization
            // 
            resources.ApplyResources(this._organization, "_organization");
            this._organization.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._organization.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._organization.IconTextEditProperties.Image = null;
            this._organization.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._organization.IconTextEditProperties.NullText = resources.GetString("_organization.IconTextEditProperties.NullText");
            this._organization.IconTextEditProperties.ReadOnly = true;
            this._organization.IconTextEditProperties.UseChangedBackColor = true;
            this._organization.IsButtonVisible = true;
            this._organization.Name = "_organization";
            // 
            // _container
            // 
            this._container.Control = this._table;
            this._container.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            this._container.Controls.Add(this._table);
            resources.ApplyResources(this._container, "_container");
            this._container.Name = "_container";
            this._container.TabStop = false;
            // 
            // Channel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._container);
            this.Name = "Channel";
            this.Controls.SetChildIndex(this.Header, 0);
            this.Controls.SetChildIndex(this._container, 0);
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._videoLostTime.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._edgeStreamStorage.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._edgeStreamRecordingConfiguration.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._substreamStorage.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._mainstreamStorage.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._substreamRecordingConfig.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._recordingConfig.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._organization.IconTextEditProperties)).EndInit();
            this._container.ResumeLayout(false);
            this._container.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
