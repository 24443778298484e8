using Garvanex.Controls.Layouts;
using Garvanex.Shell.Properties;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.DetailViews.EventCondition
{
	partial class EventConditionDetailView
	{
		#region Fields

		private IContainer components = null;

		private GarvanexTableLayoutPanel _table;
		private Controls.UserControls.GarvanexTextBox _titleDetailedTextbox;
		private Controls.UserControls.GarvanexIconEditBox _serverEdit;
		private Controls.UserControls.GarvanexLookupEditBox _defaultState;
		private Controls.UserControls.GarvanexCheckBox _saveState;

		#endregion

		#region Methods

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventConditionDetailView));
			this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
			this._saveState = new Garvanex.Controls.UserControls.GarvanexCheckBox();
			this._defaultState = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
			this._serverEdit = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
			this._titleDetailedTextbox = new Garvanex.Controls.UserControls.GarvanexTextBox();
			this._table.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._saveState.CheckEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._serverEdit.IconTextEditProperties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._titleDetailedTextbox.TextEditProperties)).BeginInit();
			this.SuspendLayout();
			// 
			// _table
			// 
			resources.ApplyResources(this._table, "_table");
			this._table.Controls.Add(this._saveState, 0, 3);
			this._table.Controls.Add(this._defaultState, 0, 2);
			this._table.Controls.Add(this._serverEdit, 0, 1);
			this._table.Controls.Add(this._titleDetailedTextbox, 0, 0);
			this._table.LineColor = System.Drawing.Color.Empty;
			this._table.LineWidth = 0F;
			this._table.Name = "_table";
			// 
			// _saveState
			// 
			this._saveState.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("_saveState.Appearance.BackColor")));
			this._saveState.Appearance.Options.UseBackColor = true;
			resources.ApplyResources(this._saveState, "_saveState");
			this._saveState.Checked = false;
			// 
			// _saveState.CheckEdit
			// 
			this._saveState.CheckEditProperties.AutoHeight = ((bool)(resources.GetObject("_saveState.CheckEditProperties.AutoHeight")));
			this._saveState.CheckEditProperties.AutoWidth = true;
			this._saveState.CheckEditProperties.Caption = resources.GetString("_saveState.CheckEditProperties.Caption");
			this._saveState.CheckEditProperties.FullFocusRect = true;
			this._saveState.CheckStyle = ((DevExpress.XtraEditors.Controls.CheckStyles)(-2));
			this._saveState.IsDescriptionVisible = true;
			this._saveState.Name = "_saveState";
			// 
			// _defaultState
			// 
			resources.ApplyResources(this._defaultState, "_defaultState");
			this._defaultState.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._defaultState.Name = "_defaultState";
			// 
			// _serverEdit
			// 
			resources.ApplyResources(this._serverEdit, "_serverEdit");
			this._serverEdit.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._serverEdit.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
			// 
			// _serverEdit.IconTextEdit
			// 
			this._serverEdit.IconTextEditProperties.Image = null;
			this._serverEdit.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
			this._serverEdit.IconTextEditProperties.ReadOnly = true;
			this._serverEdit.IsButtonVisible = true;
			this._serverEdit.Name = "_serverEdit";
			// 
			// _titleDetailedTextbox
			// 
			resources.ApplyResources(this._titleDetailedTextbox, "_titleDetailedTextbox");
			this._titleDetailedTextbox.EditMaximumSize = new System.Drawing.Size(380, 0);
			this._titleDetailedTextbox.Name = "_titleDetailedTextbox";
			// 
			// EventConditionDetailView
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._table);
			this.Name = "EventConditionDetailView";
			this._table.ResumeLayout(false);
			this._table.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._saveState.CheckEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._serverEdit.IconTextEditProperties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._titleDetailedTextbox.TextEditProperties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
		#endregion
	}
}
