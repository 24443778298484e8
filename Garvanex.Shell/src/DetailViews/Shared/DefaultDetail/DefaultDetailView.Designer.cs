using Garvanex.Controls.Helpers;

namespace Garvanex.Shell.Views.DetailViews.Shared.DefaultDetail
{
    partial class DefaultDetailView<T>
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Garvanex.Controls.Controls.GarvanexXtraScrollableControl _scrollable;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexTextBox _title;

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
            this._title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._scrollable = new Garvanex.Controls.Controls.GarvanexXtraScrollableControl();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
            this._scrollable.SuspendLayout();
            this._table.SuspendLayout();
            this.SuspendLayout();
            // 
            // _title
            // 
            this._title.AutoSize = true;
            this._title.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._title.Caption = "Title";
            this._title.Description = "Title as seen by others";
            this._title.Dock = System.Windows.Forms.DockStyle.Top;
            this._title.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._title.Location = new System.Drawing.Point(10, 10);
            this._title.Margin = new System.Windows.Forms.Padding(5);
            this._title.MinimumSize = new System.Drawing.Size(400, 0);
            this._title.Name = "_title";
            this._title.Size = new System.Drawing.Size(413, 75);
            this._title.TabIndex = 0;
            // 
            // _scrollable
            // 
            this._scrollable.Controls.Add(this._table);
            this._scrollable.Dock = System.Windows.Forms.DockStyle.Fill;
            this._scrollable.Location = new System.Drawing.Point(0, 0);
            this._scrollable.Margin = new System.Windows.Forms.Padding(0);
            this._scrollable.Name = "_scrollable";
            this._scrollable.Size = new System.Drawing.Size(433, 240);
            this._scrollable.TabIndex = 4;
            // 
            // _table
            // 
            this._table.AutoSize = true;
            this._table.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.Controls.Add(this._title, 0, 0);
            this._table.Dock = System.Windows.Forms.DockStyle.Top;
            this._table.LineColor = System.Drawing.Color.Empty;
            this._table.LineWidth = 0F;
            this._table.Location = new System.Drawing.Point(0, 0);
            this._table.Margin = new System.Windows.Forms.Padding(0);
            this._table.Name = "_table";
            this._table.Padding = new System.Windows.Forms.Padding(5);
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._table.Size = new System.Drawing.Size(433, 95);
            this._table.TabIndex = 3;
            // 
            // DefaultDetailView
            // 
            this.AutoScroll = false;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._scrollable);
            this.Name = "DefaultDetailView";
            this.Size = new System.Drawing.Size(433, 240);
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
            this._scrollable.ResumeLayout(false);
            this._scrollable.PerformLayout();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
