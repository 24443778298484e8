using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
namespace Garvanex.Shell.Views.MainView.Settings
{
    public partial class MonitoringSettingsPageView : GarvanexXtraView
    {
        #region Designer code
        private System.ComponentModel.IContainer components = null;
        private Controls.UserControls.GarvanexViewHeaderControl _header;
        private GarvanexTableLayoutPanel _table;
        private GarvanexScrollableControl _scrollable;
        private GarvanexCheckEdit _showMonitoringWarnings;
        private GarvanexLabel _showMonitoringWarningsLabel;
        private GarvanexSimpleButton _resetMonitoringWarnigns;
        private Controls.UserControls.GarvanexTextBox _autoRefreshInterval;

        public MonitoringSettingsPageView()
        {
            InitializeComponent();

            ViewModelType = typeof(MonitoringSettingsPageViewModel);
        }
        protected override void BindViewModel()
        {
            var bindingModel = (MonitoringSettingsPageViewModel)ViewModel;

            ControlBindings.AddBinding(_autoRefreshInterval.TextEdit, c => c.EditValue,
                bindingModel, x => x.AutoRefreshInterval);

            ControlBindings.AddBinding(_showMonitoringWarnings, c => c.EditValue, bindingModel, x => x.ShowMonitoringWarnings);

            ControlBindings.AddCommandBinding(_resetMonitoringWarnigns, bindingModel.ResetMonitoringWarningsCommand);

            bindingModel.FieldNames["AutoRefreshInterval"] = _autoRefreshInterval.Caption;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MonitoringSettingsPageView));

            _header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            _table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            _autoRefreshInterval = new Garvanex.Controls.UserControls.GarvanexTextBox();
            _resetMonitoringWarnigns = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _showMonitoringWarnings = new Garvanex.Controls.Controls.GarvanexCheckEdit();
            _showMonitoringWarningsLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _scrollable = new GarvanexScrollableControl();
            _table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(_autoRefreshInterval.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(_showMonitoringWarnings.Properties)).BeginInit();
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
            _table.Controls.Add(_autoRefreshInterval, 0, 0);
            _table.Controls.Add(_resetMonitoringWarnigns, 0, 3);
            _table.Controls.Add(_showMonitoringWarnings, 0, 1);
            _table.Controls.Add(_showMonitoringWarningsLabel, 0, 2);
            _table.Name = "_table";
            // 
            // _autoRefreshInterval
            // 
            resources.ApplyResources(_autoRefreshInterval, "_autoRefreshInterval");
            _autoRefreshInterval.Cursor = System.Windows.Forms.Cursors.Default;
            _autoRefreshInterval.EditMaximumSize = new System.Drawing.Size(380, 0);
            _autoRefreshInterval.Name = "_autoRefreshInterval";
            // 
            // _resetMonitoringWarnigns
            // 
            resources.ApplyResources(_resetMonitoringWarnigns, "_resetMonitoringWarnigns");
            _resetMonitoringWarnigns.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GarvanexRedSimpleButtonAlternative0;
            _resetMonitoringWarnigns.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.SX26;
            this._resetMonitoringWarnigns.Name = "_resetMonitoringWarnigns";
            // 
            // _showMonitoringWarnings
            // 
            _showMonitoringWarnings.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.GarvanexCheckEditAlternative;
            _showMonitoringWarnings.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.SX10;
            resources.ApplyResources(_showMonitoringWarnings, "_showMonitoringWarnings");
            ((System.Windows.Forms.Control)_showMonitoringWarnings).Name = "_showMonitoringWarnings";
            ((DevExpress.XtraEditors.Repository.RepositoryItem)_showMonitoringWarnings.Properties).AutoHeight = (bool)resources.GetObject("_showMonitoringWarnings.Properties.AutoHeight");
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)_showMonitoringWarnings.Properties).AutoWidth = true;
            ((DevExpress.XtraEditors.Repository.BaseRepositoryItemCheckEdit)_showMonitoringWarnings.Properties).Caption = resources.GetString("_showMonitoringWarnings.Properties.Caption");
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
            this.Name = "MonitoringSettingsPageView";
            _table.ResumeLayout(false);
            _table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(_autoRefreshInterval.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(_showMonitoringWarnings.Properties)).EndInit();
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
