namespace Garvanex.Shell.Views.DetailViews.Channel
{
    partial class DataSourceConfigurationView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataSourceConfigurationView));
            this._container = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this._table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._overlayConfiguration = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._dataSource = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._dataId = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._container.SuspendLayout();
            this._table.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._dataSource.IconTextEditProperties)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this._dataId.TextEditProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // Header
            // 
            resources.ApplyResources(this.Header, "Header");
            // 
            // _container
            // 
            this._container.Control = this._table;
            this._container.ControlDockStyle = global::System.Windows.Forms.DockStyle.Top;
            this._container.Controls.Add(this._table);
            resources.ApplyResources(this._container, "_container");
            this._container.Name = "_container";
            this._container.TabStop = false;
            // 
            // _table
            // 
            resources.ApplyResources(this._table, "_table");
            this._table.Controls.Add(this._dataId, 0, 1);
            this._table.Controls.Add(this._overlayConfiguration, 0, 2);
            this._table.Controls.Add(this._dataSource, 0, 0);
            this._table.Name = "_table";
            // 
            // _overlayConfiguration
            // 
            resources.ApplyResources(this._overlayConfiguration, "_overlayConfiguration");
            this._overlayConfiguration.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.LinkButton;
            this._overlayConfiguration.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Hyperlink;
            this._overlayConfiguration.Name = "_overlayConfiguration";
            // 
            // _dataSource
            // 
            resources.ApplyResources(this._dataSource, "_dataSource");
            this._dataSource.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._dataSource.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._dataSource.IconTextEditProperties.Image = null;
            this._dataSource.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._dataSource.IconTextEditProperties.ReadOnly = true;
            this._dataSource.IsButtonVisible = true;
            this._dataSource.Name = "_dataSource";
            // 
            // _dataId
            // 
            resources.ApplyResources(this._dataId, "_dataId");
            this._dataId.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._dataId.Name = "_dataId";
            // 
            // DataSourceConfigurationView
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._container);
            this.Name = "DataSourceConfigurationView";
            this.Controls.SetChildIndex(this.Header, 0);
            this.Controls.SetChildIndex(this._container, 0);
            this._container.ResumeLayout(false);
            this._container.PerformLayout();
            this._table.ResumeLayout(false);
            this._table.PerformLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this._dataSource.IconTextEditProperties)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this._dataId.TextEditProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Garvanex.Controls.Controls.GarvanexScrollableControl _container;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexIconEditBox _dataSource;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _overlayConfiguration;
        private Garvanex.Controls.UserControls.GarvanexTextBox _dataId;
    }
}
