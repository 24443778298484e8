namespace Garvanex.Shell.Views.DetailViews.RecordingProfile {
    partial class RecordingProfileDetailView {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordingProfileDetailView));
            _table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            labelControl2 = new Garvanex.Controls.Controls.GarvanexLabel();
            line1 = new Garvanex.Controls.UserControls.GarvanexLine();
            _videoStreamContionous = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _limitFrameRateContinousIsEnabled = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
            _limitFrameRateContinousIsEnabledEdit = new Garvanex.Controls.Controls.GarvanexTextEdit();
            _audioStreamContionous = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _motionStreamContinous = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _eventStreamContinous = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _vcaStreamContinous = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            labelControl1 = new Garvanex.Controls.Controls.GarvanexLabel();
            line2 = new Garvanex.Controls.UserControls.GarvanexLine();
            _videoStreamAlertIsEnabled = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _limitFrameRateAlertIsEnabled = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
            _limitFrameRateAlertIsEnabledEdit = new Garvanex.Controls.Controls.GarvanexTextEdit();
            _audioStreamAlert = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _postRecordingIntervalDetailedTextbox = new Garvanex.Controls.UserControls.GarvanexTextBox();
            _detectedMotionTriggersAlert = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _titleDetailedTextbox = new Garvanex.Controls.UserControls.GarvanexTextBox();
            _table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_videoStreamContionous.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_audioStreamContionous.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_motionStreamContinous.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_eventStreamContinous.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_vcaStreamContinous.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_videoStreamAlertIsEnabled.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_audioStreamAlert.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_postRecordingIntervalDetailedTextbox.TextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_detectedMotionTriggersAlert.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_titleDetailedTextbox.TextEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateContinousIsEnabled.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateContinousIsEnabledEdit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateAlertIsEnabled.CheckEditProperties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateAlertIsEnabledEdit.Properties).BeginInit();
            SuspendLayout();
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(labelControl2, 0, 1);
            _table.Controls.Add(line1, 0, 2);
            _table.Controls.Add(_videoStreamContionous, 0, 3);
            _table.Controls.Add(_limitFrameRateContinousIsEnabled, 0, 4);
            _table.Controls.Add(_audioStreamContionous, 0, 5);
            _table.Controls.Add(_motionStreamContinous, 0, 6);
            _table.Controls.Add(_eventStreamContinous, 0, 7);
            _table.Controls.Add(_vcaStreamContinous, 0, 8);
            _table.Controls.Add(labelControl1, 0, 9);
            _table.Controls.Add(line2, 0, 10);
            _table.Controls.Add(_videoStreamAlertIsEnabled, 0, 11);
            _table.Controls.Add(_limitFrameRateAlertIsEnabled, 0, 12);
            _table.Controls.Add(_audioStreamAlert, 0, 13);
            _table.Controls.Add(_postRecordingIntervalDetailedTextbox, 0, 14);
            _table.Controls.Add(_detectedMotionTriggersAlert, 0, 15);
            _table.Controls.Add(_titleDetailedTextbox, 0, 0);
            _table.LineColor = System.Drawing.Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";
            // 
            // labelControl2
            // 
            labelControl2.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControl2.Appearance.Font");
            resources.ApplyResources(labelControl2, "labelControl2");
            labelControl2.Name = "labelControl2";
            // 
            // line1
            // 
            resources.ApplyResources(line1, "line1");
            line1.LineWidth = 1;
            line1.Name = "line1";
            line1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _videoStreamContionous
            // 
            resources.ApplyResources(_videoStreamContionous, "_videoStreamContionous");
            _videoStreamContionous.Checked = false;
            _videoStreamContionous.CheckEditProperties.Caption = resources.GetString("_videoStreamContionous.CheckEditProperties.Caption");
            _videoStreamContionous.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _videoStreamContionous.IsDescriptionVisible = true;
            _videoStreamContionous.Name = "_videoStreamContionous";
            // 
            // _limitFrameRateContinousIsEnabled
            // 
            resources.ApplyResources(_limitFrameRateContinousIsEnabled, "_limitFrameRateContinousIsEnabled");
            _limitFrameRateContinousIsEnabled.Caption = resources.GetString("_limitFrameRateContinousIsEnabled.Caption");
            _limitFrameRateContinousIsEnabled.Description = resources.GetString("_limitFrameRateContinousIsEnabled.Description");
            _limitFrameRateContinousIsEnabled.CheckEditProperties.AutoWidth = true;
            _limitFrameRateContinousIsEnabled.CheckEditProperties.Caption = _limitFrameRateContinousIsEnabled.Caption;
            _limitFrameRateContinousIsEnabled.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _limitFrameRateContinousIsEnabled.CheckEditProperties.FullFocusRect = true;
            _limitFrameRateContinousIsEnabled.Content = _limitFrameRateContinousIsEnabledEdit;
            _limitFrameRateContinousIsEnabled.IsDescriptionVisible = true;
            _limitFrameRateContinousIsEnabled.UseControlMargin = true;
            _limitFrameRateContinousIsEnabled.Name = "_limitFrameRateContinousIsEnabled";
            // 
            // _limitFrameRateContinousIsEnabledEdit
            // 
            _limitFrameRateContinousIsEnabledEdit.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.IntegerMaskStyle;
            _limitFrameRateContinousIsEnabledEdit.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Standard;
            resources.ApplyResources(_limitFrameRateContinousIsEnabledEdit, "_limitFrameRateContinousIsEnabledEdit");
            _limitFrameRateContinousIsEnabledEdit.MaximumSize = new System.Drawing.Size(380, 0);
            _limitFrameRateContinousIsEnabledEdit.Dock = System.Windows.Forms.DockStyle.Top;
            _limitFrameRateContinousIsEnabledEdit.Margin = new System.Windows.Forms.Padding(0);
            _limitFrameRateContinousIsEnabledEdit.MinimumSize = new System.Drawing.Size(0, 30);
            _limitFrameRateContinousIsEnabledEdit.Name = "_limitFrameRateContinousIsEnabledEdit";
            // 
            // _audioStreamContionous
            // 
            resources.ApplyResources(_audioStreamContionous, "_audioStreamContionous");
            _audioStreamContionous.Checked = false;
            _audioStreamContionous.CheckEditProperties.Caption = resources.GetString("_audioStreamContionous.CheckEditProperties.Caption");
            _audioStreamContionous.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _audioStreamContionous.IsDescriptionVisible = true;
            _audioStreamContionous.Name = "_audioStreamContionous";
            // 
            // _motionStreamContinous
            // 
            resources.ApplyResources(_motionStreamContinous, "_motionStreamContinous");
            _motionStreamContinous.Checked = false;
            _motionStreamContinous.CheckEditProperties.Caption = resources.GetString("_motionStreamContinous.CheckEditProperties.Caption");
            _motionStreamContinous.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _motionStreamContinous.IsDescriptionVisible = true;
            _motionStreamContinous.Name = "_motionStreamContinous";
            // 
            // _eventStreamContinous
            // 
            resources.ApplyResources(_eventStreamContinous, "_eventStreamContinous");
            _eventStreamContinous.Checked = false;
            _eventStreamContinous.CheckEditProperties.Caption = resources.GetString("_eventStreamContinous.CheckEditProperties.Caption");
            _eventStreamContinous.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _eventStreamContinous.IsDescriptionVisible = true;
            _eventStreamContinous.Name = "_eventStreamContinous";
            // 
            // _vcaStreamContinous
            // 
            resources.ApplyResources(_vcaStreamContinous, "_vcaStreamContinous");
            _vcaStreamContinous.Checked = false;
            _vcaStreamContinous.CheckEditProperties.Caption = resources.GetString("_vcaStreamContinous.CheckEditProperties.Caption");
            _vcaStreamContinous.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _vcaStreamContinous.IsDescriptionVisible = true;
            _vcaStreamContinous.Name = "_vcaStreamContinous";
            // 
            // labelControl1
            // 
            labelControl1.Appearance.Font = (System.Drawing.Font)resources.GetObject("labelControl1.Appearance.Font");
            resources.ApplyResources(labelControl1, "labelControl1");
            labelControl1.Name = "labelControl1";
            // 
            // line2
            // 
            resources.ApplyResources(line2, "line2");
            line2.LineWidth = 1;
            line2.Name = "line2";
            line2.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _videoStreamAlertIsEnabled
            // 
            resources.ApplyResources(_videoStreamAlertIsEnabled, "_videoStreamAlertIsEnabled");
            _videoStreamAlertIsEnabled.Checked = false;
            _videoStreamAlertIsEnabled.CheckEditProperties.Caption = resources.GetString("_videoStreamAlertIsEnabled.CheckEditProperties.Caption");
            _videoStreamAlertIsEnabled.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _videoStreamAlertIsEnabled.IsDescriptionVisible = true;
            _videoStreamAlertIsEnabled.Name = "_videoStreamAlertIsEnabled";
            // 
            // _limitFrameRateAlertIsEnabled
            // 
            resources.ApplyResources(_limitFrameRateAlertIsEnabled, "_limitFrameRateAlertIsEnabled");
            _limitFrameRateAlertIsEnabled.Caption = resources.GetString("_limitFrameRateAlertIsEnabled.Caption");
            _limitFrameRateAlertIsEnabled.Description = resources.GetString("_limitFrameRateAlertIsEnabled.Description");
            _limitFrameRateAlertIsEnabled.CheckEditProperties.AutoWidth = true;
            _limitFrameRateAlertIsEnabled.CheckEditProperties.Caption = _limitFrameRateAlertIsEnabled.Caption;
            _limitFrameRateAlertIsEnabled.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _limitFrameRateAlertIsEnabled.CheckEditProperties.FullFocusRect = true;
            _limitFrameRateAlertIsEnabled.Content = _limitFrameRateAlertIsEnabledEdit;
            _limitFrameRateAlertIsEnabled.IsDescriptionVisible = true;
            _limitFrameRateAlertIsEnabled.UseControlMargin = true;
            _limitFrameRateAlertIsEnabled.Name = "_limitFrameRateAlertIsEnabled";
            // 
            // _limitFrameRateAlertIsEnabledEdit
            // 
            _limitFrameRateAlertIsEnabledEdit.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.IntegerMaskStyle;
            _limitFrameRateAlertIsEnabledEdit.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Standard;
            resources.ApplyResources(_limitFrameRateAlertIsEnabledEdit, "_limitFrameRateAlertIsEnabledEdit");
            _limitFrameRateAlertIsEnabledEdit.MaximumSize = new System.Drawing.Size(380, 0);
            _limitFrameRateAlertIsEnabledEdit.Dock = System.Windows.Forms.DockStyle.Top;
            _limitFrameRateAlertIsEnabledEdit.Margin = new System.Windows.Forms.Padding(0);
            _limitFrameRateAlertIsEnabledEdit.MinimumSize = new System.Drawing.Size(0, 30);
            _limitFrameRateAlertIsEnabledEdit.Name = "_limitFrameRateAlertIsEnabledEdit";
            // 
            // _audioStreamAlert
            // 
            resources.ApplyResources(_audioStreamAlert, "_audioStreamAlert");
            _audioStreamAlert.Checked = false;
            _audioStreamAlert.CheckEditProperties.Caption = resources.GetString("_audioStreamAlert.CheckEditProperties.Caption");
            _audioStreamAlert.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _audioStreamAlert.IsDescriptionVisible = true;
            _audioStreamAlert.Name = "_audioStreamAlert";
            // 
            // _postRecordingIntervalDetailedTextbox
            // 
            resources.ApplyResources(_postRecordingIntervalDetailedTextbox, "_postRecordingIntervalDetailedTextbox");
            _postRecordingIntervalDetailedTextbox.EditMaximumSize = new System.Drawing.Size(380, 0);
            _postRecordingIntervalDetailedTextbox.Name = "_postRecordingIntervalDetailedTextbox";
            // 
            // _detectedMotionTriggersAlert
            // 
            resources.ApplyResources(_detectedMotionTriggersAlert, "_detectedMotionTriggersAlert");
            _detectedMotionTriggersAlert.Checked = false;
            _detectedMotionTriggersAlert.CheckEditProperties.Caption = resources.GetString("_detectedMotionTriggersAlert.CheckEditProperties.Caption");
            _detectedMotionTriggersAlert.CheckStyle = (DevExpress.XtraEditors.Controls.CheckStyles)(-2);
            _detectedMotionTriggersAlert.IsDescriptionVisible = true;
            _detectedMotionTriggersAlert.Name = "_detectedMotionTriggersAlert";
            // 
            // _titleDetailedTextbox
            // 
            resources.ApplyResources(_titleDetailedTextbox, "_titleDetailedTextbox");
            _titleDetailedTextbox.EditMaximumSize = new System.Drawing.Size(380, 0);
            _titleDetailedTextbox.Name = "_titleDetailedTextbox";
            // 
            // RecordingProfileDetailView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_table);
            Name = "RecordingProfileDetailView";
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_videoStreamContionous.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_audioStreamContionous.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_motionStreamContinous.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_eventStreamContinous.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_vcaStreamContinous.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_videoStreamAlertIsEnabled.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_audioStreamAlert.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_postRecordingIntervalDetailedTextbox.TextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_detectedMotionTriggersAlert.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_titleDetailedTextbox.TextEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateContinousIsEnabled.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateContinousIsEnabledEdit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateAlertIsEnabled.CheckEditProperties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_limitFrameRateAlertIsEnabledEdit.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.Controls.GarvanexLabel labelControl2;
        private Garvanex.Controls.UserControls.GarvanexLine line1;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _videoStreamContionous;
        private Garvanex.Controls.BaseUserControls.CheckedEditorWrapper _limitFrameRateContinousIsEnabled;
        private Garvanex.Controls.Controls.GarvanexTextEdit _limitFrameRateContinousIsEnabledEdit;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _audioStreamContionous;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _motionStreamContinous;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _eventStreamContinous;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _vcaStreamContinous;
        private Garvanex.Controls.Controls.GarvanexLabel labelControl1;
        private Garvanex.Controls.UserControls.GarvanexLine line2;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _videoStreamAlertIsEnabled;
        private Garvanex.Controls.BaseUserControls.CheckedEditorWrapper _limitFrameRateAlertIsEnabled;
        private Garvanex.Controls.Controls.GarvanexTextEdit _limitFrameRateAlertIsEnabledEdit;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _audioStreamAlert;
        private Garvanex.Controls.UserControls.GarvanexTextBox _postRecordingIntervalDetailedTextbox;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _detectedMotionTriggersAlert;
        private Garvanex.Controls.UserControls.GarvanexTextBox _titleDetailedTextbox;
    }
}
