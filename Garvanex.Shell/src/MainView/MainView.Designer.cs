#pragma warning disable

namespace Garvanex.Shell.Views.MainView
{
    partial class MainView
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
            if (disposing && components != null)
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainView));
            this._container = new Garvanex.Controls.Controls.GarvanexSplitContainer();
            this._navigationTreeView = new Garvanex.Controls.NavBar.NavigationTree.NavigationTreeView();
            this._tableContainer = new Garvanex.Controls.Controls.GarvanexSplitContainer();
            this._folderFilterView = new Garvanex.Shell.Views.Common.Folders.FolderFilterView();
            this._viewCollection = new Garvanex.Views.ViewCollection();
            this._topNavigationPanel = new Garvanex.Controls.Controls.GarvanexPanel();
            this._topTableLayoutPanel = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this.garvanexTableLayoutPanel3 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this.garvanexTableLayoutPanel1 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this.Back = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
            this.garvanexTableLayoutPanel2 = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this.Forward = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
            this._labelWrapper = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._breadCrubmLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            this._refreshWrapper = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._refresh = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
            this._searchWrapper = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._searchControl = new Garvanex.Controls.Controls.GarvanexSearchControl();
            this._menuWrapper = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._info = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
            this._tableLayoutUserInfo = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._userInfo = new Garvanex.Controls.Controls.GarvanexNewHeaderIconButton();
            this._topNotificationPanel = new Garvanex.Controls.Controls.GarvanexPanel();
            this._warningLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            ((System.ComponentModel.ISupportInitialize)(this._container)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._container.Panel1)).BeginInit();
            this._container.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._container.Panel2)).BeginInit();
            this._container.Panel2.SuspendLayout();
            this._container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tableContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._tableContainer.Panel1)).BeginInit();
            this._tableContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._tableContainer.Panel2)).BeginInit();
            this._tableContainer.Panel2.SuspendLayout();
            this._tableContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._topNavigationPanel)).BeginInit();
            this._topNavigationPanel.SuspendLayout();
            this._topTableLayoutPanel.SuspendLayout();
            this.garvanexTableLayoutPanel3.SuspendLayout();
            this.garvanexTableLayoutPanel1.SuspendLayout();
            this.garvanexTableLayoutPanel2.SuspendLayout();
            this._labelWrapper.SuspendLayout();
            this._refreshWrapper.SuspendLayout();
            this._searchWrapper.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._searchControl.Properties)).BeginInit();
            this._menuWrapper.SuspendLayout();
            this._tableLayoutUserInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._topNotificationPanel)).BeginInit();
            this._topNotificationPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _container
            // 
            resources.ApplyResources(this._container, "_container");
            this._container.Name = "_container";
            // 
            // _container.Panel1
            // 
            this._container.Panel1.Controls.Add(this._navigationTreeView);
            resources.ApplyResources(this._container.Panel1, "_container.Panel1");
            // 
            // _container.Panel2
            // 
            this._container.Panel2.Controls.Add(this._tableContainer);
            resources.ApplyResources(this._container.Panel2, "_container.Panel2");
            this._container.SplitterPosition = 238;
            // 
            // _navigationTreeView
            // 
            this._navigationTreeView.AllowReorder = true;
            resources.ApplyResources(this._navigationTreeView, "_navigationTreeView");
            this._navigationTreeView.Name = "_navigationTreeView";
            // 
            // _tableContainer
            // 
            resources.ApplyResources(this._tableContainer, "_tableContainer");
            this._tableContainer.Name = "_tableContainer";
            // 
            // _tableContainer.Panel1
            // 
            this._tableContainer.Panel1.Controls.Add(this._folderFilterView);
            resources.ApplyResources(this._tableContainer.Panel1, "_tableContainer.Panel1");
            // 
            // _tableContainer.Panel2
            // 
            this._tableContainer.Panel2.Controls.Add(this._viewCollection);
            resources.ApplyResources(this._tableContainer.Panel2, "_tableContainer.Panel2");
            this._tableContainer.SplitterPosition = 238;
            // 
            // _folderFilterView
            // 
            resources.ApplyResources(this._folderFilterView, "_folderFilterView");
            this._folderFilterView.Name = "_folderFilterView";
            // 
            // _viewCollection
            // 
            this._viewCollection.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._viewCollection.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this._viewCollection, "_viewCollection");
            this._viewCollection.Name = "_viewCollection";
            this._viewCollection.SelectedControl = null;
            // 
            // _topNavigationPanel
            // 
            this._topNavigationPanel.Appearance.BackColor = System.Drawing.Color.DarkCyan;
            this._topNavigationPanel.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this._topNavigationPanel, "_topNavigationPanel");
            this._topNavigationPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._topNavigationPanel.ContentImageOffset = new System.Drawing.Point(0, 0);
            this._topNavigationPanel.Controls.Add(this._topTableLayoutPanel);
            this._topNavigationPanel.Name = "_topNavigationPanel";
            // 
            // _topTableLayoutPanel
            // 
            resources.ApplyResources(this._topTableLayoutPanel, "_topTableLayoutPanel");
            this._topTableLayoutPanel.Controls.Add(this.garvanexTableLayoutPanel3, 0, 0);
            this._topTableLayoutPanel.Controls.Add(this._labelWrapper, 1, 0);
            this._topTableLayoutPanel.Controls.Add(this._refreshWrapper, 3, 0);
            this._topTableLayoutPanel.Controls.Add(this._searchWrapper, 4, 0);
            this._topTableLayoutPanel.Controls.Add(this._menuWrapper, 5, 0);
            this._topTableLayoutPanel.Controls.Add(this._tableLayoutUserInfo, 2, 0);
            this._topTableLayoutPanel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.Secondary;
            this._topTableLayoutPanel.LineColor = System.Drawing.Color.Empty;
            this._topTableLayoutPanel.LineWidth = 0F;
            this._topTableLayoutPanel.Name = "_topTableLayoutPanel";
            // 
            // garvanexTableLayoutPanel3
            // 
            resources.ApplyResources(this.garvanexTableLayoutPanel3, "garvanexTableLayoutPanel3");
            this.garvanexTableLayoutPanel3.Controls.Add(this.garvanexTableLayoutPanel1, 0, 0);
            this.garvanexTableLayoutPanel3.Controls.Add(this.garvanexTableLayoutPanel2, 1, 0);
            this.garvanexTableLayoutPanel3.LineColor = System.Drawing.Color.Empty;
            this.garvanexTableLayoutPanel3.LineWidth = 0F;
            this.garvanexTableLayoutPanel3.Name = "garvanexTableLayoutPanel3";
            // 
            // garvanexTableLayoutPanel1
            // 
            resources.ApplyResources(this.garvanexTableLayoutPanel1, "garvanexTableLayoutPanel1");
            this.garvanexTableLayoutPanel1.Controls.Add(this.Back, 0, 1);
            this.garvanexTableLayoutPanel1.LineColor = System.Drawing.Color.Empty;
            this.garvanexTableLayoutPanel1.LineWidth = 0F;
            this.garvanexTableLayoutPanel1.Name = "garvanexTableLayoutPanel1";
            // 
            // Back
            // 
            this.Back.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this.Back.Appearance.ForeColor = System.Drawing.Color.White;
            this.Back.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("Back.Appearance.Image")));
            this.Back.Appearance.Options.UseDisabledImage = true;
            this.Back.Appearance.Options.UseForeColor = true;
            this.Back.Appearance.Options.UseHoverImage = true;
            this.Back.Appearance.Options.UseImage = true;
            this.Back.Appearance.Options.UsePressedImage = true;
            this.Back.AppearanceDisabled.Image = ((System.Drawing.Image)(resources.GetObject("Back.AppearanceDisabled.Image")));
            this.Back.AppearanceDisabled.Options.UseImage = true;
            this.Back.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Back.DialogResult = System.Windows.Forms.DialogResult.None;
            this.Back.Image = global::Garvanex.Shell.Images.icon_32_go_back;
            this.Back.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this.Back.IndentBetweenImageAndText = 2;
            resources.ApplyResources(this.Back, "Back");
            this.Back.Name = "Back";
            // 
            // garvanexTableLayoutPanel2
            // 
            resources.ApplyResources(this.garvanexTableLayoutPanel2, "garvanexTableLayoutPanel2");
            this.garvanexTableLayoutPanel2.Controls.Add(this.Forward, 0, 1);
            this.garvanexTableLayoutPanel2.LineColor = System.Drawing.Color.Empty;
            this.garvanexTableLayoutPanel2.LineWidth = 0F;
            this.garvanexTableLayoutPanel2.Name = "garvanexTableLayoutPanel2";
            // 
            // Forward
            // 
            this.Forward.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this.Forward.Appearance.ForeColor = System.Drawing.Color.White;
            this.Forward.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("Forward.Appearance.Image")));
            this.Forward.Appearance.Options.UseDisabledImage = true;
            this.Forward.Appearance.Options.UseForeColor = true;
            this.Forward.Appearance.Options.UseHoverImage = true;
            this.Forward.Appearance.Options.UseImage = true;
            this.Forward.Appearance.Options.UsePressedImage = true;
            this.Forward.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Forward.DialogResult = System.Windows.Forms.DialogResult.None;
            this.Forward.Image = global::Garvanex.Shell.Images.icon_32_go_forward;
            this.Forward.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this.Forward.IndentBetweenImageAndText = 2;
            resources.ApplyResources(this.Forward, "Forward");
            this.Forward.Name = "Forward";
            // 
            // _labelWrapper
            // 
            resources.ApplyResources(this._labelWrapper, "_labelWrapper");
            this._labelWrapper.Controls.Add(this._breadCrubmLabel, 1, 1);
            this._labelWrapper.LineColor = System.Drawing.Color.Empty;
            this._labelWrapper.LineWidth = 0F;
            this._labelWrapper.Name = "_labelWrapper";
            // 
            // _breadCrubmLabel
            // 
            this._breadCrubmLabel.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("_breadCrubmLabel.Appearance.Font")));
            this._breadCrubmLabel.Appearance.ForeColor = System.Drawing.Color.White;
            this._breadCrubmLabel.Appearance.Options.UseFont = true;
            this._breadCrubmLabel.Appearance.Options.UseForeColor = true;
            this._breadCrubmLabel.Appearance.Options.UseTextOptions = true;
            this._breadCrubmLabel.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisPath;
            this._breadCrubmLabel.AutoEllipsis = true;
            resources.ApplyResources(this._breadCrubmLabel, "_breadCrubmLabel");
            this._breadCrubmLabel.Name = "_breadCrubmLabel";
            this._breadCrubmLabel.UseMnemonic = false;
            // 
            // _refreshWrapper
            // 
            resources.ApplyResources(this._refreshWrapper, "_refreshWrapper");
            this._refreshWrapper.Controls.Add(this._refresh, 1, 1);
            this._refreshWrapper.LineColor = System.Drawing.Color.Empty;
            this._refreshWrapper.LineWidth = 0F;
            this._refreshWrapper.Name = "_refreshWrapper";
            // 
            // _refresh
            // 
            this._refresh.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this._refresh.Appearance.ForeColor = System.Drawing.Color.White;
            this._refresh.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_refresh.Appearance.Image")));
            this._refresh.Appearance.Options.UseDisabledImage = true;
            this._refresh.Appearance.Options.UseForeColor = true;
            this._refresh.Appearance.Options.UseHoverImage = true;
            this._refresh.Appearance.Options.UseImage = true;
            this._refresh.Appearance.Options.UsePressedImage = true;
            this._refresh.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._refresh.DialogResult = System.Windows.Forms.DialogResult.None;
            this._refresh.Image = global::Garvanex.Shell.Images.icon_16_refresh;
            this._refresh.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._refresh.IndentBetweenImageAndText = 2;
            resources.ApplyResources(this._refresh, "_refresh");
            this._refresh.Name = "_refresh";
            // 
            // _searchWrapper
            // 
            resources.ApplyResources(this._searchWrapper, "_searchWrapper");
            this._searchWrapper.Controls.Add(this._searchControl, 1, 1);
            this._searchWrapper.LineColor = System.Drawing.Color.Empty;
            this._searchWrapper.LineWidth = 0F;
            this._searchWrapper.Name = "_searchWrapper";
            // 
            // _searchControl
            // 
            this._searchControl.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.AttentionPrimary;
            this._searchControl.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ControlPrimaryAttention;
            resources.ApplyResources(this._searchControl, "_searchControl");
            this._searchControl.Name = "_searchControl";
            this._searchControl.Properties.AutoHeight = ((bool)(resources.GetObject("_searchControl.Properties.AutoHeight")));
            this._searchControl.Properties.Image = this._searchControl.ImageSearch;
            this._searchControl.Properties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Left;
            this._searchControl.Properties.NullValuePrompt = resources.GetString("_searchControl.Properties.NullValuePrompt");
            this._searchControl.SearchText = null;
            // 
            // _menuWrapper
            // 
            resources.ApplyResources(this._menuWrapper, "_menuWrapper");
            this._menuWrapper.Controls.Add(this._info, 1, 1);
            this._menuWrapper.LineColor = System.Drawing.Color.Empty;
            this._menuWrapper.LineWidth = 0F;
            this._menuWrapper.Name = "_menuWrapper";
            // 
            // _info
            // 
            this._info.AllowGlyphSkinning = DevExpress.Utils.DefaultBoolean.False;
            this._info.Appearance.ForeColor = System.Drawing.Color.White;
            this._info.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_info.Appearance.Image")));
            this._info.Appearance.Options.UseDisabledImage = true;
            this._info.Appearance.Options.UseForeColor = true;
            this._info.Appearance.Options.UseHoverImage = true;
            this._info.Appearance.Options.UseImage = true;
            this._info.Appearance.Options.UsePressedImage = true;
            this._info.DialogResult = System.Windows.Forms.DialogResult.None;
            this._info.Image = ((System.Drawing.Image)(resources.GetObject("_info.Image")));
            this._info.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._info.IndentBetweenImageAndText = 2;
            resources.ApplyResources(this._info, "_info");
            this._info.Name = "_info";
            this._info.MouseClick += new System.Windows.Forms.MouseEventHandler(this._info_MouseClick);
            // 
            // _tableLayoutUserInfo
            // 
            resources.ApplyResources(this._tableLayoutUserInfo, "_tableLayoutUserInfo");
            this._tableLayoutUserInfo.Controls.Add(this._userInfo, 1, 1);
            this._tableLayoutUserInfo.LineColor = System.Drawing.Color.Empty;
            this._tableLayoutUserInfo.LineWidth = 0F;
            this._tableLayoutUserInfo.Name = "_tableLayoutUserInfo";
            // 
            // _userInfo
            // 
            this._userInfo.Appearance.ForeColor = System.Drawing.Color.White;
            this._userInfo.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("_userInfo.Appearance.Image")));
            this._userInfo.Appearance.Options.UseDisabledImage = true;
            this._userInfo.Appearance.Options.UseForeColor = true;
            this._userInfo.Appearance.Options.UseHoverImage = true;
            this._userInfo.Appearance.Options.UseImage = true;
            this._userInfo.Appearance.Options.UsePressedImage = true;
            resources.ApplyResources(this._userInfo, "_userInfo");
            this._userInfo.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.AttentionPrimary;
            this._userInfo.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ControlPrimaryNormal;
            this._userInfo.DialogResult = System.Windows.Forms.DialogResult.None;
            this._userInfo.Image = global::Garvanex.Shell.Images.icon_16_users;
            this._userInfo.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            this._userInfo.IndentBetweenImageAndText = 5;
            this._userInfo.Name = "_userInfo";
            this._userInfo.MouseClick += new System.Windows.Forms.MouseEventHandler(this._userInfo_MouseClick);
            // 
            // _topNotificationPanel
            // 
            resources.ApplyResources(this._topNotificationPanel, "_topNotificationPanel");
            this._topNotificationPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this._topNotificationPanel.ContentImageOffset = new System.Drawing.Point(0, 0);
            this._topNotificationPanel.Controls.Add(this._warningLabel);
            this._topNotificationPanel.Name = "_topNotificationPanel";
            // 
            // _warningLabel
            // 
            this._warningLabel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this._warningLabel.Appearance.ForeColor = System.Drawing.Color.White;
            this._warningLabel.Appearance.Options.UseBackColor = true;
            this._warningLabel.Appearance.Options.UseForeColor = true;
            this._warningLabel.Appearance.Options.UseTextOptions = true;
            this._warningLabel.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this._warningLabel.AutoEllipsis = true;
            resources.ApplyResources(this._warningLabel, "_warningLabel");
            this._warningLabel.GarvanexControlProperties.ControlStyle = Garvanex.Controls.Helpers.ControlStyleKind.AttentionPrimary;
            this._warningLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.ControlPrimaryNormal;
            this._warningLabel.Name = "_warningLabel";
            // 
            // MainView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._container);
            this.Controls.Add(this._topNavigationPanel);
            this.Controls.Add(this._topNotificationPanel);
            this.Name = "MainView";
            ((System.ComponentModel.ISupportInitialize)(this._container.Panel1)).EndInit();
            this._container.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._container.Panel2)).EndInit();
            this._container.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._container)).EndInit();
            this._container.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tableContainer.Panel1)).EndInit();
            this._tableContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tableContainer.Panel2)).EndInit();
            this._tableContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tableContainer)).EndInit();
            this._tableContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._topNavigationPanel)).EndInit();
            this._topNavigationPanel.ResumeLayout(false);
            this._topTableLayoutPanel.ResumeLayout(false);
            this._topTableLayoutPanel.PerformLayout();
            this.garvanexTableLayoutPanel3.ResumeLayout(false);
            this.garvanexTableLayoutPanel3.PerformLayout();
            this.garvanexTableLayoutPanel1.ResumeLayout(false);
            this.garvanexTableLayoutPanel1.PerformLayout();
            this.garvanexTableLayoutPanel2.ResumeLayout(false);
            this.garvanexTableLayoutPanel2.PerformLayout();
            this._labelWrapper.ResumeLayout(false);
            this._labelWrapper.PerformLayout();
            this._refreshWrapper.ResumeLayout(false);
            this._refreshWrapper.PerformLayout();
            this._searchWrapper.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._searchControl.Properties)).EndInit();
            this._menuWrapper.ResumeLayout(false);
            this._menuWrapper.PerformLayout();
            this._tableLayoutUserInfo.ResumeLayout(false);
            this._tableLayoutUserInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._topNotificationPanel)).EndInit();
            this._topNotificationPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Controls.Controls.GarvanexPanel _topNavigationPanel;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _topTableLayoutPanel;
        private Controls.Controls.GarvanexSplitContainer _container;
        private Controls.Controls.GarvanexSplitContainer _tableContainer;
        public Garvanex.Views.ViewCollection _viewCollection;
        private Common.Folders.FolderFilterView _folderFilterView;
        private Controls.Controls.GarvanexNewHeaderIconButton _userInfo;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _tableLayoutUserInfo;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel3;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel1;
        private Controls.Controls.GarvanexNewHeaderIconButton Back;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel garvanexTableLayoutPanel2;
        private Controls.Controls.GarvanexNewHeaderIconButton Forward;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _labelWrapper;
        private Controls.Controls.GarvanexLabel _breadCrubmLabel;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _refreshWrapper;
        private Controls.Controls.GarvanexNewHeaderIconButton _refresh;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _searchWrapper;
        private Controls.Controls.GarvanexSearchControl _searchControl;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel _menuWrapper;
        private Controls.Controls.GarvanexNewHeaderIconButton _info;
        private Controls.Controls.GarvanexPanel _topNotificationPanel;
        private Controls.Controls.GarvanexLabel _warningLabel;
        private Garvanex.Controls.NavBar.NavigationTree.NavigationTreeView _navigationTreeView;
    }
}
