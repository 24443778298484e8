namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery
{
    using Garvanex.Controls.Layouts;
    using Garvanex.Controls.UserControls;

    public partial class DeviceAutoDiscoveryView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Garvanex.Controls.UserControls.GarvanexLine _line1;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel garvanexFlowLayoutPanel1;
        private GarvanexTableLayoutPanel _progressTableLayout;
        private Controls.Controls.GarvanexLabel _labelInfo2;
        private Controls.Controls.GarvanexSimpleButton _buttonStop;
        private Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel1;
        private Controls.Controls.GarvanexProgressBar _progressBar;
        private GarvanexTableLayoutPanel _startButtonTableLayout;
        private Controls.Controls.GarvanexSimpleButton _buttonStart;
        private Controls.Controls.GarvanexLabel _labelInfo1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceAutoDiscoveryView));
            this._line1 = new Garvanex.Controls.UserControls.GarvanexLine();
            this.garvanexFlowLayoutPanel1 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._progressTableLayout = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._buttonStop = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this.garvanexTableLayoutPanel1 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._progressBar = new Garvanex.Controls.Controls.GarvanexProgressBar();
            this._labelInfo2 = new Garvanex.Controls.Controls.GarvanexLabel();
            this._startButtonTableLayout = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._buttonStart = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._labelInfo1 = new Garvanex.Controls.Controls.GarvanexLabel();
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).BeginInit();
            this.InnerSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).BeginInit();
            this._leftPanel.SuspendLayout();
            this.Panel.SuspendLayout();
            this.garvanexFlowLayoutPanel1.SuspendLayout();
            this._progressTableLayout.SuspendLayout();
            this.garvanexTableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).BeginInit();
            this._startButtonTableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // InnerSplitContainer
            // 
            resources.ApplyResources(this.InnerSplitContainer, "InnerSplitContainer");
            // 
            // ViewCollection1
            // 
            resources.ApplyResources(this.ViewCollection1, "ViewCollection1");
            // 
            // ViewCollection2
            // 
            resources.ApplyResources(this.ViewCollection2, "ViewCollection2");
            // 
            // _splitter
            // 
            this._splitter.LookAndFeel.SkinName = "GARVANEX Default";
            resources.ApplyResources(this._splitter, "_splitter");
            // 
            // _leftPanel
            // 
            this._leftPanel.Controls.Add(this._line1);
            this._leftPanel.Controls.Add(this.garvanexFlowLayoutPanel1);
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Controls.SetChildIndex(this._header, 0);
            this._leftPanel.Controls.SetChildIndex(this.garvanexFlowLayoutPanel1, 0);
            this._leftPanel.Controls.SetChildIndex(this._line1, 0);
            this._leftPanel.Controls.SetChildIndex(this.InnerSplitContainer, 0);
            // 
            // _header.Panel
            // 
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            // 
            // _header
            // 
            resources.ApplyResources(this._header, "_header");
            // 
            // _navigationTreeView
            // 
            resources.ApplyResources(this._navigationTreeView, "_navigationTreeView");
            // 
            // LeftCommandPanel
            // 
            resources.ApplyResources(this.LeftCommandPanel, "LeftCommandPanel");
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            // 
            // _line1
            // 
            resources.ApplyResources(this._line1, "_line1");
            this._line1.LineWidth = 1;
            this._line1.Name = "_line1";
            this._line1.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // garvanexFlowLayoutPanel1
            // 
            resources.ApplyResources(this.garvanexFlowLayoutPanel1, "garvanexFlowLayoutPanel1");
            this.garvanexFlowLayoutPanel1.Controls.Add(this._progressTableLayout);
            this.garvanexFlowLayoutPanel1.Controls.Add(this._startButtonTableLayout);
            this.garvanexFlowLayoutPanel1.LineColor = System.Drawing.Color.Empty;
            this.garvanexFlowLayoutPanel1.LineWidth = 0F;
            this.garvanexFlowLayoutPanel1.Name = "garvanexFlowLayoutPanel1";
            // 
            // _progressTableLayout
            // 
            resources.ApplyResources(this._progressTableLayout, "_progressTableLayout");
            this._progressTableLayout.Controls.Add(this._buttonStop, 2, 0);
            this._progressTableLayout.Controls.Add(this.garvanexTableLayoutPanel1, 1, 0);
            this._progressTableLayout.Controls.Add(this._labelInfo2, 0, 0);
            this._progressTableLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.NonHealthy;
            this._progressTableLayout.LineColor = System.Drawing.Color.Empty;
            this._progressTableLayout.LineWidth = 0F;
            this._progressTableLayout.Name = "_progressTableLayout";
            // 
            // _buttonStop
            // 
            resources.ApplyResources(this._buttonStop, "_buttonStop");
            this._buttonStop.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HealthOverlay;
            this._buttonStop.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Save;
            this._buttonStop.Name = "_buttonStop";
            this._buttonStop.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // garvanexTableLayoutPanel1
            // 
            resources.ApplyResources(this.garvanexTableLayoutPanel1, "garvanexTableLayoutPanel1");
            this.garvanexTableLayoutPanel1.Controls.Add(this._progressBar, 0, 1);
            this.garvanexTableLayoutPanel1.LineColor = System.Drawing.Color.Empty;
            this.garvanexTableLayoutPanel1.LineWidth = 0F;
            this.garvanexTableLayoutPanel1.Name = "garvanexTableLayoutPanel1";
            // 
            // _progressBar
            // 
            this._progressBar.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.NonHealthyBackground;
            this._progressBar.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ProgressBarNormal;
            resources.ApplyResources(this._progressBar, "_progressBar");
            this._progressBar.Name = "_progressBar";
            this._progressBar.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("_progressBar.Properties.Appearance.Font")));
            this._progressBar.Properties.AutoHeight = ((bool)(resources.GetObject("_progressBar.Properties.AutoHeight")));
            this._progressBar.Properties.ShowTitle = true;
            // 
            // _labelInfo2
            // 
            resources.ApplyResources(this._labelInfo2, "_labelInfo2");
            this._labelInfo2.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HealthyForeground;
            this._labelInfo2.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ProgressBarNormal;
            this._labelInfo2.Name = "_labelInfo2";
            // 
            // _startButtonTableLayout
            // 
            resources.ApplyResources(this._startButtonTableLayout, "_startButtonTableLayout");
            this._startButtonTableLayout.Controls.Add(this._buttonStart, 0, 0);
            this._startButtonTableLayout.Controls.Add(this._labelInfo1, 1, 0);
            this._startButtonTableLayout.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.NonHealthy;
            this._startButtonTableLayout.LineColor = System.Drawing.Color.Empty;
            this._startButtonTableLayout.LineWidth = 0F;
            this._startButtonTableLayout.Name = "_startButtonTableLayout";
            // 
            // _buttonStart
            // 
            resources.ApplyResources(this._buttonStart, "_buttonStart");
            this._buttonStart.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HealthOverlay;
            this._buttonStart.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Save;
            this._buttonStart.Name = "_buttonStart";
            this._buttonStart.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
            // 
            // _labelInfo1
            // 
            resources.ApplyResources(this._labelInfo1, "_labelInfo1");
            this._labelInfo1.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.HealthyForeground;
            this._labelInfo1.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ProgressBarNormal;
            this._labelInfo1.Name = "_labelInfo1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DeviceAutoDiscoveryView";
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).EndInit();
            this.InnerSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).EndInit();
            this._leftPanel.ResumeLayout(false);
            this._leftPanel.PerformLayout();
            this.Panel.ResumeLayout(false);
            this.garvanexFlowLayoutPanel1.ResumeLayout(false);
            this.garvanexFlowLayoutPanel1.PerformLayout();
            this._progressTableLayout.ResumeLayout(false);
            this._progressTableLayout.PerformLayout();
            this.garvanexTableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._progressBar.Properties)).EndInit();
            this._startButtonTableLayout.ResumeLayout(false);
            this._startButtonTableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
