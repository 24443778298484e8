namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher {
partial class ActionsPageView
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActionsPageView));
			this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
			this._refresh = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
			this._splitter = new Garvanex.Controls.Controls.GarvanexSplitterControl();
			this._eventsTableView = new Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher.ActionsTableView();
			this._editor = new Garvanex.Shell.Views.DetailViews.AccessControlConfig.Gallaher.ActionEditor();
			this._warning = new Garvanex.Controls.UserControls.GarvanexBorder();
			this._warningLabel = new Garvanex.Controls.Controls.GarvanexLabel();
			this._header.ControlPanel.SuspendLayout();
			this._warning.Panel.SuspendLayout();
			this._warning.SuspendLayout();
			this.SuspendLayout();
			// 
			// _header
			// 
			this._header.AutoSize = true;
			this._header.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			// 
			// _header.ControlPanel
			// 
			this._header.ControlPanel.AutoSize = true;
			this._header.ControlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._header.ControlPanel.BackColor = System.Drawing.Color.Transparent;
			this._header.ControlPanel.Controls.Add(this._refresh);
			this._header.ControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._header.ControlPanel.Location = new System.Drawing.Point(0, 0);
			this._header.ControlPanel.Margin = new System.Windows.Forms.Padding(0);
			this._header.ControlPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this._header.ControlPanel.Name = "Panel";
			this._header.ControlPanel.Padding = new System.Windows.Forms.Padding(0, 0, 6, 0);
			this._header.ControlPanel.Size = new System.Drawing.Size(36, 30);
			this._header.ControlPanel.TabIndex = 17;
			this._header.Dock = System.Windows.Forms.DockStyle.Top;
			this._header.DrawLine = true;
			this._header.IsFormHeader = true;
			this._header.Location = new System.Drawing.Point(0, 0);
			this._header.Margin = new System.Windows.Forms.Padding(0);
			this._header.Name = "_header";
			this._header.Size = new System.Drawing.Size(958, 51);
			this._header.TabIndex = 0;
			this._header.Text = "Actions";
			// 
			// _refresh
			// 
			this._refresh.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
			this._refresh.Appearance.ForeColor = System.Drawing.Color.White;
			this._refresh.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_refresh.Appearance.Image")));
			this._refresh.Appearance.Options.UseDisabledImage = true;
			this._refresh.Appearance.Options.UseForeColor = true;
			this._refresh.Appearance.Options.UseHoverImage = true;
			this._refresh.Appearance.Options.UseImage = true;
			this._refresh.Appearance.Options.UsePressedImage = true;
			this._refresh.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this._refresh.DialogResult = System.Windows.Forms.DialogResult.None;
			this._refresh.Dock = System.Windows.Forms.DockStyle.Left;
			this._refresh.Image = global::Garvanex.Shell.Images.icon_16_refresh;
			this._refresh.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
			this._refresh.IndentBetweenImageAndText = 2;
			this._refresh.Location = new System.Drawing.Point(0, 0);
			this._refresh.Margin = new System.Windows.Forms.Padding(0);
			this._refresh.Name = "_refresh";
			this._refresh.Padding = new System.Windows.Forms.Padding(5);
			this._refresh.Size = new System.Drawing.Size(30, 30);
			this._refresh.TabIndex = 1;
			this._refresh.Visible = false;
			// 
			// _splitter
			// 
			this._splitter.Location = new System.Drawing.Point(326, 51);
			this._splitter.Margin = new System.Windows.Forms.Padding(0);
			this._splitter.Name = "_splitter";
			this._splitter.Size = new System.Drawing.Size(1, 419);
			this._splitter.TabIndex = 2;
			this._splitter.TabStop = false;
			// 
			// _eventsTableView
			// 
			this._eventsTableView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._eventsTableView.Location = new System.Drawing.Point(326, 51);
			this._eventsTableView.Name = "_eventsTableView";
			this._eventsTableView.Size = new System.Drawing.Size(632, 419);
			this._eventsTableView.TabIndex = 1;
			// 
			// _editor
			// 
			this._editor.Dock = System.Windows.Forms.DockStyle.Left;
			this._editor.Location = new System.Drawing.Point(0, 51);
			this._editor.Name = "_editor";
			this._editor.Size = new System.Drawing.Size(326, 419);
			this._editor.TabIndex = 3;
			// 
			// _warning
			// 
			this._warning.Appearance.BackColor = System.Drawing.Color.Transparent;
			this._warning.Appearance.Options.UseBackColor = true;
			this._warning.AutoSize = true;
			this._warning.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._warning.Borders = ((Garvanex.Controls.UserControls.Borders)((Garvanex.Controls.UserControls.Borders.Top | Garvanex.Controls.UserControls.Borders.Bottom)));
			this._warning.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._warning.Location = new System.Drawing.Point(0, 470);
			this._warning.Margin = new System.Windows.Forms.Padding(0);
			this._warning.Name = "_warning";
			// 
			// _warning.Panel
			// 
			this._warning.Panel.AutoSize = true;
			this._warning.Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this._warning.Panel.BackColor = System.Drawing.Color.Transparent;
			this._warning.Panel.Controls.Add(this._warningLabel);
			this._warning.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._warning.Panel.Location = new System.Drawing.Point(0, 1);
			this._warning.Panel.Margin = new System.Windows.Forms.Padding(0);
			this._warning.Panel.Name = "Panel";
			this._warning.Panel.Padding = new System.Windows.Forms.Padding(5);
			this._warning.Panel.Size = new System.Drawing.Size(958, 32);
			this._warning.Panel.TabIndex = 4;
			this._warning.Size = new System.Drawing.Size(958, 33);
			this._warning.TabIndex = 5;
			// 
			// _warningLabel
			// 
			this._warningLabel.Appearance.Image = global::Garvanex.Shell.Images.icon_16_yellow_alert;
			this._warningLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this._warningLabel.Appearance.Options.UseImage = true;
			this._warningLabel.Appearance.Options.UseImageAlign = true;
			this._warningLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this._warningLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.DefaultText;
			this._warningLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Default;
			this._warningLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this._warningLabel.Location = new System.Drawing.Point(5, 5);
			this._warningLabel.Margin = new System.Windows.Forms.Padding(5);
			this._warningLabel.Name = "_warningLabel";
			this._warningLabel.Padding = new System.Windows.Forms.Padding(0, 1, 0, 1);
			this._warningLabel.Size = new System.Drawing.Size(948, 22);
			this._warningLabel.TabIndex = 9;
			this._warningLabel.Text = "Failed to read data. Try \'Refresh\' button to requery the data.";
			// 
			// ActionsPageView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._splitter);
			this.Controls.Add(this._eventsTableView);
			this.Controls.Add(this._editor);
			this.Controls.Add(this._header);
			this.Controls.Add(this._warning);
			this.Name = "ActionsPageView";
			this.Size = new System.Drawing.Size(958, 503);
			this._header.ControlPanel.ResumeLayout(false);
			this._header.ControlPanel.PerformLayout();
			this._warning.Panel.ResumeLayout(false);
			this._warning.ResumeLayout(false);
			this._warning.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
	}

	#endregion
	private Garvanex.Controls.UserControls.GarvanexViewHeaderControl _header;
	private ActionsTableView _eventsTableView;
	private Garvanex.Controls.Controls.GarvanexSplitterControl _splitter;
	private ActionEditor _editor;
	private Garvanex.Controls.Controls.GarvanexNewHeaderIconButton _refresh;
	private Garvanex.Controls.UserControls.GarvanexBorder _warning;
	private Garvanex.Controls.Controls.GarvanexLabel _warningLabel;
}
}
