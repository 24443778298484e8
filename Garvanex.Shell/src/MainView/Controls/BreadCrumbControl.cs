/*
 * Shows a breadcrumb trail as one white label, which sizes itself vertically to fit its text.
 */
using System.Collections.Generic;
using System.Linq;

namespace Garvanex.Shell.Views.MainView.Controls
{
	public class BreadCrumbControl : DevExpress.XtraEditors.XtraUserControl
	{
		private System.ComponentModel.IContainer components = null;
		private Garvanex.Controls.Controls.GarvanexLabel _labelControl;

		public BreadCrumbControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Joins the item texts with " &gt; ". For example, "Home" and "Organizations" become "Home
		/// &gt; Organizations", and an empty sequence clears the label. A null sequence makes
		/// Select throw ArgumentNullException.
		/// </summary>
		public void SetItems(IEnumerable<BreadCrumbItem> items)
		{
			var text = string.Join(" > ", items.Select(x => x.Text));
			_labelControl.Text = text;
		}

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
			this._labelControl = new Garvanex.Controls.Controls.GarvanexLabel();
			this.SuspendLayout();
			// 
			// _labelControl
			// 
			this._labelControl.Appearance.Font = new System.Drawing.Font("Segoe UI", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
			this._labelControl.Appearance.ForeColor = System.Drawing.Color.White;
			this._labelControl.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this._labelControl.Location = new System.Drawing.Point(0, 0);
			this._labelControl.Margin = new System.Windows.Forms.Padding(0);
			this._labelControl.Name = "_labelControl";
			this._labelControl.Size = new System.Drawing.Size(121, 30);
			this._labelControl.TabIndex = 2;
			this._labelControl.Text = "_labelControl";
			// 
			// BreadCrumbControl
			// 
			this.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.Appearance.Options.UseBackColor = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this._labelControl);
			this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			this.LookAndFeel.UseDefaultLookAndFeel = false;
			this.Name = "BreadCrumbControl";
			this.Size = new System.Drawing.Size(121, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
