namespace Garvanex.Shell.Views.DetailViews.Channel.Editors;

partial class RoiPropertiesView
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoiPropertiesView));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            _header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            _scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            _table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _opacity = new Garvanex.Controls.Controls.GarvanexTrackBarControl();
            _color = new Garvanex.Controls.Controls.GarvanexSolidColorEdit();
            garvanexLabel3 = new Garvanex.Controls.Controls.GarvanexLabel();
            garvanexLabel2 = new Garvanex.Controls.Controls.GarvanexLabel();
            garvanexLabel1 = new Garvanex.Controls.Controls.GarvanexLabel();
            _type = new Garvanex.Controls.Controls.GarvanexLabel();
            garvanexLabel5 = new Garvanex.Controls.Controls.GarvanexLabel();
            _title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            _bottom = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            Panel = new System.Windows.Forms.Panel();
            _scrollable.Panel.SuspendLayout();
            _scrollable.SuspendLayout();
            _table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)_opacity).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_opacity.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_color.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_title.TextEditProperties).BeginInit();
            SuspendLayout();
            // 
            // _header
            // 
            _header.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            _header.AllowHtmlString = true;
            resources.ApplyResources(_header, "_header");
            // 
            // _header.Panel
            // 
            resources.ApplyResources(_header.ControlPanel, "_header.Panel");
            _header.ControlPanel.Name = "Panel";
            _header.DrawLine = true;
            _header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.ControlPanel;
            _header.IsFormHeader = false;
            _header.Name = "_header";
            // 
            // _scrollable
            // 
            _scrollable.BackColor = System.Drawing.Color.Transparent;
            _scrollable.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(_scrollable, "_scrollable");
            _scrollable.Name = "_scrollable";
            // 
            // _scrollable.Panel
            // 
            _scrollable.Panel.Controls.Add(_table);
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(_opacity, 1, 3);
            _table.Controls.Add(_color, 1, 2);
            _table.Controls.Add(garvanexLabel3, 0, 3);
            _table.Controls.Add(garvanexLabel2, 0, 2);
            _table.Controls.Add(garvanexLabel1, 0, 1);
            _table.Controls.Add(_type, 1, 0);
            _table.Controls.Add(garvanexLabel5, 0, 0);
            _table.Controls.Add(_title, 1, 1);
            _table.LineColor = System.Drawing.Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";
            // 
            // _opacity
            // 
            resources.ApplyResources(_opacity, "_opacity");
            _opacity.Name = "_opacity";
            _opacity.Properties.AutoSize = false;
            _opacity.Properties.LabelAppearance.Options.UseTextOptions = true;
            _opacity.Properties.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            _opacity.Properties.LargeChange = 51;
            _opacity.Properties.LookAndFeel.SkinName = "GARVANEX Default";
            _opacity.Properties.Maximum = 255;
            _opacity.Properties.ShowValueToolTip = true;
            _opacity.Properties.TickFrequency = 51;
            _opacity.Value = 1;
            // 
            // _color
            // 
            _color.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Clear;
            _color.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Custom;
            resources.ApplyResources(_color, "_color");
            _color.Name = "_color";
            _color.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _color.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("_color.Properties.Buttons"), resources.GetString("_color.Properties.Buttons1"), (int)resources.GetObject("_color.Properties.Buttons2"), (bool)resources.GetObject("_color.Properties.Buttons3"), (bool)resources.GetObject("_color.Properties.Buttons4"), (bool)resources.GetObject("_color.Properties.Buttons5"), (DevExpress.XtraEditors.ImageLocation)resources.GetObject("_color.Properties.Buttons6"), (System.Drawing.Image)resources.GetObject("_color.Properties.Buttons7"), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("_color.Properties.Buttons8"), resources.GetObject("_color.Properties.Buttons9"), (DevExpress.Utils.SuperToolTip)resources.GetObject("_color.Properties.Buttons10"), (bool)resources.GetObject("_color.Properties.Buttons11")) });
            _color.Properties.IsInstantUpdate = false;
            _color.Properties.UseChangedBackColor = true;
            // 
            // garvanexLabel3
            // 
            garvanexLabel3.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Clear;
            garvanexLabel3.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Body1;
            resources.ApplyResources(garvanexLabel3, "garvanexLabel3");
            garvanexLabel3.Name = "garvanexLabel3";
            // 
            // garvanexLabel2
            // 
            garvanexLabel2.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Clear;
            garvanexLabel2.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Body1;
            resources.ApplyResources(garvanexLabel2, "garvanexLabel2");
            garvanexLabel2.Name = "garvanexLabel2";
            // 
            // garvanexLabel1
            // 
            garvanexLabel1.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Clear;
            garvanexLabel1.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Body1;
            resources.ApplyResources(garvanexLabel1, "garvanexLabel1");
            garvanexLabel1.Name = "garvanexLabel1";
            // 
            // _type
            // 
            _type.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.True;
            _type.AllowHtmlString = true;
            _type.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Clear;
            _type.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Body1;
            resources.ApplyResources(_type, "_type");
            _type.Name = "_type";
            // 
            // garvanexLabel5
            // 
            garvanexLabel5.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Clear;
            garvanexLabel5.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Body1;
            resources.ApplyResources(garvanexLabel5, "garvanexLabel5");
            garvanexLabel5.Name = "garvanexLabel5";
            // 
            // _title
            // 
            resources.ApplyResources(_title, "_title");
            _title.EditMaximumSize = new System.Drawing.Size(0, 0);
            _title.IsCaptionVisible = false;
            _title.IsDescriptionVisible = false;
            _title.Name = "_title";
            _title.TextEditProperties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            _title.TextEditProperties.UseChangedBackColor = true;
            // 
            // garvanexLine1
            // 
            resources.ApplyResources(garvanexLine1, "garvanexLine1");
            garvanexLine1.LineWidth = 1;
            garvanexLine1.Name = "garvanexLine1";
            garvanexLine1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // _bottom
            // 
            resources.ApplyResources(_bottom, "_bottom");
            _bottom.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DataGrid;
            _bottom.Name = "_bottom";
            // 
            // Panel
            // 
            resources.ApplyResources(Panel, "Panel");
            Panel.Name = "Panel";
            // 
            // RoiPropertiesView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_scrollable);
            Controls.Add(garvanexLine1);
            Controls.Add(_bottom);
            Controls.Add(_header);
            Name = "RoiPropertiesView";
            _scrollable.Panel.ResumeLayout(false);
            _scrollable.Panel.PerformLayout();
            _scrollable.ResumeLayout(false);
            _scrollable.PerformLayout();
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)_opacity.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_opacity).EndInit();
            ((System.ComponentModel.ISupportInitialize)_color.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)_title.TextEditProperties).EndInit();
            ResumeLayout(false);
            PerformLayout();

    }

    #endregion

    private Garvanex.Controls.Controls.GarvanexScrollableControl _scrollable;
    private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
    private Garvanex.Controls.UserControls.GarvanexViewHeaderControl _header;
    private Garvanex.Controls.UserControls.GarvanexTextBox _title;
    protected Garvanex.Controls.UserControls.GarvanexLine garvanexLine1;
    protected Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _bottom;
    private Garvanex.Controls.Controls.GarvanexLabel garvanexLabel5;
    private Garvanex.Controls.Controls.GarvanexLabel garvanexLabel3;
    private Garvanex.Controls.Controls.GarvanexLabel garvanexLabel2;
    private Garvanex.Controls.Controls.GarvanexLabel garvanexLabel1;
    private Garvanex.Controls.Controls.GarvanexLabel _type;
    private Garvanex.Controls.Controls.GarvanexTrackBarControl _opacity;
    private Garvanex.Controls.Controls.GarvanexSolidColorEdit _color;
    private System.Windows.Forms.Panel Panel;
}
