namespace Garvanex.Shell.Views.Common
{
    partial class ResourceSelectorView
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
            this._buttons = new System.Windows.Forms.FlowLayoutPanel();
            this._addButton = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._removeButton = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._table.SuspendLayout();
            this._buttons.SuspendLayout();
            this.SuspendLayout();
            //
            // _table
            //
            this._table.ColumnCount = 3;
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._table.RowCount = 2;
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.Controls.Add(this._leftHeading, 0, 0);
            this._table.Controls.Add(this._rightHeading, 2, 0);
            this._table.Controls.Add(this._leftList, 0, 1);
            this._table.Controls.Add(this._buttons, 1, 1);
            this._table.Controls.Add(this._rightList, 2, 1);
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
            this._leftList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._leftList.SelectedIndexChanged += new System.EventHandler(this.LeftList_SelectedIndexChanged);
            this._leftList.DoubleClick += new System.EventHandler(this.LeftList_DoubleClick);
            //
            // _rightList
            //
            this._rightList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rightList.Name = "_rightList";
            this._rightList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this._rightList.SelectedIndexChanged += new System.EventHandler(this.RightList_SelectedIndexChanged);
            this._rightList.DoubleClick += new System.EventHandler(this.RightList_DoubleClick);
            //
            // _buttons
            //
            this._buttons.AutoSize = true;
            this._buttons.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._buttons.Controls.Add(this._addButton);
            this._buttons.Controls.Add(this._removeButton);
            this._buttons.Name = "_buttons";
            //
            // _addButton
            //
            this._addButton.Name = "_addButton";
            this._addButton.Size = new System.Drawing.Size(32, 26);
            this._addButton.Text = "<";
            //
            // _removeButton
            //
            this._removeButton.Name = "_removeButton";
            this._removeButton.Size = new System.Drawing.Size(32, 26);
            this._removeButton.Text = ">";
            //
            // ResourceSelectorView
            //
            this.Controls.Add(this._table);
            this.Name = "ResourceSelectorView";
            this.Size = new System.Drawing.Size(560, 380);
            this._buttons.ResumeLayout(false);
            this._buttons.PerformLayout();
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
        private System.Windows.Forms.FlowLayoutPanel _buttons;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _addButton;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _removeButton;
    }
}
