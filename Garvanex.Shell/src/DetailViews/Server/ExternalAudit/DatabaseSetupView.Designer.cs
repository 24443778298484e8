using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views.DetailViews.Server.ExternalAudit
{
    partial class DatabaseSetupView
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
            this._footer = new Garvanex.Controls.UserControls.DialogViewFooterControl();
            this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this.garvanexScrollableControl1 = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._inner = new System.Windows.Forms.Panel();
            this._placeHolderView = new Garvanex.Views.PlaceHolderView();
            this._table = new GarvanexTableLayoutPanel();
            this._databaseType = new Garvanex.Controls.UserControls.GarvanexLookupEditBox2();
            this._footer.SuspendLayout();
            this.garvanexScrollableControl1.SuspendLayout();
            this._inner.SuspendLayout();
            this._table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._databaseType.LookUpEditProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // _footer
            // 
            this._footer.AutoSize = true;
            this._footer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._footer.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._footer.Location = new System.Drawing.Point(0, 327);
            this._footer.Name = "_footer";
            this._footer.Panel.AutoSize = true;
            this._footer.Panel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._footer.Panel.BackColor = System.Drawing.Color.WhiteSmoke;
            this._footer.Panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._footer.Panel.Location = new System.Drawing.Point(0, 1);
            this._footer.Panel.Margin = new System.Windows.Forms.Padding(0);
            this._footer.Panel.Name = "Panel";
            this._footer.Panel.Size = new System.Drawing.Size(466, 60);
            this._footer.Panel.TabIndex = 1;
            this._footer.Size = new System.Drawing.Size(466, 61);
            this._footer.TabIndex = 1;
            // 
            // _header
            // 
            this._header.AutoSize = true;
            this._header.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // 
            // Panel
            // 
            this._header.ControlPanel.AutoSize = true;
            this._header.ControlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._header.ControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._header.ControlPanel.Location = new System.Drawing.Point(0, 0);
            this._header.ControlPanel.Margin = new System.Windows.Forms.Padding(0);
            this._header.ControlPanel.MinimumSize = new System.Drawing.Size(10, 0);
            this._header.ControlPanel.Name = "Panel";
            this._header.ControlPanel.Size = new System.Drawing.Size(10, 30);
            this._header.ControlPanel.TabIndex = 17;
            this._header.Dock = System.Windows.Forms.DockStyle.Top;
            this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.IconButtons;
            this._header.IsFormHeader = true;
            this._header.Location = new System.Drawing.Point(0, 0);
            this._header.Margin = new System.Windows.Forms.Padding(0);
            this._header.Name = "_header";
            this._header.Size = new System.Drawing.Size(466, 50);
            this._header.TabIndex = 0;
            this._header.Text = "Database connection";
            // 
            // garvanexScrollableControl1
            // 
            this.garvanexScrollableControl1.Control = this._inner;
            this.garvanexScrollableControl1.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            this.garvanexScrollableControl1.Controls.Add(this._inner);
            this.garvanexScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.garvanexScrollableControl1.Location = new System.Drawing.Point(0, 50);
            this.garvanexScrollableControl1.Name = "garvanexScrollableControl1";
            this.garvanexScrollableControl1.Size = new System.Drawing.Size(466, 277);
            this.garvanexScrollableControl1.TabIndex = 62;
            this.garvanexScrollableControl1.TabStop = false;
            // 
            // _inner
            // 
            this._inner.AutoSize = true;
            this._inner.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._inner.BackColor = System.Drawing.Color.Transparent;
            this._inner.Controls.Add(this._placeHolderView);
            this._inner.Controls.Add(this._table);
            this._inner.Dock = System.Windows.Forms.DockStyle.Top;
            this._inner.Location = new System.Drawing.Point(0, 0);
            this._inner.Margin = new System.Windows.Forms.Padding(0);
            this._inner.Name = "_inner";
            this._inner.Size = new System.Drawing.Size(466, 85);
            this._inner.TabIndex = 61;
            // 
            // _placeHolderView
            // 
            this._placeHolderView.AutoSize = true;
            this._placeHolderView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._placeHolderView.Dock = System.Windows.Forms.DockStyle.Top;
            this._placeHolderView.Location = new System.Drawing.Point(0, 85);
            this._placeHolderView.Margin = new System.Windows.Forms.Padding(0);
            this._placeHolderView.Name = "_placeHolderView";
            this._placeHolderView.Size = new System.Drawing.Size(466, 0);
            this._placeHolderView.TabIndex = 1;
            // 
            // _table
            // 
            this._table.AutoSize = true;
            this._table.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._table.ColumnCount = 1;
            this._table.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._table.Controls.Add(this._databaseType, 0, 0);
            this._table.Dock = System.Windows.Forms.DockStyle.Top;
            this._table.Location = new System.Drawing.Point(0, 0);
            this._table.Margin = new System.Windows.Forms.Padding(0);
            this._table.Name = "_table";
            this._table.Padding = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this._table.RowCount = 1;
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._table.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this._table.Size = new System.Drawing.Size(466, 85);
            this._table.TabIndex = 0;
            // 
            // _databaseType
            // 
            this._databaseType.AutoSize = true;
            this._databaseType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._databaseType.Caption = "Database";
            this._databaseType.Description = "Database type";
            this._databaseType.Dock = System.Windows.Forms.DockStyle.Top;
            this._databaseType.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._databaseType.Location = new System.Drawing.Point(10, 10);
            this._databaseType.LookUpEditProperties.AutoHeight = false;
            this._databaseType.LookUpEditProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._databaseType.Margin = new System.Windows.Forms.Padding(5, 5, 5, 0);
            this._databaseType.Name = "_databaseType";
            this._databaseType.Size = new System.Drawing.Size(446, 75);
            this._databaseType.TabIndex = 0;
            // 
            // DatabaseSetupView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.garvanexScrollableControl1);
            this.Controls.Add(this._footer);
            this.Controls.Add(this._header);
            this.Name = "DatabaseSetupView";
            this.Size = new System.Drawing.Size(466, 388);
            this._footer.ResumeLayout(false);
            this._footer.PerformLayout();
            this.garvanexScrollableControl1.ResumeLayout(false);
            this.garvanexScrollableControl1.PerformLayout();
            this._inner.ResumeLayout(false);
            this._inner.PerformLayout();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._databaseType.LookUpEditProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private Garvanex.Controls.UserControls.DialogViewFooterControl _footer;
        private Garvanex.Controls.UserControls.GarvanexViewHeaderControl _header;

        private Garvanex.Controls.Controls.GarvanexScrollableControl garvanexScrollableControl1;

        private System.Windows.Forms.Panel _inner;
        private Garvanex.Views.PlaceHolderView _placeHolderView;
        private GarvanexTableLayoutPanel _table;
        private GarvanexLookupEditBox2 _databaseType;
    }
}
