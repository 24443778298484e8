namespace Garvanex.Shell.Views.Common
{
    partial class CreateReplicationView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateReplicationView));
            _header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            _footer = new Garvanex.Controls.UserControls.DialogViewFooterControl();
            _table = new Controls.Layouts.GarvanexTableLayoutPanel();
            _model = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            _folderId = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            _warningLabel = new Controls.Controls.GarvanexLabel();
            _replicationOffsetDays = new Garvanex.Controls.UserControls.GarvanexTextBox();
            _recordingConfig = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            _server = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            _mainstreamStorage = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            _replicationStreamsWrapper = new Garvanex.Controls.UserControls.GarvanexWrapper();
            _replicationStreamsFlowPanel = new Controls.Layouts.GarvanexFlowLayoutPanel();
            _replicationStreamsMainStream = new Controls.Controls.GarvanexCheckEdit();
            _replicationStreamsSubStream = new Controls.Controls.GarvanexCheckEdit();
            _replicationStreamsEdgeStream = new Controls.Controls.GarvanexCheckEdit();
            _replicationStreamsAudio = new Controls.Controls.GarvanexCheckEdit();
            _replicationStreamsEdgeAudio = new Controls.Controls.GarvanexCheckEdit();
            _replicationStreamsMotion = new Controls.Controls.GarvanexCheckEdit();
            _replicationStreamsVca = new Controls.Controls.GarvanexCheckEdit();
            _replicationStreamsText = new Controls.Controls.GarvanexCheckEdit();
            _footer.SuspendLayout();
            _table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_model.IconTextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_folderId.IconTextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationOffsetDays.TextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_recordingConfig.IconTextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_server.IconTextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_mainstreamStorage.IconTextEditProperties).BeginInit();
            _replicationStreamsWrapper.Panel.SuspendLayout();
            _replicationStreamsWrapper.SuspendLayout();
            _replicationStreamsFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsMainStream.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsSubStream.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsEdgeStream.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsAudio.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsEdgeAudio.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsMotion.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsVca.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsText.Properties).BeginInit();
            SuspendLayout();
            // 
            // _header
            // 
            resources.ApplyResources(_header, "_header");
            resources.ApplyResources(_header.ControlPanel, "_header.Panel");
            _header.ControlPanel.Name = "Panel";
            _header.DrawLine = true;
            _header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.View;
            _header.IsFormHeader = true;
            _header.Name = "_header";
            // 
            // _footer
            // 
            resources.ApplyResources(_footer, "_footer");
            _footer.Name = "_footer";
            resources.ApplyResources(_footer.Panel, "_footer.Panel");
            _footer.Panel.BackColor = System.Drawing.Color.WhiteSmoke;
            _footer.Panel.Name = "Panel";
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(_mainstreamStorage, 0, 4);
            _table.Controls.Add(_model, 0, 1);
            _table.Controls.Add(_folderId, 0, 0);
            _table.Controls.Add(_warningLabel, 0, 7);
            _table.Controls.Add(_replicationOffsetDays, 0, 6);
            _table.Controls.Add(_replicationStreamsWrapper, 0, 5);
            _table.Controls.Add(_recordingConfig, 0, 3);
            _table.Controls.Add(_server, 0, 2);
            _table.LineColor = System.Drawing.Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";
            // 
            // _model
            // 
            resources.ApplyResources(_model, "_model");
            _model.EditMaximumSize = new System.Drawing.Size(380, 0);
            _model.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _model.IconTextEditProperties.Image = null;
            _model.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _model.IconTextEditProperties.ReadOnly = true;
            _model.IsButtonVisible = true;
            _model.Name = "_model";
            // 
            // _folderId
            // 
            resources.ApplyResources(_folderId, "_folderId");
            _folderId.EditMaximumSize = new System.Drawing.Size(380, 0);
            _folderId.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _folderId.IconTextEditProperties.Image = null;
            _folderId.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _folderId.IconTextEditProperties.ReadOnly = true;
            _folderId.IsButtonVisible = true;
            _folderId.Name = "_folderId";
            // 
            // _warningLabel
            // 
            _warningLabel.Appearance.Image = Images.icon_16_yellow_alert;
            _warningLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            resources.ApplyResources(_warningLabel, "_warningLabel");
            _warningLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ParagraphHighlightBackColor;
            _warningLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TextLink;
            _warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            _warningLabel.Name = "_warningLabel";
            // 
            // _replicationOffsetDays
            // 
            resources.ApplyResources(_replicationOffsetDays, "_replicationOffsetDays");
            _replicationOffsetDays.EditMaximumSize = new System.Drawing.Size(380, 0);
            _replicationOffsetDays.Name = "_replicationOffsetDays";
            // 
            // _recordingConfig
            // 
            resources.ApplyResources(_recordingConfig, "_recordingConfig");
            _recordingConfig.EditMaximumSize = new System.Drawing.Size(380, 0);
            _recordingConfig.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _recordingConfig.IconTextEditProperties.Image = null;
            _recordingConfig.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _recordingConfig.IconTextEditProperties.ReadOnly = true;
            _recordingConfig.IsButtonVisible = true;
            _recordingConfig.Name = "_recordingConfig";
            _recordingConfig.OverridePreferredSize = true;
            // 
            // _server
            // 
            resources.ApplyResources(_server, "_server");
            _server.EditMaximumSize = new System.Drawing.Size(380, 0);
            _server.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _server.IconTextEditProperties.Image = null;
            _server.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _server.IconTextEditProperties.ReadOnly = true;
            _server.IsButtonVisible = true;
            _server.Name = "_server";
            _server.OverridePreferredSize = true;
            // 
            // _mainstreamStorage
            // 
            resources.ApplyResources(_mainstreamStorage, "_mainstreamStorage");
            _mainstreamStorage.EditMaximumSize = new System.Drawing.Size(380, 0);
            _mainstreamStorage.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _mainstreamStorage.IconTextEditProperties.Image = null;
            _mainstreamStorage.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _mainstreamStorage.IconTextEditProperties.ReadOnly = true;
            _mainstreamStorage.IsButtonVisible = true;
            _mainstreamStorage.Name = "_mainstreamStorage";
            // 
            // _replicationStreamsWrapper
            // 
            resources.ApplyResources(_replicationStreamsWrapper, "_replicationStreamsWrapper");
            _replicationStreamsWrapper.Name = "_replicationStreamsWrapper";
            resources.ApplyResources(_replicationStreamsWrapper.Panel, "_replicationStreamsWrapper.Panel");
            _replicationStreamsWrapper.Panel.Controls.Add(_replicationStreamsFlowPanel);
            _replicationStreamsWrapper.Panel.Name = "Panel";
            _replicationStreamsWrapper.PanelDockStyle = null;
            // 
            // _replicationStreamsFlowPanel
            // 
            resources.ApplyResources(_replicationStreamsFlowPanel, "_replicationStreamsFlowPanel");
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsMainStream);
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsSubStream);
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsEdgeStream);
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsAudio);
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsEdgeAudio);
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsMotion);
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsVca);
            _replicationStreamsFlowPanel.Controls.Add(_replicationStreamsText);
            _replicationStreamsFlowPanel.Name = "_replicationStreamsFlowPanel";
            // 
            // _replicationStreamsMainStream
            // 
            _replicationStreamsMainStream.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsMainStream.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsMainStream, "_replicationStreamsMainStream");
            _replicationStreamsMainStream.Name = "_replicationStreamsMainStream";
            _replicationStreamsMainStream.Properties.AutoWidth = true;
            _replicationStreamsMainStream.Properties.Caption = resources.GetString("_replicationStreamsMainStream.Properties.Caption");
            _replicationStreamsMainStream.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsMainStream.Properties.UseChangedBackColor = true;
            // 
            // _replicationStreamsSubStream
            // 
            _replicationStreamsSubStream.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsSubStream.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsSubStream, "_replicationStreamsSubStream");
            _replicationStreamsSubStream.Name = "_replicationStreamsSubStream";
            _replicationStreamsSubStream.Properties.AutoWidth = true;
            _replicationStreamsSubStream.Properties.Caption = resources.GetString("_replicationStreamsSubStream.Properties.Caption");
            _replicationStreamsSubStream.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsSubStream.Properties.UseChangedBackColor = true;
            // 
            // _replicationStreamsEdgeStream
            // 
            _replicationStreamsEdgeStream.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsEdgeStream.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsEdgeStream, "_replicationStreamsEdgeStream");
            _replicationStreamsEdgeStream.Name = "_replicationStreamsEdgeStream";
            _replicationStreamsEdgeStream.Properties.AutoWidth = true;
            _replicationStreamsEdgeStream.Properties.Caption = resources.GetString("_replicationStreamsEdgeStream.Properties.Caption");
            _replicationStreamsEdgeStream.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsEdgeStream.Properties.UseChangedBackColor = true;
            // 
            // _replicationStreamsAudio
            // 
            _replicationStreamsAudio.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsAudio.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsAudio, "_replicationStreamsAudio");
            _replicationStreamsAudio.Name = "_replicationStreamsAudio";
            _replicationStreamsAudio.Properties.AutoWidth = true;
            _replicationStreamsAudio.Properties.Caption = resources.GetString("_replicationStreamsAudio.Properties.Caption");
            _replicationStreamsAudio.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsAudio.Properties.UseChangedBackColor = true;
            // 
            // _replicationStreamsEdgeAudio
            // 
            _replicationStreamsEdgeAudio.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsEdgeAudio.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsEdgeAudio, "_replicationStreamsEdgeAudio");
            _replicationStreamsEdgeAudio.Name = "_replicationStreamsEdgeAudio";
            _replicationStreamsEdgeAudio.Properties.AutoWidth = true;
            _replicationStreamsEdgeAudio.Properties.Caption = resources.GetString("_replicationStreamsEdgeAudio.Properties.Caption");
            _replicationStreamsEdgeAudio.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsEdgeAudio.Properties.UseChangedBackColor = true;
            // 
            // _replicationStreamsMotion
            // 
            _replicationStreamsMotion.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsMotion.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsMotion, "_replicationStreamsMotion");
            _replicationStreamsMotion.Name = "_replicationStreamsMotion";
            _replicationStreamsMotion.Properties.AutoWidth = true;
            _replicationStreamsMotion.Properties.Caption = resources.GetString("_replicationStreamsMotion.Properties.Caption");
            _replicationStreamsMotion.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsMotion.Properties.UseChangedBackColor = true;
            // 
            // _replicationStreamsVca
            // 
            _replicationStreamsVca.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsVca.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsVca, "_replicationStreamsVca");
            _replicationStreamsVca.Name = "_replicationStreamsVca";
            _replicationStreamsVca.Properties.AutoWidth = true;
            _replicationStreamsVca.Properties.Caption = resources.GetString("_replicationStreamsVca.Properties.Caption");
            _replicationStreamsVca.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsVca.Properties.UseChangedBackColor = true;
            // 
            // _replicationStreamsText
            // 
            _replicationStreamsText.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Edit;
            _replicationStreamsText.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Transparent;
            resources.ApplyResources(_replicationStreamsText, "_replicationStreamsText");
            _replicationStreamsText.Name = "_replicationStreamsText";
            _replicationStreamsText.Properties.AutoWidth = true;
            _replicationStreamsText.Properties.Caption = resources.GetString("_replicationStreamsText.Properties.Caption");
            _replicationStreamsText.Properties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _replicationStreamsText.Properties.UseChangedBackColor = true;
            // 
            // This
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_table);
            Controls.Add(_footer);
            Controls.Add(_header);
            Name = "CreateReplicationView";
            _footer.ResumeLayout(false);
            _footer.PerformLayout();
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_model.IconTextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_folderId.IconTextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationOffsetDays.TextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_recordingConfig.IconTextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_server.IconTextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_mainstreamStorage.IconTextEditProperties).EndInit();
            _replicationStreamsWrapper.Panel.ResumeLayout(false);
            _replicationStreamsWrapper.Panel.PerformLayout();
            _replicationStreamsWrapper.ResumeLayout(false);
            _replicationStreamsWrapper.PerformLayout();
            _replicationStreamsFlowPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsMainStream.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsSubStream.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsEdgeStream.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsAudio.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsEdgeAudio.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsMotion.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsVca.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_replicationStreamsText.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        Garvanex.Controls.UserControls.GarvanexViewHeaderControl _header;
        Garvanex.Controls.UserControls.GarvanexIconEditBox _server;
        Garvanex.Controls.UserControls.GarvanexIconEditBox _recordingConfig;
        Garvanex.Controls.UserControls.DialogViewFooterControl _footer;
        Controls.Layouts.GarvanexTableLayoutPanel _table;
        Garvanex.Controls.UserControls.GarvanexTextBox _replicationOffsetDays;
        Controls.Controls.GarvanexLabel _warningLabel;
        Garvanex.Controls.UserControls.GarvanexIconEditBox _folderId;
        Garvanex.Controls.UserControls.GarvanexIconEditBox _model;
        Garvanex.Controls.UserControls.GarvanexIconEditBox _mainstreamStorage;
        Garvanex.Controls.UserControls.GarvanexWrapper _replicationStreamsWrapper;
        Controls.Layouts.GarvanexFlowLayoutPanel _replicationStreamsFlowPanel;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsMainStream;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsSubStream;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsEdgeStream;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsAudio;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsEdgeAudio;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsMotion;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsVca;
        Controls.Controls.GarvanexCheckEdit _replicationStreamsText;
    }
}
