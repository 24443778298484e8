/*
 * A back/forward button pair. Back (50×52) and Forward (34×36) each sit in the middle auto-sized
 * row of their own three-row table, between two 50% rows, which centres them vertically. An outer
 * table places the two side by side: 50 + 34 = 84 wide by 52 tall, matching the control's size.
 * Both buttons are public so that the host can wire their clicks and enabled state.
 */
using Garvanex.Shell.Views.MainView.Controls;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.MainView.Controls
{
	public class BackForwardControl : UserControl
	{
		private System.ComponentModel.IContainer components = null;

		public Garvanex.Controls.Controls.GarvanexImageButton Forward;
		public Garvanex.Controls.Controls.GarvanexImageButton Back;
		private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel1;
		private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel2;
		private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel3;

		public BackForwardControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && null != components)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Forward = new Garvanex.Controls.Controls.GarvanexImageButton();
			this.Back = new Garvanex.Controls.Controls.GarvanexImageButton();
			this.garvanexTableLayoutPanel1 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
			this.garvanexTableLayoutPanel2 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
			this.garvanexTableLayoutPanel3 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
			this.garvanexTableLayoutPanel1.SuspendLayout();
			this.garvanexTableLayoutPanel2.SuspendLayout();
			this.garvanexTableLayoutPanel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// Forward
			// 
			this.Forward.Appearance.DisabledImage = Images.icon_32_forward_disabled;
			this.Forward.Appearance.DisabledImageIndex = 1;
			this.Forward.Appearance.HoverImage = Images.icon_32_forward_RollOver;
			this.Forward.Appearance.HoverImageIndex = 3;
			this.Forward.Appearance.Image = Images.icon_32_forward;
			this.Forward.Appearance.ImageIndex = 0;
			this.Forward.Appearance.PressedImage = Images.icon_32_forward_Press;
			this.Forward.Appearance.PressedImageIndex = 2;
			this.Forward.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Forward.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Forward.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
			this.Forward.IndentBetweenImageAndText = 0;
			this.Forward.Inflate = 0;
			this.Forward.IsRounded = true;
			this.Forward.Location = new System.Drawing.Point(0, 8);
			this.Forward.Margin = new System.Windows.Forms.Padding(0);
			this.Forward.Name = "Forward";
			this.Forward.Size = new System.Drawing.Size(34, 36);
			this.Forward.TabIndex = 1;
			// 
			// Back
			// 
			this.Back.Appearance.DisabledImage = Images.icon_48_back_disabled;
			this.Back.Appearance.DisabledImageIndex = 1;
			this.Back.Appearance.HoverImage = Images.icon_48_back_RollOver;
			this.Back.Appearance.HoverImageIndex = 3;
			this.Back.Appearance.Image = Images.icon_48_back;
			this.Back.Appearance.ImageIndex = 0;
			this.Back.Appearance.PressedImage = Images.icon_48_back_Press;
			this.Back.Appearance.PressedImageIndex = 2;
			this.Back.DialogResult = System.Windows.Forms.DialogResult.None;
			this.Back.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
			this.Back.IndentBetweenImageAndText = 0;
			this.Back.Inflate = 0;
			this.Back.IsRounded = true;
			this.Back.Location = new System.Drawing.Point(0, 0);
			this.Back.Margin = new System.Windows.Forms.Padding(0);
			this.Back.Name = "Back";
			this.Back.Size = new System.Drawing.Size(50, 52);
			this.Back.TabIndex = 0;
			// 
			// garvanexTableLayoutPanel1
			// 
			this.garvanexTableLayoutPanel1.AutoSize = true;
			this.garvanexTableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.garvanexTableLayoutPanel1.ColumnCount = 1;
			this.garvanexTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.garvanexTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.garvanexTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.garvanexTableLayoutPanel1.Controls.Add(this.Back, 0, 1);
			this.garvanexTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.garvanexTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.garvanexTableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.garvanexTableLayoutPanel1.Name = "garvanexTableLayoutPanel1";
			this.garvanexTableLayoutPanel1.RowCount = 3;
			this.garvanexTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.garvanexTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.garvanexTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.garvanexTableLayoutPanel1.Size = new System.Drawing.Size(50, 52);
			this.garvanexTableLayoutPanel1.TabIndex = 2;
			// 
			// garvanexTableLayoutPanel2
			// 
			this.garvanexTableLayoutPanel2.AutoSize = true;
			this.garvanexTableLayoutPanel2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.garvanexTableLayoutPanel2.ColumnCount = 2;
			this.garvanexTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.garvanexTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.garvanexTableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.garvanexTableLayoutPanel2.Controls.Add(this.Forward, 0, 1);
			this.garvanexTableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.garvanexTableLayoutPanel2.Location = new System.Drawing.Point(50, 0);
			this.garvanexTableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.garvanexTableLayoutPanel2.Name = "garvanexTableLayoutPanel2";
			this.garvanexTableLayoutPanel2.RowCount = 3;
			this.garvanexTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.garvanexTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.garvanexTableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.garvanexTableLayoutPanel2.Size = new System.Drawing.Size(34, 52);
			this.garvanexTableLayoutPanel2.TabIndex = 3;
			// 
			// garvanexTableLayoutPanel3
			// 
			this.garvanexTableLayoutPanel3.AutoSize = true;
			this.garvanexTableLayoutPanel3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.garvanexTableLayoutPanel3.ColumnCount = 2;
			this.garvanexTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.garvanexTableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.garvanexTableLayoutPanel3.Controls.Add(this.garvanexTableLayoutPanel1, 0, 0);
			this.garvanexTableLayoutPanel3.Controls.Add(this.garvanexTableLayoutPanel2, 1, 0);
			this.garvanexTableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.garvanexTableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
			this.garvanexTableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
			this.garvanexTableLayoutPanel3.Name = "garvanexTableLayoutPanel3";
			this.garvanexTableLayoutPanel3.RowCount = 1;
			this.garvanexTableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.garvanexTableLayoutPanel3.Size = new System.Drawing.Size(84, 52);
			this.garvanexTableLayoutPanel3.TabIndex = 4;
			// 
			// BackForwardControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.DarkCyan;
			this.Controls.Add(this.garvanexTableLayoutPanel3);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "BackForwardControl";
			this.Size = new System.Drawing.Size(84, 52);
			this.garvanexTableLayoutPanel1.ResumeLayout(false);
			this.garvanexTableLayoutPanel1.PerformLayout();
			this.garvanexTableLayoutPanel2.ResumeLayout(false);
			this.garvanexTableLayoutPanel2.PerformLayout();
			this.garvanexTableLayoutPanel3.ResumeLayout(false);
			this.garvanexTableLayoutPanel3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
