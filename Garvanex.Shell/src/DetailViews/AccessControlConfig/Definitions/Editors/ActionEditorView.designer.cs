using DevExpress.Utils;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.Shapes;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Definitions.Editors
{
    partial class ActionEditorView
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionEditorView));
            this._scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._parameters = new Garvanex.Controls.Controls.GarvanexListBox();
            this._title = new Garvanex.Controls.Controls.GarvanexTextEdit();
            this._showInMonitor = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            this._titleCaption = new Garvanex.Controls.Controls.GarvanexLabel();
            this._type = new Garvanex.Controls.Controls.GarvanexLabel();
            this.garvanexLabel5 = new Garvanex.Controls.Controls.GarvanexLabel();
            this.garvanexLabel4 = new Garvanex.Controls.Controls.GarvanexLabel();
            this._parametersCaption = new Garvanex.Controls.Controls.GarvanexLabel();
            this._bottom = new Garvanex.Controls.Controls.GarvanexPanel();
            this._botomLine = new Garvanex.Controls.UserControls.GarvanexLine();
            this._commandFlowLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._apply = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._cancel = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this.garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            this._leftActionLayout = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._caption = new Garvanex.Controls.Controls.GarvanexLabel();
            this.Panel = new System.Windows.Forms.Panel();
            this._idCaption = new Garvanex.Controls.Controls.GarvanexLabel();
            this._id = new Garvanex.Controls.Controls.GarvanexTextEdit();
            this._scrollable.Panel.SuspendLayout();
            this._scrollable.SuspendLayout();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._parameters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._showInMonitor.Properties)).BeginInit();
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
            this._table.Controls.Add(this._id, 1, 1);
            this._table.Controls.Add(this._idCaption, 0, 1);
            this._table.Controls.Add(this._parameters, 1, 4);
            this._table.Controls.Add(this._title, 1, 2);
            this._table.Controls.Add(this._showInMonitor, 1, 3);
            this._table.Controls.Add(this._titleCaption, 0, 2);
            this._table.Controls.Add(this._type, 1, 0);
            this._table.Controls.Add(this.garvanexLabel5, 0, 0);
            this._table.Controls.Add(this.garvanexLabel4, 0, 3);
            this._table.Controls.Add(this._parametersCaption, 0, 4);
            this._table.LineColor = System.Drawing.Color.Empty;
            this._table.LineWidth = 0F;
            this._table.Name = "_table";
            // 
            // _parameters
            // 
            this._parameters.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
            this._parameters.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._parameters.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.TextBox;
            this._parameters.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TextBoxStyleController;
            resources.ApplyResources(this._parameters, "_parameters");
            this._parameters.ItemHeight = 30;
            this._parameters.Items.AddRange(new object[] {
            resources.GetString("_parameters.Items"),
            resources.GetString("_parameters.Items1")});
            this._parameters.Name = "_parameters";
            this._parameters.ShowFocusRect = false;
            // 
            // _title
            // 
            this._title.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.TextBox;
            this._title.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TextBoxMultilineNoBorderAndScrollableControlStyleController;
            resources.ApplyResources(this._title, "_title");
            this._title.Name = "_title";
            this._title.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._title.Properties.UseReadOnlyAppearance = false;
            // 
            // _showInMonitor
            // 
            this._showInMonitor.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._showInMonitor.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TextBoxMultilineNoBorderAndScrollableControlStyleController;
            resources.ApplyResources(this._showInMonitor, "_showInMonitor");
            this._showInMonitor.Name = "_showInMonitor";
            this._showInMonitor.Properties.Caption = resources.GetString("_showInMonitor.Properties.Caption");
            this._showInMonitor.Properties.GlyphAlignment = ((DevExpress.Utils.HorzAlignment)(resources.GetObject("_showInMonitor.Properties.GlyphAlignment")));
            // 
            // _titleCaption
            // 
            this._titleCaption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._titleCaption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelStyleController;
            resources.ApplyResources(this._titleCaption, "_titleCaption");
            this._titleCaption.Name = "_titleCaption";
            // 
            // _type
            // 
            this._type.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            this._type.AllowHtmlString = true;
            this._type.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._type.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelStyleController;
            resources.ApplyResources(this._type, "_type");
            this._type.Name = "_type";
            // 
            // garvanexLabel5
            // 
            this.garvanexLabel5.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this.garvanexLabel5.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelStyleController;
            resources.ApplyResources(this.garvanexLabel5, "garvanexLabel5");
            this.garvanexLabel5.Name = "garvanexLabel5";
            // 
            // garvanexLabel4
            // 
            this.garvanexLabel4.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this.garvanexLabel4.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelStyleController;
            resources.ApplyResources(this.garvanexLabel4, "garvanexLabel4");
            this.garvanexLabel4.Name = "garvanexLabel4";
            // 
            // _parametersCaption
            // 
            this._parametersCaption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._parametersCaption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelStyleController;
            resources.ApplyResources(this._parametersCaption, "_parametersCaption");
            this._parametersCaption.Name = "_parametersCaption";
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
            this._commandFlowLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ScrollableControl;
            this._commandFlowLayout.Name = "_commandFlowLayout";
            // 
            // _apply
            // 
            resources.ApplyResources(this._apply, "_apply");
            this._apply.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.SimpleButton;
            this._apply.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.SimpleButtonStyleController;
            this._apply.Name = "_apply";
            this._apply.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // _cancel
            // 
            resources.ApplyResources(this._cancel, "_cancel");
            this._cancel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.SimpleButton;
            this._cancel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.SimpleButtonStyleController;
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
            this._leftActionLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.ScrollableControl;
            this._leftActionLayout.Name = "_leftActionLayout";
            // 
            // _caption
            // 
            this._caption.AutoEllipsis = true;
            this._caption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.NavigationHistoryLabel; 
            this._caption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.NavigationHistoryLabelStyleController;
            resources.ApplyResources(this._caption, "_caption");
            this._caption.Name = "_caption";
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            this.Panel.Name = "Panel";
            // 
            // _idCaption
            // 
            this._idCaption.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Label;
            this._idCaption.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LabelStyleController;
            resources.ApplyResources(this._idCaption, "_idCaption");
            this._idCaption.Name = "_idCaption";
            // 
            // _id
            // 
            this._id.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.TextBox;
            this._id.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.TextBoxMultilineNoBorderAndScrollableControlStyleController;
            resources.ApplyResources(this._id, "_id");
            this._id.Name = "_id";
            this._id.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._id.Properties.ReadOnly = true;
            this._id.Properties.UseReadOnlyAppearance = false;
            this._id.Properties.ValidateOnEnterKey = true;
            // 
            // ActionEditorView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._scrollable);
            this.Controls.Add(this.garvanexLine1);
            this.Controls.Add(this._leftActionLayout);
            this.Name = "ActionEditorView";
            this._scrollable.Panel.ResumeLayout(false);
            this._scrollable.Panel.PerformLayout();
            this._scrollable.ResumeLayout(false);
            this._scrollable.PerformLayout();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._parameters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._showInMonitor.Properties)).EndInit();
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

        private GarvanexScrollableControl _scrollable;
        private GarvanexFlowLayoutPanel _leftActionLayout;
        private GarvanexLabel _caption;
        private GarvanexLine garvanexLine1;
        private GarvanexPanel _bottom;
        private GarvanexLine _botomLine;
        private GarvanexFlowLayoutPanel _commandFlowLayout;
        private GarvanexSimpleButton _apply;
        private GarvanexSimpleButton _cancel;
        private GarvanexTableLayoutPanel _table;
        private GarvanexLabel _titleCaption;
        private GarvanexLabel _type;
        private GarvanexLabel garvanexLabel5;
        private GarvanexLabel garvanexLabel4;
        private GarvanexCheckEdit _showInMonitor;
        private System.Windows.Forms.Panel Panel;
        private GarvanexTextEdit _title;
        private GarvanexLabel _parametersCaption;
        private GarvanexListBox _parameters;
        private GarvanexLabel _idCaption;
        private GarvanexTextEdit _id;
    }
}
