/*
 * A dialog base that builds, inside the inherited Panel, a navigation tree, a splitter and a left
 * panel holding a header above a split container with two view collections. The constructor first
 * builds this layout, then creates one navigation table that is shared by a tree manager and the
 * tree view, so that subclasses fill the tree through NavBarManager. Pinning and top-level groups
 * are turned off, and the root panel is hidden.
 */
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Controls.UserControls;
using Garvanex.Views;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Garvanex.Shell.Views
{
    /// <summary>
    ///     Base class for dialog view that can contains a navigation menu as well as a dockable left panel.
    /// </summary>
    public class NavigatableDialogControlBase : DialogControlBase
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NavigatableDialogControlBase"/> class.
        /// </summary>
        public NavigatableDialogControlBase()
        {
            // Must run first, because it creates _navigationTreeView and the other fields used
            // below.
            InitializeComponent();

            var table = new NavigationItemsTable();
            NavBarManager = new NavigationTreeManager(_navigationTreeView, table)
            {
                AllowPinned = false,
                UseTopLevelGroups = false
            };

            // The view gets the same table the manager was built on, so items added through
            // NavBarManager show up in this tree.
            _navigationTreeView.ViewModel = table;
            // Overrides the true that InitializeComponent sets, so this line has to stay after
            // that call.
            _navigationTreeView.IsRootPanelVisible = false;
        }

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

        private IContainer components;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigatableDialogControlBase));
            this.InnerSplitContainer = new Garvanex.Controls.Controls.GarvanexSplitContainer();
            this.ViewCollection1 = new Garvanex.Views.ViewCollection();
            this.ViewCollection2 = new Garvanex.Views.ViewCollection();
            this._header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this._splitter = new Garvanex.Controls.Controls.GarvanexSplitterControl();
            this._leftPanel = new Garvanex.Controls.Controls.GarvanexPanel();
            this._navigationTreeView = new Garvanex.Controls.NavBar.NavigationTree.NavigationTreeView();
            this.Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).BeginInit();
            this.InnerSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).BeginInit();
            this._leftPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LeftCommandPanel
            // 
            resources.ApplyResources(this.LeftCommandPanel, "LeftCommandPanel");
            // 
            // Panel
            // 
            this.Panel.Controls.Add(this._leftPanel);
            this.Panel.Controls.Add(this._splitter);
            this.Panel.Controls.Add(this._navigationTreeView);
            resources.ApplyResources(this.Panel, "Panel");
            // 
            // InnerSplitContainer
            // 
            resources.ApplyResources(this.InnerSplitContainer, "InnerSplitContainer");
            this.InnerSplitContainer.Name = "InnerSplitContainer";
            // 
            // InnerSplitContainer.Panel1
            // 
            this.InnerSplitContainer.Panel1.Controls.Add(this.ViewCollection1);
            resources.ApplyResources(this.InnerSplitContainer.Panel1, "InnerSplitContainer.Panel1");
            // 
            // InnerSplitContainer.Panel2
            // 
            this.InnerSplitContainer.Panel2.Controls.Add(this.ViewCollection2);
            resources.ApplyResources(this.InnerSplitContainer.Panel2, "InnerSplitContainer.Panel2");
            this.InnerSplitContainer.SplitterPosition = 360;
            // 
            // ViewCollection1
            // 
            resources.ApplyResources(this.ViewCollection1, "ViewCollection1");
            this.ViewCollection1.Name = "ViewCollection1";
            this.ViewCollection1.SelectedControl = null;
            // 
            // ViewCollection2
            // 
            resources.ApplyResources(this.ViewCollection2, "ViewCollection2");
            this.ViewCollection2.Name = "ViewCollection2";
            this.ViewCollection2.SelectedControl = null;
            // 
            // _header
            // 
            resources.ApplyResources(this._header, "_header");
            // 
            // _header.Panel
            // 
            resources.ApplyResources(this._header.ControlPanel, "_header.Panel");
            this._header.ControlPanel.Name = "Panel";
            this._header.DrawLine = new bool?(true);
            this._header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Title;
            this._header.IsFormHeader = true;
            this._header.Name = "_header";
            // 
            // _splitter
            // 
            resources.ApplyResources(this._splitter, "_splitter");
            this._splitter.LookAndFeel.SkinName = "GARVANEX Default";
            this._splitter.Name = "_splitter";
            this._splitter.TabStop = false;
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
            // _navigationTreeView
            // 
            resources.ApplyResources(this._navigationTreeView, "_navigationTreeView");
            this._navigationTreeView.IsRootPanelVisible = true;
            this._navigationTreeView.Name = "_navigationTreeView";
            // 
            // NavigatableDialogControlBase
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NavigatableDialogControlBase";
            this.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.InnerSplitContainer)).EndInit();
            this.InnerSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._leftPanel)).EndInit();
            this._leftPanel.ResumeLayout(false);
            this._leftPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// A protected reference to the navbar managing object.
        /// </summary>
        protected readonly NavigationTreeManager NavBarManager;
        /// <summary>
        /// Panel1 holds ViewCollection1 and Panel2 holds ViewCollection2, with the splitter
        /// starting at 360.
        /// </summary>
        public GarvanexSplitContainer InnerSplitContainer;
        public ViewCollection ViewCollection1;
        public ViewCollection ViewCollection2;
        protected GarvanexSplitterControl _splitter;
        protected GarvanexPanel _leftPanel;
        protected GarvanexViewHeaderControl _header;
        protected NavigationTreeView _navigationTreeView;
    }
}
