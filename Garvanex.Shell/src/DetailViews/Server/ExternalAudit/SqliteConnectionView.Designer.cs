using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    partial class SqliteConnectionView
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
            this._path = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._path.TextEditProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // _table
            // 
            this._table.AutoSize = true;
            this._table.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._table.ColumnCount = 1;
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.Controls.Add(this._path, 0, 0);
            this._table.Dock = System.Windows.Forms.DockStyle.Top;
            this._table.Location = new System.Drawing.Point(0, 0);
            this._table.Margin = new System.Windows.Forms.Padding(0);
            this._table.Name = "_table";
            this._table.Padding = new System.Windows.Forms.Padding(5);
            this._table.RowCount = 1;
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 85F));
            this._table.Size = new System.Drawing.Size(612, 95);
            this._table.TabIndex = 0;
            // 
            // _path
            // 
            this._path.AutoSize = true;
            this._path.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._path.Caption = "Path";
            this._path.Description = "Path to database";
            this._path.Dock = System.Windows.Forms.DockStyle.Top;
            this._path.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._path.Location = new System.Drawing.Point(10, 10);
            this._path.Margin = new System.Windows.Forms.Padding(5);
            this._path.Name = "_path";
            this._path.Size = new System.Drawing.Size(592, 75);
            this._path.TabIndex = 0;
            // 
            // SqliteConnectionView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._table);
            this.Name = "SqliteConnectionView";
            this.Size = new System.Drawing.Size(612, 455);
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._path.TextEditProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private GarvanexTableLayoutPanel _table;
        private GarvanexTextBox _path;
    }
}
