using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;

namespace Garvanex.Shell.Views
{
    /// <summary>
    ///     base class for all views that display detailed information on a single object
    /// </summary>
    public class DetailPageView : GarvanexXtraView
    {
        public DetailPageView()
        {
            InitializeComponent();

            // Clearing the bindings on unbind keeps controls from staying bound to the previous
            // view model.
            ViewModelUnbound += DetailPageView_ViewModelUnbinding;

            Header.Visible = true; // visible by default

            // A page that lays out its own controls leaves Panel empty; the scroll area is shown only
            // once Panel holds a control, so that it does not cover such a page.
            ScrollableControl.Visible = false;
            Panel.ControlAdded += (sender, e) => ScrollableControl.Visible = true;
        }

        /// <summary>
        /// The default matches the constructor, so the designer writes this property only when it
        /// is false.
        /// </summary>
        [DefaultValue(true)]
        public bool IsHeaderVisible
        {
            // Control.Visible reads false while a parent is hidden, so this can return false even
            // after being set to true.
            get => Header.Visible;
            set => Header.Visible = value;
        }

        private void DetailPageView_ViewModelUnbinding(object? sender, EventArgs e)
        {
            ControlBindings.Clear();
        }

        /// <summary>
        ///     Clean up any resources being used.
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

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Header = new Garvanex.Controls.UserControls.GarvanexViewHeaderControl();
            this.ScrollableControl = new DevExpress.XtraEditors.XtraScrollableControl();
            this.Panel = new Garvanex.Controls.Controls.GarvanexPanel();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).BeginInit();
            this.ScrollableControl.SuspendLayout();
            this.SuspendLayout();
            // The page's fields sit on Panel, which grows with them inside the scrollable area
            // below the header.
            this.Panel.AutoSize = true;
            this.Panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel.Name = "Panel";
            this.ScrollableControl.AutoScroll = true;
            this.ScrollableControl.Controls.Add(this.Panel);
            this.ScrollableControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ScrollableControl.Name = "ScrollableControl";
            // 
            // Header
            // 
            this.Header.AutoSize = true;
            this.Header.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            // 
            // Header.Panel
            // 
            this.Header.ControlPanel.AutoSize = true;
            this.Header.ControlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Header.ControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Header.ControlPanel.Location = new System.Drawing.Point(0, 0);
            this.Header.ControlPanel.Margin = new System.Windows.Forms.Padding(0);
            this.Header.ControlPanel.Name = "Panel";
            this.Header.ControlPanel.Size = new System.Drawing.Size(1, 30);
            this.Header.ControlPanel.TabIndex = 17;
            this.Header.Dock = System.Windows.Forms.DockStyle.Top;
            this.Header.HeaderMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Title;
            this.Header.IsFormHeader = true;
            this.Header.Location = new System.Drawing.Point(0, 0);
            this.Header.Margin = new System.Windows.Forms.Padding(0);
            this.Header.Name = "Header";
            this.Header.Size = new System.Drawing.Size(497, 50);
            this.Header.TabIndex = 2;
            this.Header.Text = "Caption";
            // 
            // PageView1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ScrollableControl);
            this.Controls.Add(this.Header);
            this.Name = "PageView1";
            this.Size = new System.Drawing.Size(497, 371);
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).EndInit();
            this.ScrollableControl.ResumeLayout(false);
            this.ScrollableControl.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        ///  Control that contains page caption and other control components such as Font, Action Links, Iteraction buttons.
        /// </summary>
        public GarvanexViewHeaderControl Header;

        public DevExpress.XtraEditors.XtraScrollableControl ScrollableControl;

        public GarvanexPanel Panel;

        #region private members
        /// <summary>
        /// Stays null unless the designer adds components, hence the check in Dispose.
        /// </summary>
        private IContainer? components;
        #endregion
    }
}
