namespace Garvanex.Shell.Views.DetailViews.BookmarkEscalationRule
{
    partial class BookmarkEscalationRuleDetailView
    {
        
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BookmarkEscalationRuleDetailView));
            _table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _filterStateWrapper = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
            _filterState = new Garvanex.Controls.Controls.GarvanexLookupEdit();
            _filterSeverityWrapper = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
            _filterSeverity = new Garvanex.Controls.Controls.GarvanexLookupEdit();
            _actionsPanel = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            _actionsLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _actionsErrorHolder = new Garvanex.Controls.CustomRepositoryItem.ErrorHolder();
            _addCommentWrapper = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
            _comment = new Garvanex.Controls.Controls.GarvanexMemoEdit();
            _updateStateWrapper = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
            _updateState = new Garvanex.Controls.Controls.GarvanexLookupEdit();
            garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            _enabled = new Garvanex.Controls.UserControls.GarvanexCheckBox();
            _resourceId = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            _title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            _filterUnderline = new Garvanex.Controls.UserControls.GarvanexLine();
            _updateSeverityWrapper = new Garvanex.Controls.BaseUserControls.CheckedEditorWrapper();
            _updateSeverity = new Garvanex.Controls.Controls.GarvanexLookupEdit();
            _escalationDelayWrapper = new Garvanex.Controls.BaseUserControls.EditorWrapper();
            _escalationDelay = new Garvanex.Controls.Controls.GarvanexTimeSpanEdit();
            _effectiveDateWrapper = new Garvanex.Controls.BaseUserControls.EditorWrapper();
            _effectiveDate = new Garvanex.Controls.UserControls.GarvanexDateTimeEdit();
            _filterPanel = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            _filterLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _filterErrorHolder = new Garvanex.Controls.CustomRepositoryItem.ErrorHolder();
            TableLayoutPanel = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            Panel = new System.Windows.Forms.Panel();
            _table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_filterStateWrapper.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_filterState.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_filterSeverityWrapper.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_filterSeverity.Properties)).BeginInit();
            _actionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_addCommentWrapper.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_comment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_updateStateWrapper.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_updateState.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_enabled.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_resourceId.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_title.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_updateSeverityWrapper.CheckEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_updateSeverity.Properties)).BeginInit();
            _escalationDelayWrapper.Panel.SuspendLayout();
            _escalationDelayWrapper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_escalationDelay.Properties)).BeginInit();
            _effectiveDateWrapper.Panel.SuspendLayout();
            _effectiveDateWrapper.SuspendLayout();
            _filterPanel.SuspendLayout();
            SuspendLayout();
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(_filterStateWrapper, 0, 7);
            _table.Controls.Add(_filterSeverityWrapper, 0, 6);
            _table.Controls.Add(_actionsPanel, 0, 9);
            _table.Controls.Add(_addCommentWrapper, 0, 13);
            _table.Controls.Add(_updateStateWrapper, 0, 12);
            _table.Controls.Add(garvanexLine1, 0, 10);
            _table.Controls.Add(_enabled, 0, 1);
            _table.Controls.Add(_resourceId, 0, 2);
            _table.Controls.Add(_title, 0, 0);
            _table.Controls.Add(_filterUnderline, 0, 5);
            _table.Controls.Add(_updateSeverityWrapper, 0, 11);
            _table.Controls.Add(_escalationDelayWrapper, 0, 8);
            _table.Controls.Add(_effectiveDateWrapper, 0, 3);
            _table.Controls.Add(_filterPanel, 0, 4);
            _table.LineColor = System.Drawing.Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";
            // 
            // _filterStateWrapper
            // 
            resources.ApplyResources(_filterStateWrapper, "_filterStateWrapper");
            _filterStateWrapper.CheckEditProperties.AutoWidth = true;
            _filterStateWrapper.CheckEditProperties.Caption = resources.GetString("_filterStateWrapper.CheckEditProperties.Caption");
            _filterStateWrapper.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _filterStateWrapper.CheckEditProperties.FullFocusRect = true;
            _filterStateWrapper.Content = _filterState;
            _filterStateWrapper.Name = "_filterStateWrapper";
            // 
            // _filterState
            // 
            _filterState.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DropDown;
            _filterState.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_filterState, "_filterState");
            _filterState.Name = "_filterState";
            _filterState.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("_filterState.Properties.Buttons"))) });
            // 
            // _filterSeverityWrapper
            // 
            resources.ApplyResources(_filterSeverityWrapper, "_filterSeverityWrapper");
            _filterSeverityWrapper.CheckEditProperties.AutoWidth = true;
            _filterSeverityWrapper.CheckEditProperties.Caption = resources.GetString("_filterSeverityWrapper.CheckEditProperties.Caption");
            _filterSeverityWrapper.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _filterSeverityWrapper.CheckEditProperties.FullFocusRect = true;
            _filterSeverityWrapper.Content = _filterSeverity;
            _filterSeverityWrapper.Name = "_filterSeverityWrapper";
            // 
            // _filterSeverity
            // 
            _filterSeverity.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DropDown;
            _filterSeverity.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_filterSeverity, "_filterSeverity");
            _filterSeverity.Name = "_filterSeverity";
            _filterSeverity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("_filterSeverity.Properties.Buttons"))) });
            // 
            // _actionsPanel
            // 
            resources.ApplyResources(_actionsPanel, "_actionsPanel");
            _actionsPanel.Controls.Add(_actionsLabel);
            _actionsPanel.Controls.Add(_actionsErrorHolder);
            _actionsPanel.Name = "_actionsPanel";
            // 
            // _actionsLabel
            // 
            _actionsLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            _actionsLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Label;
            resources.ApplyResources(_actionsLabel, "_actionsLabel");
            _actionsLabel.Name = "_actionsLabel";
            // 
            // _actionsErrorHolder
            // 
            _actionsErrorHolder.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            _actionsErrorHolder.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_actionsErrorHolder, "_actionsErrorHolder");
            _actionsErrorHolder.Name = "_actionsErrorHolder";
            _actionsErrorHolder.TabStop = false;
            // 
            // _addCommentWrapper
            // 
            resources.ApplyResources(_addCommentWrapper, "_addCommentWrapper");
            _addCommentWrapper.CheckEditProperties.AutoWidth = true;
            _addCommentWrapper.CheckEditProperties.Caption = resources.GetString("_addCommentWrapper.CheckEditProperties.Caption");
            _addCommentWrapper.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _addCommentWrapper.CheckEditProperties.FullFocusRect = true;
            _addCommentWrapper.Content = _comment;
            _addCommentWrapper.Name = "_addCommentWrapper";
            // 
            // _comment
            // 
            _comment.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            _comment.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_comment, "_comment");
            _comment.Name = "_comment";
            _comment.Properties.PreferredHeightLinesCount = 2;
            // 
            // _updateStateWrapper
            // 
            resources.ApplyResources(_updateStateWrapper, "_updateStateWrapper");
            _updateStateWrapper.CheckEditProperties.AutoWidth = true;
            _updateStateWrapper.CheckEditProperties.Caption = resources.GetString("_updateStateWrapper.CheckEditProperties.Caption");
            _updateStateWrapper.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _updateStateWrapper.CheckEditProperties.FullFocusRect = true;
            _updateStateWrapper.Content = _updateState;
            _updateStateWrapper.Name = "_updateStateWrapper";
            // 
            // _updateState
            // 
            _updateState.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DropDown;
            _updateState.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_updateState, "_updateState");
            _updateState.Name = "_updateState";
            _updateState.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("_updateState.Properties.Buttons"))) });
            // 
            // garvanexLine1
            // 
            resources.ApplyResources(garvanexLine1, "garvanexLine1");
            garvanexLine1.LineWidth = 1;
            garvanexLine1.Name = "garvanexLine1";
            garvanexLine1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _enabled
            // 
            resources.ApplyResources(_enabled, "_enabled");
            _enabled.Checked = false;
            _enabled.CheckEditProperties.Caption = resources.GetString("_enabled.CheckEditProperties.Caption");
            _enabled.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            _enabled.IsDescriptionVisible = true;
            _enabled.Name = "_enabled";
            // 
            // _resourceId
            // 
            resources.ApplyResources(_resourceId, "_resourceId");
            _resourceId.EditMaximumSize = new System.Drawing.Size(380, 0);
            _resourceId.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            _resourceId.IconTextEditProperties.Image = null;
            _resourceId.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            _resourceId.IconTextEditProperties.ReadOnly = true;
            _resourceId.IsButtonVisible = true;
            _resourceId.Name = "_resourceId";
            // 
            // _title
            // 
            resources.ApplyResources(_title, "_title");
            _title.EditMaximumSize = new System.Drawing.Size(380, 0);
            _title.Name = "_title";
            // 
            // _filterUnderline
            // 
            resources.ApplyResources(_filterUnderline, "_filterUnderline");
            _filterUnderline.LineWidth = 1;
            _filterUnderline.Name = "_filterUnderline";
            _filterUnderline.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _updateSeverityWrapper
            // 
            resources.ApplyResources(_updateSeverityWrapper, "_updateSeverityWrapper");
            _updateSeverityWrapper.CheckEditProperties.AutoWidth = true;
            _updateSeverityWrapper.CheckEditProperties.Caption = resources.GetString("_updateSeverityWrapper.CheckEditProperties.Caption");
            _updateSeverityWrapper.CheckEditProperties.CenterCaption = DevExpress.Utils.DefaultBoolean.True;
            _updateSeverityWrapper.CheckEditProperties.FullFocusRect = true;
            _updateSeverityWrapper.Content = _updateSeverity;
            _updateSeverityWrapper.Name = "_updateSeverityWrapper";
            // 
            // _updateSeverity
            // 
            _updateSeverity.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DropDown;
            _updateSeverity.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_updateSeverity, "_updateSeverity");
            _updateSeverity.Name = "_updateSeverity";
            _updateSeverity.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("_updateSeverity.Properties.Buttons"))) });
            // 
            // _escalationDelayWrapper
            // 
            resources.ApplyResources(_escalationDelayWrapper, "_escalationDelayWrapper");
            _escalationDelayWrapper.Name = "_escalationDelayWrapper";
            // 
            // _escalationDelayWrapper.Panel
            // 
            _escalationDelayWrapper.Panel.Controls.Add(_escalationDelay);
            // 
            // _escalationDelay
            // 
            _escalationDelay.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            _escalationDelay.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_escalationDelay, "_escalationDelay");
            _escalationDelay.Name = "_escalationDelay";
            _escalationDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("_escalationDelay.Properties.Buttons"))) });
            _escalationDelay.Properties.MaskSettings.Set("mask", "d'd.'hh:mm:ss");
            _escalationDelay.Properties.MaskSettings.Set("allowNegativeValues", false);
            _escalationDelay.Properties.MinValue = System.TimeSpan.Parse("00:00:00");
            _escalationDelay.Properties.UseMaskAsDisplayFormat = (bool)resources.GetObject("_escalationDelay.Properties.UseMaskAsDisplayFormat");
            _escalationDelay.Properties.ValidateImmediately = false;
            // 
            // _effectiveDateWrapper
            // 
            resources.ApplyResources(_effectiveDateWrapper, "_effectiveDateWrapper");
            _effectiveDateWrapper.Name = "_effectiveDateWrapper";
            // 
            // _effectiveDateWrapper.Panel
            // 
            _effectiveDateWrapper.Panel.Controls.Add(_effectiveDate);
            // 
            // _effectiveDate
            // 
            resources.ApplyResources(_effectiveDate, "_effectiveDate");
            _effectiveDate.DateTime = new System.DateTime(0L);
            _effectiveDate.EditValue = new System.DateTime(0L);
            _effectiveDate.Name = "_effectiveDate";
            // 
            // _filterPanel
            // 
            resources.ApplyResources(_filterPanel, "_filterPanel");
            _filterPanel.Controls.Add(_filterLabel);
            _filterPanel.Controls.Add(_filterErrorHolder);
            _filterPanel.Name = "_filterPanel";
            // 
            // _filterLabel
            // 
            _filterLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            _filterLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Label;
            resources.ApplyResources(_filterLabel, "_filterLabel");
            _filterLabel.Name = "_filterLabel";
            // 
            // _filterErrorHolder
            // 
            _filterErrorHolder.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            _filterErrorHolder.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Required;
            resources.ApplyResources(_filterErrorHolder, "_filterErrorHolder");
            _filterErrorHolder.Name = "_filterErrorHolder";
            _filterErrorHolder.TabStop = false;
            // 
            // TableLayoutPanel
            // 
            TableLayoutPanel.LineColor = System.Drawing.Color.Empty;
            TableLayoutPanel.LineWidth = 0F;
            resources.ApplyResources(TableLayoutPanel, "TableLayoutPanel");
            TableLayoutPanel.Name = "TableLayoutPanel";
            // 
            // Panel
            // 
            resources.ApplyResources(Panel, "Panel");
            Panel.Name = "Panel";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_table);
            Name = "BookmarkEscalationRuleDetailView";
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_filterStateWrapper.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_filterState.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_filterSeverityWrapper.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_filterSeverity.Properties)).EndInit();
            _actionsPanel.ResumeLayout(false);
            _actionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_addCommentWrapper.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_comment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_updateStateWrapper.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_updateState.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_enabled.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_resourceId.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_title.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_updateSeverityWrapper.CheckEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_updateSeverity.Properties)).EndInit();
            _escalationDelayWrapper.Panel.ResumeLayout(false);
            _escalationDelayWrapper.ResumeLayout(false);
            _escalationDelayWrapper.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_escalationDelay.Properties)).EndInit();
            _effectiveDateWrapper.Panel.ResumeLayout(false);
            _effectiveDateWrapper.Panel.PerformLayout();
            _effectiveDateWrapper.ResumeLayout(false);
            _effectiveDateWrapper.PerformLayout();
            _filterPanel.ResumeLayout(false);
            _filterPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexTextBox _title;
        private Garvanex.Controls.UserControls.GarvanexIconEditBox _resourceId;
        private Garvanex.Controls.UserControls.GarvanexCheckBox _enabled;
        private Garvanex.Controls.UserControls.GarvanexLine garvanexLine1;
        private Garvanex.Controls.UserControls.GarvanexLine _filterUnderline;
        private Garvanex.Controls.BaseUserControls.CheckedEditorWrapper _updateStateWrapper;
        private Garvanex.Controls.BaseUserControls.CheckedEditorWrapper _updateSeverityWrapper;
        private Garvanex.Controls.BaseUserControls.EditorWrapper _effectiveDateWrapper;
        private Garvanex.Controls.UserControls.GarvanexDateTimeEdit _effectiveDate;
        private Garvanex.Controls.BaseUserControls.CheckedEditorWrapper _addCommentWrapper;
        private Garvanex.Controls.Controls.GarvanexMemoEdit _comment;
        private Garvanex.Controls.Controls.GarvanexLookupEdit _updateState;
        private Garvanex.Controls.BaseUserControls.EditorWrapper _escalationDelayWrapper;
        private Garvanex.Controls.Controls.GarvanexTimeSpanEdit _escalationDelay;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel TableLayoutPanel;
        private System.Windows.Forms.Panel Panel;
        private Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _filterPanel;
        private Garvanex.Controls.Controls.GarvanexLabel _filterLabel;
        private Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _actionsPanel;
        private Garvanex.Controls.Controls.GarvanexLabel _actionsLabel;
        private Garvanex.Controls.CustomRepositoryItem.ErrorHolder _actionsErrorHolder;
        private Garvanex.Controls.CustomRepositoryItem.ErrorHolder _filterErrorHolder;
        private Garvanex.Controls.BaseUserControls.CheckedEditorWrapper _filterSeverityWrapper;
        private Garvanex.Controls.BaseUserControls.CheckedEditorWrapper _filterStateWrapper;
        private Garvanex.Controls.Controls.GarvanexLookupEdit _filterState;
        private Garvanex.Controls.Controls.GarvanexLookupEdit _filterSeverity;
        private Garvanex.Controls.Controls.GarvanexLookupEdit _updateSeverity;
    }
}
