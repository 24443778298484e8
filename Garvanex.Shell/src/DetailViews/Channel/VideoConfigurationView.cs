/*
 * Lays out a detail page with a scrollable, grid-lined table holding two stream editors and their
 * headings, plus a bordered warning strip. Binding a VideoConfigurationMapViewModel hands each
 * editor its stream sub-model, ties the header text to Title and registers an error manager on the
 * page model. Unbinding clears both editors so they stop referencing the old model.
 */
#region

using Garvanex.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using System;
using System.ComponentModel;

#endregion

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    using System.Windows.Forms;

    /// <summary>
    /// Page with the main and secondary stream editors side by side, plus a warning strip that
    /// shows while the device has reported no configuration options.
    /// </summary>
    public class VideoConfigurationView : DetailPageView
    {
        #region Fields

        private IContainer components;
        private GarvanexTableLayoutPanel _table;
        private Garvanex.Controls.UserControls.GarvanexHeading2 garvanexHeading21;
        private Garvanex.Controls.Controls.GarvanexScrollableControl _container;
        private Garvanex.Controls.UserControls.GarvanexHeading2 garvanexHeading22;
        private StreamConfigurationView _mainStream;
        private StreamConfigurationView _subStream;
        private Garvanex.Controls.UserControls.GarvanexBorder _warning;
        private Garvanex.Controls.Controls.GarvanexLabel _warningLabel;

        #endregion

        #region Construction / Destruction

        public VideoConfigurationView()
        {
            InitializeComponent();

            ViewModelType = typeof(VideoConfigurationMapViewModel);
            ViewModelBinding += DataSourceConfigurationView_ViewModelBinding;
            ViewModelUnbinding += VideoConfigurationView_ViewModelUnbinding;

            // Set after InitializeComponent, which sets LineColor to Empty and LineWidth to 0;
            // setting these earlier would have them overwritten.
            _table.LineWidth = 0.2f;
            // The grid lines use the disabled text color with its brightness changed by a factor
            // of 0.9, drawn inside cells and around the outer edge.
            _table.LineColor = ColorTools.ChangeColorBrightness(UiGlobals.DisabledTextColor, 0.9f);
            _table.DrawLines = true;
            _table.DrawOuterLines = true;
        }

        #endregion

        #region Implementation
        private void DataSourceConfigurationView_ViewModelBinding(object sender, EventArgs e)
        {
            // The cast throws if the bound view model is not a VideoConfigurationMapViewModel,
            // which matches the ViewModelType set in the constructor.
            var viewModel = (VideoConfigurationMapViewModel)ViewModel;

            ControlBindings.AddOneWayBinding(Header, x => x.Text, viewModel, x => x.Title);

            // Each editor binds to its own sub-model, so per-stream fields and their validation
            // rules live in StreamConfigurationView.
            _mainStream.ViewModel = viewModel.MainStreamConfigurationViewModel;
            _subStream.ViewModel = viewModel.SubStreamConfigurationViewModel;

            // The warning is visible only while IsDataReceived is false, so it hides once options
            // arrive.
            ControlBindings.AddOneWayBinding(_warning, x => x.Visible, viewModel, x => x.IsDataReceived, x => !x);

            // The error manager reads errors from the whole page view model, which includes the
            // rule that the sub profile must differ from the main one.
            ControlBindings.Register(new Garvanex.Controls.Helpers.DxPropertyErrorManager(this)
            {
                DataSource = ViewModel
            });
        }

        /// <summary>
        /// Detach both stream views so they no longer hold the outgoing view model.
        /// </summary>
        private void VideoConfigurationView_ViewModelUnbinding(object sender, EventArgs e)
        {
            _mainStream.ViewModel = null;
            _subStream.ViewModel = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on every container before children are added and resumed only at the
        /// end, so the page lays out once; the SetChildIndex calls fix the stacking order of
        /// header, warning and container.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoConfigurationView));
            _table = new GarvanexTableLayoutPanel();
            garvanexHeading22 = new Garvanex.Controls.UserControls.GarvanexHeading2();
            garvanexHeading21 = new Garvanex.Controls.UserControls.GarvanexHeading2();
            _mainStream = new StreamConfigurationView();
            _subStream = new StreamConfigurationView();
            _container = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            _warning = new Garvanex.Controls.UserControls.GarvanexBorder();
            _warningLabel = new Garvanex.Controls.Controls.GarvanexLabel();
            _table.SuspendLayout();
            _container.Panel.SuspendLayout();
            _container.SuspendLayout();
            _warning.Panel.SuspendLayout();
            _warning.SuspendLayout();
            SuspendLayout();
            // 
            // Header
            // 
            resources.ApplyResources(Header, "Header");
            // 
            // _table
            // 
            resources.ApplyResources(_table, "_table");
            _table.Controls.Add(garvanexHeading22, 1, 0);
            _table.Controls.Add(garvanexHeading21, 0, 0);
            _table.Controls.Add(_mainStream, 0, 1);
            _table.Controls.Add(_subStream, 1, 1);
            _table.LineColor = System.Drawing.Color.Empty;
            _table.LineWidth = 0F;
            _table.Name = "_table";
            // 
            // garvanexHeading22
            // 
            resources.ApplyResources(garvanexHeading22, "garvanexHeading22");
            garvanexHeading22.IsLineVisible = false;
            garvanexHeading22.Name = "garvanexHeading22";
            // 
            // garvanexHeading21
            // 
            resources.ApplyResources(garvanexHeading21, "garvanexHeading21");
            garvanexHeading21.IsLineVisible = false;
            garvanexHeading21.Name = "garvanexHeading21";
            // 
            // _mainStream
            // 
            resources.ApplyResources(_mainStream, "_mainStream");
            _mainStream.Name = "_mainStream";
            // 
            // _subStream
            // 
            resources.ApplyResources(_subStream, "_subStream");
            _subStream.Name = "_subStream";
            // 
            // _container
            // 
            _container.BackColor = System.Drawing.Color.Transparent;
            _container.ControlDockStyle = DockStyle.Top;
            resources.ApplyResources(_container, "_container");
            _container.Name = "_container";
            // 
            // _container.Panel
            // 
            _container.Panel.Controls.Add(this._table);
            // 
            // _warning
            // 
            this._warning.Appearance.BackColor = System.Drawing.Color.Transparent;
            this._warning.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this._warning, "_warning");
            this._warning.Borders = Garvanex.Controls.UserControls.Borders.Bottom;
            this._warning.Name = "_warning";
            // 
            // _warning.Panel
            // 
            resources.ApplyResources(this._warning.Panel, "_warning.Panel");
            this._warning.Panel.BackColor = System.Drawing.Color.Transparent;
            this._warning.Panel.Controls.Add(this._warningLabel);
            this._warning.Panel.Name = "Panel";
            // 
            // _warningLabel
            // 
            this._warningLabel.Appearance.Image = global::Garvanex.Shell.Images.icon_16_yellow_alert;
            this._warningLabel.Appearance.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this._warningLabel.Appearance.Options.UseImage = true;
            this._warningLabel.Appearance.Options.UseImageAlign = true;
            resources.ApplyResources(this._warningLabel, "_warningLabel");
            _warningLabel.GarvanexControlProperties.ControlStyle = ControlStyleKind.KnowledgeBase;
            _warningLabel.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.WarningTextAppearance;
            this._warningLabel.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this._warningLabel.Name = "_warningLabel";
            // 
            // VideoConfigurationView
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._container);
            this.Controls.Add(this._warning);
            this.Name = "VideoConfigurationView";
            this.Controls.SetChildIndex(this.Header, 0);
            this.Controls.SetChildIndex(this._warning, 0);
            this.Controls.SetChildIndex(this._container, 0);
            _table.ResumeLayout(false);
            _table.PerformLayout();
            _container.Panel.ResumeLayout(false);
            _container.Panel.PerformLayout();
            _container.ResumeLayout(false);
            _container.PerformLayout();
            _warning.Panel.ResumeLayout(false);
            _warning.Panel.PerformLayout();
            _warning.ResumeLayout(false);
            _warning.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
