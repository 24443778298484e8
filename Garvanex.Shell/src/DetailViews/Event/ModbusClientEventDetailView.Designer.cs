namespace Garvanex.Shell.Views.DetailViews.Event
{
    partial class ModbusClientEventDetailView
    {
        private System.ComponentModel.IContainer components = null;
        private Garvanex.Controls.Controls.GarvanexScrollableControl Scrollable;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel Table;
        private Controls.UserControls.GarvanexIconEditBox _source;
        private Controls.UserControls.GarvanexTextBox _title;
        protected Controls.UserControls.GarvanexIconEditBox _eventType;
        private Controls.Controls.GarvanexPanel Panel;
        private Garvanex.Controls.UserControls.GarvanexTextBox _address;
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox _dataModel;
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox _operator;
        private Garvanex.Controls.UserControls.GarvanexTextBox _parameter1;
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox _size;
        private Garvanex.Controls.UserControls.GarvanexTextBox _parameter2;
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox _dataType;
        private Garvanex.Controls.UserControls.GarvanexLookupEditBox _swap;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusClientEventDetailView));
            this.Scrollable = new Controls.Controls.GarvanexScrollableControl();
            this.Panel = new Garvanex.Controls.Controls.GarvanexPanel();
            this.Table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._size = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._parameter2 = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._parameter1 = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._operator = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._dataModel = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._address = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._source = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._eventType = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._dataType = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._swap = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this.Scrollable.Panel.SuspendLayout();
            this.Scrollable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).BeginInit();
            this.Panel.SuspendLayout();
            this.Table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._parameter2.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._parameter1.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._address.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._source.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._eventType.IconTextEditProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // Scrollable
            // 
            this.Scrollable.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.Scrollable, "Scrollable");
            this.Scrollable.Name = "Scrollable";
            // 
            // Scrollable.Panel
            // 
            this.Scrollable.Panel.Controls.Add(this.Panel);
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            this.Panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Panel.ContentImageOffset = new System.Drawing.Point(0, 0);
            this.Panel.Controls.Add(this.Table);
            this.Panel.Name = "Panel";
            // 
            // Table
            // 
            resources.ApplyResources(this.Table, "Table");
            this.Table.Controls.Add(this._swap, 0, 7);
            this.Table.Controls.Add(this._dataType, 0, 6);
            this.Table.Controls.Add(this._size, 0, 5);
            this.Table.Controls.Add(this._parameter2, 0, 10);
            this.Table.Controls.Add(this._parameter1, 0, 9);
            this.Table.Controls.Add(this._operator, 0, 8);
            this.Table.Controls.Add(this._dataModel, 0, 4);
            this.Table.Controls.Add(this._address, 0, 3);
            this.Table.Controls.Add(this._source, 0, 2);
            this.Table.Controls.Add(this._title, 0, 1);
            this.Table.Controls.Add(this._eventType, 0, 0);
            this.Table.LineColor = System.Drawing.Color.Empty;
            this.Table.LineWidth = 0;
            this.Table.Name = "Table";
            // 
            // _size
            // 
            resources.ApplyResources(this._size, "_size");
            this._size.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._size.Name = "_size";
            // 
            // _parameter2
            // 
            resources.ApplyResources(this._parameter2, "_parameter2");
            this._parameter2.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._parameter2.Name = "_parameter2";
            // 
            // _parameter1
            // 
            resources.ApplyResources(this._parameter1, "_parameter1");
            this._parameter1.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._parameter1.Name = "_parameter1";
            // 
            // _operator
            // 
            resources.ApplyResources(this._operator, "_operator");
            this._operator.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._operator.Name = "_operator";
            // 
            // _dataModel
            // 
            resources.ApplyResources(this._dataModel, "_dataModel");
            this._dataModel.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._dataModel.Name = "_dataModel";
            // 
            // _address
            // 
            resources.ApplyResources(this._address, "_address");
            this._address.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._address.Name = "_address";
            // 
            // _source
            // 
            resources.ApplyResources(this._source, "_source");
            this._source.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._source.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._source.IconTextEditProperties.Image = null;
            this._source.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._source.IconTextEditProperties.ReadOnly = true;
            this._source.IsButtonVisible = true;
            this._source.Name = "_source";
            // 
            // _title
            // 
            resources.ApplyResources(this._title, "_title");
            this._title.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._title.Name = "_title";
            // 
            // _eventType
            // 
            resources.ApplyResources(this._eventType, "_eventType");
            this._eventType.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._eventType.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._eventType.IconTextEditProperties.Image = null;
            this._eventType.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._eventType.IconTextEditProperties.ReadOnly = true;
            this._eventType.IsButtonVisible = true;
            this._eventType.Name = "_eventType";
            // 
            // _dataType
            // 
            resources.ApplyResources(this._dataType, "_dataType");
            this._dataType.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._dataType.Name = "_dataType";
            // 
            // _swap
            // 
            resources.ApplyResources(this._swap, "_swap");
            this._swap.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._swap.Name = "_swap";
            // 
            // ModbusClientEventDetailView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Scrollable);
            this.Name = "ModbusClientEventDetailView";
            this.Scrollable.Panel.ResumeLayout(false);
            this.Scrollable.Panel.PerformLayout();
            this.Scrollable.ResumeLayout(false);
            this.Scrollable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).EndInit();
            this.Panel.ResumeLayout(false);
            this.Panel.PerformLayout();
            this.Table.ResumeLayout(false);
            this.Table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._parameter2.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._parameter1.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._address.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._source.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._eventType.IconTextEditProperties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
