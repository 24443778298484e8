namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors {
    partial class ParameterEditorView {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParameterEditorView));
            this._scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._title = new Garvanex.Controls.Controls.GarvanexTextEdit();
            this._valueTitle = new Garvanex.Controls.Controls.GarvanexLabel();
            this._titleCaption = new Garvanex.Controls.Controls.GarvanexLabel();
            this._type = new Garvanex.Controls.Controls.GarvanexLabel();
            this.garvanexLabel5 = new Garvanex.Controls.Controls.GarvanexLabel();
            this.garvanexLabel4 = new Garvanex.Controls.Controls.GarvanexLabel();
            this._optionsPanel = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._required = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            this._parameterTypeLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._parameterType = new Garvanex.Controls.Controls.GarvanexTextEdit();
            this._parameterValue = new Garvanex.Controls.Controls.GarvanexTextEdit();
            this._passwordTitle = new Garvanex.Controls.Controls.GarvanexLabel();
            this._password = new Garvanex.Controls.Controls.GarvanexIconPasswordEdit();
            this._bottom = new Garvanex.Controls.Controls.GarvanexPanel();
            this._botomLine = new Garvanex.Controls.UserControls.GarvanexLine();
            this._commandFlowLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._apply = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._cancel = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this.garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            this._leftActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._caption = new Garvanex.Controls.Controls.GarvanexLabel();
            this._id = new Garvanex.Controls.Controls.GarvanexTextEdit();
            this._idCaption = new Garvanex.Controls.Controls.GarvanexLabel();
            this._scrollable.Panel.SuspendLayout();
            this._scrollable.SuspendLayout();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._title.Properties)).BeginInit();
            this._optionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._required.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._parameterType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._parameterValue.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._bottom)).BeginInit();
            this._bottom.SuspendLayout();
            this._commandFlowLayout.SuspendLayout();
            this._leftActionLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._id.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // _scrollable
            // 
            this._scrollable.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this._scrollable, "_scrollable");
            this._scrollable.Name = "_scrollable";
            // 
            // _scrollable.Panel
            // 
            this._scrollable.Panel.Controls.Add(this._table);
            this._scrollable.Panel.Controls.Add(this._bottom);
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._idCaption, 0, 1);
            this._table.Controls.Add(this._id, 1, 1);
            this._table.Controls.Add(this._title, 1, 2);
            this._table.Controls.Add(this._valueTitle, 0, 5);
            this._table.Controls.Add(this._titleCaption, 0, 2);
            this._table.Controls.Add(this._type, 1, 0);
            this._table.Controls.Add(this.garvanexLabel5, 0, 0);
            this._table.Controls.Add(this.garvanexLabel4, 0, 3);
            this._table.Controls.Add(this._optionsPanel, 1, 3);
            this._table.Controls.Add(this._parameterTypeLabel, 0, 4);
            this._table.Controls.Add(this._parameterType, 1, 4);
            this._table.Controls.Add(this._parameterValue, 1, 5);
            this._table.Controls.Add(this._passwordTitle, 0, 6);
            this._table.Controls.Add(this._password, 1, 6);
            this._table.LineColor = System.Drawing.Color.Empty;
            this._table.LineWidth = 0F;
            this._table.Name = "_table";
            // 
            // _title
            // 
            this._title.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DevExpressText;
            this._title.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.BorderLessForegroundStyle;
            resources.ApplyResources(this._title, "_title");
            this._title.Name = "_title";
            this._title.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._title.Properties.UseReadOnlyAppearance = false;
            // 
            // _valueTitle
            // 
            this._valueTitle.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._valueTitle.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ErrorStyle;
            resources.ApplyResources(this._valueTitle, "_valueTitle");
            this._valueTitle.Name = "_valueTitle";
            // 
            // _titleCaption
            // 
            this._titleCaption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._titleCaption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ErrorStyle;
            resources.ApplyResources(this._titleCaption, "_titleCaption");
            this._titleCaption.Name = "_titleCaption";
            // 
            // _type
            // 
            this._type.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this._type.AllowHtmlString = true;
            this._type.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._type.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.WarningStyle;
            resources.ApplyResources(this._type, "_type");
            this._type.Name = "_type";
            // 
            // garvanexLabel5
            // 
            this.garvanexLabel5.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this.garvanexLabel5.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ErrorStyle;
            resources.ApplyResources(this.garvanexLabel5, "garvanexLabel5");
            this.garvanexLabel5.Name = "garvanexLabel5";
            // 
            // garvanexLabel4
            // 
            this.garvanexLabel4.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this.garvanexLabel4.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ErrorStyle;
            resources.ApplyResources(this.garvanexLabel4, "garvanexLabel4");
            this.garvanexLabel4.Name = "garvanexLabel4";
            // 
            // _optionsPanel
            // 
            resources.ApplyResources(this._optionsPanel, "_optionsPanel");
            this._optionsPanel.Controls.Add(this._required);
            this._optionsPanel.Name = "_optionsPanel";
            // 
            // _required
            // 
            this._required.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._required.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.BorderLessForegroundStyle;
            resources.ApplyResources(this._required, "_required");
            this._required.Name = "_required";
            this._required.Properties.AutoWidth = true;
            this._required.Properties.Caption = resources.GetString("_required.Properties.Caption");
            this._required.Properties.ReadOnly = true;
            // 
            // _parameterTypeLabel
            // 
            this._parameterTypeLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._parameterTypeLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ErrorStyle;
            resources.ApplyResources(this._parameterTypeLabel, "_parameterTypeLabel");
            this._parameterTypeLabel.Name = "_parameterTypeLabel";
            // 
            // _parameterType
            // 
            this._parameterType.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DevExpressText;
            this._parameterType.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.BorderLessForegroundStyle;
            resources.ApplyResources(this._parameterType, "_parameterType");
            this._parameterType.Name = "_parameterType";
            this._parameterType.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._parameterType.Properties.ReadOnly = true;
            this._parameterType.Properties.UseReadOnlyAppearance = false;
            // 
            // _parameterValue
            // 
            this._parameterValue.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DevExpressText;
            this._parameterValue.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.BorderLessForegroundStyle;
            resources.ApplyResources(this._parameterValue, "_parameterValue");
            this._parameterValue.Name = "_parameterValue";
            this._parameterValue.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // 
            // _passwordTitle
            // 
            this._passwordTitle.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._passwordTitle.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ErrorStyle;
            resources.ApplyResources(this._passwordTitle, "_passwordTitle");
            this._passwordTitle.Name = "_passwordTitle";
            // 
            // _password
            // 
            this._password.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._password.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.BorderLessForegroundStyle;
            resources.ApplyResources(this._password, "_password");
            this._password.Name = "_password";
            this._password.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._password.Properties.Image = null;
            this._password.Properties.UseSystemPasswordChar = true;
            // 
            // _bottom
            // 
            resources.ApplyResources(this._bottom, "_bottom");
            this._bottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._bottom.ContentImageOffset = new System.Drawing.Point(0, 0);
            this._bottom.Controls.Add(this._botomLine);
            this._bottom.Controls.Add(this._commandFlowLayout);
            this._bottom.Name = "_bottom";
            // 
            // _botomLine
            // 
            resources.ApplyResources(this._botomLine, "_botomLine");
            this._botomLine.LineWidth = 1;
            this._botomLine.Name = "_botomLine";
            this._botomLine.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _commandFlowLayout
            // 
            resources.ApplyResources(this._commandFlowLayout, "_commandFlowLayout");
            this._commandFlowLayout.Controls.Add(this._apply);
            this._commandFlowLayout.Controls.Add(this._cancel);
            this._commandFlowLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Container;
            this._commandFlowLayout.Name = "_commandFlowLayout";
            // 
            // _apply
            // 
            resources.ApplyResources(this._apply, "_apply");
            this._apply.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ApplyStyle;
            this._apply.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.PrimaryButtonStyle;
            this._apply.Name = "_apply";
            this._apply.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // _cancel
            // 
            resources.ApplyResources(this._cancel, "_cancel");
            this._cancel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ApplyStyle;
            this._cancel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.PrimaryButtonStyle;
            this._cancel.Name = "_cancel";
            this._cancel.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // garvanexLine1
            // 
            resources.ApplyResources(this.garvanexLine1, "garvanexLine1");
            this.garvanexLine1.LineWidth = 1;
            this.garvanexLine1.Name = "garvanexLine1";
            this.garvanexLine1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _leftActionLayout
            // 
            resources.ApplyResources(this._leftActionLayout, "_leftActionLayout");
            this._leftActionLayout.Controls.Add(this._caption);
            this._leftActionLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Container;
            this._leftActionLayout.Name = "_leftActionLayout";
            // 
            // _caption
            // 
            this._caption.AutoEllipsis = true;
            this._caption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.SecondaryMedium;
            this._caption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TitleStyle;
            resources.ApplyResources(this._caption, "_caption");
            this._caption.Name = "_caption";
            // 
            // _id
            // 
            this._id.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DevExpressText;
            this._id.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.BorderLessForegroundStyle;
            resources.ApplyResources(this._id, "_id");
            this._id.Name = "_id";
            this._id.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._id.Properties.ReadOnly = true;
            this._id.Properties.UseReadOnlyAppearance = false;
            this._id.Properties.ValidateOnEnterKey = true;
            // 
            // _idCaption
            // 
            this._idCaption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HelperText;
            this._idCaption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ErrorStyle;
            resources.ApplyResources(this._idCaption, "_idCaption");
            this._idCaption.Name = "_idCaption";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._scrollable);
            this.Controls.Add(this.garvanexLine1);
            this.Controls.Add(this._leftActionLayout);
            this.Name = "ParameterEditorView";
            this._scrollable.Panel.ResumeLayout(false);
            this._scrollable.Panel.PerformLayout();
            this._scrollable.ResumeLayout(false);
            this._scrollable.PerformLayout();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._title.Properties)).EndInit();
            this._optionsPanel.ResumeLayout(false);
            this._optionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._required.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._parameterType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._parameterValue.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._bottom)).EndInit();
            this._bottom.ResumeLayout(false);
            this._bottom.PerformLayout();
            this._commandFlowLayout.ResumeLayout(false);
            this._commandFlowLayout.PerformLayout();
            this._leftActionLayout.ResumeLayout(false);
            this._leftActionLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._id.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _leftActionLayout;
        private Garvanex.Controls.Controls.GarvanexLabel _caption;
        private Garvanex.Controls.UserControls.GarvanexLine garvanexLine1;
        private Controls.Controls.GarvanexScrollableControl _scrollable;
        private Controls.Controls.GarvanexPanel _bottom;
        private Controls.UserControls.GarvanexLine _botomLine;
        private Controls.Layouts.GarvanexFlowLayoutPanel _commandFlowLayout;
        private Controls.Controls.GarvanexSimpleButton _apply;
        private Controls.Controls.GarvanexSimpleButton _cancel;
        private Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Controls.Controls.GarvanexLabel _titleCaption;
        private Controls.Controls.GarvanexLabel _type;
        private Controls.Controls.GarvanexLabel garvanexLabel5;
        private Controls.Controls.GarvanexLabel garvanexLabel4;
        private Controls.Layouts.GarvanexFlowLayoutPanel _optionsPanel;
        private Controls.Controls.GarvanexCheckEdit _required;
        private Controls.Controls.GarvanexLabel _valueTitle;
        private Controls.Controls.GarvanexLabel _parameterTypeLabel;
        private Controls.Controls.GarvanexTextEdit _parameterType;
        private Controls.Controls.GarvanexTextEdit _parameterValue;
        private Controls.Controls.GarvanexLabel _passwordTitle;
        private Controls.Controls.GarvanexIconPasswordEdit _password;
        private Controls.Controls.GarvanexTextEdit _title;
        private Controls.Controls.GarvanexLabel _idCaption;
        private Controls.Controls.GarvanexTextEdit _id;
    }
}
