namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig.AccessControlItemsSync
{
    partial class MultipleAccessControlItemsView
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultipleAccessControlItemsView));
            this._footer = new Garvanex.Controls.UserControls.GarvanexViewFooterControl();
            this._buttonFlow = new Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel();
            this._cancel = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._ok = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this._apply = new Garvanex.Controls.Controls.GarvanexSimpleButton();
            this.InnerSplitContainer = new Garvanex.Controls.Controls.GarvanexSplitContainer();
            this._actionViewCollection = new Garvanex.Views.ViewCollection();
            this._gridViewCollection = new Garvanex.Views.ViewCollection();
            this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this._leftPanel = new Garvanex.Controls.Controls.GarvanexPanel();
            this._splitter = new Garvanex.Controls.Controls.GarvanexSplitterControl();
            this._navigationTreeView = new Garvanex.Controls.NavBar.NavigationTree.NavigationTreeView();
            this._footer.Panel.SuspendLayout();
            this._footer.SuspendLayout();
            this._buttonFlow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).BeginInit();
            this.InnerSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).BeginInit();
            this._leftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _footer
            // 
            resources.ApplyResources(this._footer, "_footer");
            this._footer.Name = "_footer";
            // 
            // _footer.Panel
            // 
            resources.ApplyResources(this._footer.Panel, "_footer.Panel");
            this._footer.Panel.BackColor = System.Drawing.Color.WhiteSmoke;
            this._footer.Panel.Controls.Add(this._buttonFlow);
            this._footer.Panel.Name = "Panel";
            // 
            // _buttonFlow
            // 
            resources.ApplyResources(this._buttonFlow, "_buttonFlow");
            this._buttonFlow.Controls.Add(this._cancel);
            this._buttonFlow.Controls.Add(this._ok);
            this._buttonFlow.Controls.Add(this._apply);
            this._buttonFlow.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FooterPanel;
            this._buttonFlow.Name = "_buttonFlow";
            // 
            // _cancel
            // 
            resources.ApplyResources(this._cancel, "_cancel");
            this._cancel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FooterButton;
            this._cancel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.DialogButton;
            this._cancel.Name = "_cancel";
            this._cancel.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _ok
            // 
            resources.ApplyResources(this._ok, "_ok");
            this._ok.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FooterButton;
            this._ok.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.DialogButton;
            this._ok.Name = "_ok";
            this._ok.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // _apply
            // 
            resources.ApplyResources(this._apply, "_apply");
            this._apply.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.FooterButton;
            this._apply.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.DialogButton;
            this._apply.Name = "_apply";
            this._apply.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            // 
            // InnerSplitContainer
            // 
            resources.ApplyResources(this.InnerSplitContainer, "InnerSplitContainer");
            this.InnerSplitContainer.Name = "InnerSplitContainer";
            // 
            // InnerSplitContainer.Panel1
            // 
            this.InnerSplitContainer.Panel1.Controls.Add(this._actionViewCollection);
            resources.ApplyResources(this.InnerSplitContainer.Panel1, "InnerSplitContainer.Panel1");
            // 
            // InnerSplitContainer.Panel2
            // 
            this.InnerSplitContainer.Panel2.Controls.Add(this._gridViewCollection);
            resources.ApplyResources(this.InnerSplitContainer.Panel2, "InnerSplitContainer.Panel2");
            this.InnerSplitContainer.SplitterPosition = 360;
            // 
            // _actionViewCollection
            // 
            resources.ApplyResources(this._actionViewCollection, "_actionViewCollection");
            this._actionViewCollection.Name = "_actionViewCollection";
            this._actionViewCollection.SelectedControl = null;
            // 
            // _gridViewCollection
            // 
            resources.ApplyResources(this._gridViewCollection, "_gridViewCollection");
            this._gridViewCollection.Name = "_gridViewCollection";
            this._gridViewCollection.SelectedControl = null;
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
            this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Default;
            this._header.IsFormHeader = true;
            this._header.Name = "_header";
            // 
            // _leftPanel
            // 
            this._leftPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._leftPanel.ContentImageOffset = new System.Drawing.Point(0, 0);
            this._leftPanel.Controls.Add(this.InnerSplitContainer);
            this._leftPanel.Controls.Add(this._header);
            resources.ApplyResources(this._leftPanel, "_leftPanel");
            this._leftPanel.Name = "_leftPanel";
            // 
            // _splitter
            // 
            resources.ApplyResources(this._splitter, "_splitter");
            this._splitter.LookAndFeel.SkinName = "GARVANEX Default";
            this._splitter.Name = "_splitter";
            this._splitter.TabStop = false;
            // 
            // _navigationTreeView
            // 
            resources.ApplyResources(this._navigationTreeView, "_navigationTreeView");
            this._navigationTreeView.IsRootPanelVisible = true;
            this._navigationTreeView.Name = "_navigationTreeView";
            // 
            // MultipleAccessControlItemsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._splitter);
            this.Controls.Add(this._leftPanel);
            this.Controls.Add(this._navigationTreeView);
            this.Controls.Add(this._footer);
            this.Name = "MultipleAccessControlItemsView";
            this._footer.Panel.ResumeLayout(false);
            this._footer.Panel.PerformLayout();
            this._footer.ResumeLayout(false);
            this._footer.PerformLayout();
            this._buttonFlow.ResumeLayout(false);
            this._buttonFlow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).EndInit();
            this.InnerSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).EndInit();
            this._leftPanel.ResumeLayout(false);
            this._leftPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Garvanex.Controls.UserControls.GarvanexViewFooterControl _footer;
        private Garvanex.Controls.Layouts.GarvanexFlowLayoutPanel _buttonFlow;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _apply;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _ok;
        private Garvanex.Controls.Controls.GarvanexSimpleButton _cancel;
        private Garvanex.Controls.Controls.GarvanexPanel _leftPanel;
        public Garvanex.Controls.Controls.GarvanexSplitContainer InnerSplitContainer;
        public Garvanex.Views.ViewCollection _actionViewCollection;
        public Garvanex.Views.ViewCollection _gridViewCollection;
        private Garvanex.Controls.UserControls.GarvanexViewHeaderControl _header;
        private Garvanex.Controls.Controls.GarvanexSplitterControl _splitter;
        private Garvanex.Controls.NavBar.NavigationTree.NavigationTreeView _navigationTreeView;
    }
}
