namespace Garvanex.Shell.Views.DetailViews.Shared.Permissions
{
    partial class PermissionsView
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
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._leftHeading = new Garvanex.Controls.UserControls.GarvanexHeading2();
            this._rightHeading = new Garvanex.Controls.UserControls.GarvanexHeading2();
            this._leftList = new Garvanex.Controls.Controls.GarvanexListBox();
            this._rightList = new Garvanex.Controls.Controls.GarvanexListBox();
            this._permissions = new System.Windows.Forms.CheckedListBox();
            this._table.SuspendLayout();
            this.SuspendLayout();
            //
            // _table
            //
            this._table.ColumnCount = 2;
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._table.RowCount = 3;
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this._table.Controls.Add(this._leftHeading, 0, 0);
            this._table.Controls.Add(this._rightHeading, 1, 0);
            this._table.Controls.Add(this._leftList, 0, 1);
            this._table.Controls.Add(this._rightList, 1, 1);
            this._table.Controls.Add(this._permissions, 0, 2);
            this._table.SetColumnSpan(this._permissions, 2);
            this._table.Dock = System.Windows.Forms.DockStyle.Fill;
            this._table.Name = "_table";
            //
            // _leftHeading
            //
            this._leftHeading.Dock = System.Windows.Forms.DockStyle.Fill;
            this._leftHeading.Name = "_leftHeading";
            //
            // _rightHeading
            //
            this._rightHeading.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rightHeading.Name = "_rightHeading";
            //
            // _leftList
            //
            this._leftList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._leftList.Name = "_leftList";
            this._leftList.SelectedIndexChanged += new System.EventHandler(this.LeftList_SelectedIndexChanged);
            //
            // _rightList
            //
            this._rightList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rightList.Name = "_rightList";
            this._rightList.SelectedIndexChanged += new System.EventHandler(this.RightList_SelectedIndexChanged);
            //
            // _permissions
            //
            this._permissions.CheckOnClick = true;
            this._permissions.Dock = System.Windows.Forms.DockStyle.Fill;
            this._permissions.Name = "_permissions";
            this._permissions.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.Permissions_ItemCheck);
            //
            // PermissionsView
            //
            this.Controls.Add(this._table);
            this.Name = "PermissionsView";
            this.Size = new System.Drawing.Size(560, 420);
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexHeading2 _leftHeading;
        private Garvanex.Controls.UserControls.GarvanexHeading2 _rightHeading;
        private Garvanex.Controls.Controls.GarvanexListBox _leftList;
        private Garvanex.Controls.Controls.GarvanexListBox _rightList;
        private System.Windows.Forms.CheckedListBox _permissions;
    }
}
