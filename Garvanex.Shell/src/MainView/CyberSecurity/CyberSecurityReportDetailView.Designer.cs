namespace Garvanex.Shell.Views.MainView.CyberSecurity
{
    partial class CyberSecurityReportDetailView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Garvanex.Controls.UserControls.GarvanexViewFooterControl _footer;
        private Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _buttons;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _ok;
        private CyberSecurityReportGridView _grid;
        private Garvanex.Controls.UserControls.GarvanexTableHeaderControl _header;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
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
        /// Required method for Designer support.
        /// It may not be modified using the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyberSecurityReportDetailView));
            _footer = new Garvanex.Controls.UserControls.GarvanexViewFooterControl();
            _buttons = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            _ok = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            _header = new Garvanex.Controls.UserControls.GarvanexTableHeaderControl();
            _grid = new CyberSecurityReportGridView();
            _footer.Panel.SuspendLayout();
            _footer.SuspendLayout();
            _buttons.SuspendLayout();
            SuspendLayout();
            // 
            // _footer
            // 
            resources.ApplyResources(_footer, "_footer");
            _footer.Name = "_footer";
            // 
            // _footer.Panel
            // 
            resources.ApplyResources(_footer.Panel, "_footer.Panel");
            _footer.Panel.BackColor = System.Drawing.Color.WhiteSmoke;
            _footer.Panel.Controls.Add(_buttons);
            _footer.Panel.Name = "Panel";
            // 
            // _buttons
            // 
            resources.ApplyResources(_buttons, "_buttons");
            _buttons.Controls.Add(_ok);
            _buttons.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Toolbar;
            _buttons.Name = "_buttons";
            // 
            // _ok
            // 
            _ok.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Dark;
            _ok.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Primary;
            resources.ApplyResources(_ok, "_ok");
            _ok.Name = "_ok";
            // 
            // _header
            // 
            resources.ApplyResources(_header, "_header");
            // 
            // _header.Panel
            // 
            resources.ApplyResources(_header.ControlPanel, "_header.Panel");
            _header.ControlPanel.Name = "Panel";
            _header.HeaderOptions.Text = "Active issues";
            _header.IsButtonPanelVisible = false;
            _header.Name = "_header";
            // 
            // _grid
            // 
            _grid.AutoHideActions = false;
            resources.ApplyResources(_grid, "_grid");
            _grid.Name = "_grid";
            // 
            // CyberSecurityReportDetailView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_grid);
            Controls.Add(_header);
            Controls.Add(_footer);
            Name = "CyberSecurityReportDetailView";
            _footer.Panel.ResumeLayout(false);
            _footer.Panel.PerformLayout();
            _footer.ResumeLayout(false);
            _footer.PerformLayout();
            _buttons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }


        #endregion
    }
}
