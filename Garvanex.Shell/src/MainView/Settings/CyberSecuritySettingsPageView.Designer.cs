using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;

namespace Garvanex.Shell.Views.MainView.Settings
{
    public partial class CyberSecuritySettingsPageView : GarvanexXtraView
    {
        #region Designer code

        private System.ComponentModel.IContainer components = null;
        private Controls.UserControls.GarvanexViewHeaderControl _header;
        private GarvanexTableLayoutPanel _table;
        private GarvanexScrollableControl _scrollable;
        private GarvanexCheckEdit _showSyberSecurityWarnings;
        private GarvanexLabel _showMonitoringWarningsLabel;
        public CyberSecuritySettingsPageView()
        {
            InitializeComponent();

            ViewModelType = typeof(CyberSecuritySettingsPageViewModel);
        }
        protected override void BindViewModel()
        {
            var bindingModel = (CyberSecuritySettingsPageViewModel)ViewModel;

            ControlBindings.AddBinding(_showSyberSecurityWarnings, c => c.EditValue, bindingModel, x => x.ShowCyberSecurityWarnings);

            this.ControlBindings.Register(new Controls.Helpers.DxPropertyErrorManager(this)
            {
                DataSource = bindingModel
            });
        }

        protected override void UnbindViewModel()
        {
            ControlBindings.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyberSecuritySettingsPageView));

            _header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            _table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _showSyberSecurityWarnings = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            _showMonitoringWarningsLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _scrollable = new GarvanexScrollableControl();
            _table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_showSyberSecurityWarnings.Properties)).BeginInit();
            _scrollable.Panel.SuspendLayout();
            _scrollable.SuspendLayout();
            this.SuspendLayout();
            // 
            // _header
            // 
            resources.ApplyResources(this._header, "_header");
            // 
            // _header.Panel
            // 
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            this._header.ControlPanel.Name = "Panel";
            this._header.DrawLine = true;
            this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Dark;
            this._header.IsFormHeader = true;
            this._header.Name = "_header";
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(_showSyberSecurityWarnings, 0, 0);
            _table.Controls.Add(_showMonitoringWarningsLabel, 0, 1);
            _table.Name = "_table";
            // 
            // _showSyberSecurityWarnings
            // 
            _showSyberSecurityWarnings.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GarvanexCheckEditAlternative;
            _showSyberSecurityWarnings.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.SX10;
            resources.ApplyResources(_showSyberSecurityWarnings, "_showSyberSecurityWarnings");
            ((System.Windows.Forms.Control)_showSyberSecurityWarnings).Name = "_showSyberSecurityWarnings";
            ((DevExpress.XtraEditors.Repository.RepositoryItem)_showSyberSecurityWarnings.Properties).AutoHeight = (bool)resources.GetObject("_showMonitoringWarnings.Properties.AutoHeight");
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)_showSyberSecurityWarnings.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)_showSyberSecurityWarnings.Properties).Caption = resources.GetString("_showMonitoringWarnings.Properties.Caption");
            // 
            // _showMonitoringWarningsLabel
            // 
            resources.ApplyResources(_showMonitoringWarningsLabel, "_showMonitoringWarningsLabel");
            _showMonitoringWarningsLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GarvanexRichLabelStyle;
            _showMonitoringWarningsLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.LX19;
            this._showMonitoringWarningsLabel.Name = "_showMonitoringWarningsLabel";
            // 
            // _scrollable
            // 
            _scrollable.BackColor = System.Drawing.Color.Transparent;
            _scrollable.ControlDockStyle = System.Windows.Forms.DockStyle.Top;
            resources.ApplyResources(_scrollable, "_scrollable");
            _scrollable.Name = "_scrollable";
            // 
            // _scrollable.Panel
            // 
            _scrollable.Panel.Controls.Add(_table);
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_scrollable);
            this.Controls.Add(_header);
            this.Name = "CyberSecuritySettingsPageView";
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_showSyberSecurityWarnings.Properties)).EndInit();
            _scrollable.Panel.ResumeLayout(false);
            _scrollable.Panel.PerformLayout();
            _scrollable.ResumeLayout(false);
            _scrollable.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
