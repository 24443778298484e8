using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.Shapes;
using Garvanex.Controls.UserControls;
using Garvanex.D2D.VideoOverlay;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Tools;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.DetailViews.Channel.Editors.Elements
{
    public class ElementsTableView : GarvanexXtraView
    {
        private readonly ControlBindings _bottomBindings;

        public ElementsTableView()
        {
            InitializeComponent();

            ViewModelBinding += ElementsTableView_ViewModelBinding;
            ViewModelUnbinding += ElementsTableView_ViewModelUnbinding;

            _tree.Tree.NodeChanged += Tree_NodeChanged;

            _bottomBindings = new ControlBindings(_bottom);
            _bottom.Visible = false;
        }

        /// <summary>
        /// Creation of element for action.
        /// </summary>
        /// <returns>Control with action.</returns>
        protected virtual Control CreateControlForAction()
        {
            GarvanexSimpleButton control = new GarvanexSimpleButton
            {
                AllowFocus = true,
                Visible = true
            };
            control.GarvanexControlProperties.ControlStyle = ControlStyleKind.BasicButton;
            control.AutoSize = true;
            Ui.ApplyControlStyle(control);
            control.Visible = true;

            Ui.ScaleToContainer(control, this);
            return control;
        }

        private void ElementsTableView_ViewModelBinding(object sender, EventArgs e)
        {
            ControlBindings.Register(_bottomBindings);

            VideoAnalyticsViewModel viewModel = (VideoAnalyticsViewModel)ViewModel;

            _tree.ViewModel = viewModel.ElementsTable;

            ControlBindings.AddCommandBinding(_clone, viewModel.CloneCommand, BindingOptions.Visible | BindingOptions.Enabled);
            ControlBindings.AddCommandBinding(_delete, viewModel.DeleteCommand);

            ControlBindings.AddOneWayBinding(_bottomLine, x => x.Visible, _bottom, x => x.Visible);

            viewModel.ListCommands.ListChanged += ListCommands_ListChanged;
            ListCommands_ListChanged(viewModel.ListCommands, new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        private void ElementsTableView_ViewModelUnbinding(object sender, EventArgs e)
        {
            VideoAnalyticsViewModel viewModel = (VideoAnalyticsViewModel)ViewModel;
            viewModel.ListCommands.ListChanged -= ListCommands_ListChanged;

            ControlBindings.Clear();
        }

        private void ListCommands_ListChanged(object sender, ListChangedEventArgs e)
        {
            VideoAnalyticsViewModel viewModel = (VideoAnalyticsViewModel)ViewModel;
            _bottomBindings.Clear();

            // Create buttons that don't exist yet
            int buttonsToCreate = viewModel.ListCommands.Count - _bottom.Controls.Count;
            for (int i = 0; i < buttonsToCreate; i++)
            {
                Control control = CreateControlForAction();
                _bottom.Controls.Add(control);
            }

            // Bind visible buttons
            for (int i = 0; i < viewModel.ListCommands.Count; i++)
            {
                UiCommand cmd = viewModel.ListCommands[i];
                GarvanexSimpleButton actionButton = (GarvanexSimpleButton)_bottom.Controls[i];

                _bottomBindings.AddOneWayBinding(actionButton, x => x.Text, cmd, x => x.Text);
                _bottomBindings.AddOneWayBinding(actionButton, x => x.Image, cmd, x => x.Image);
                _bottomBindings.AddCommandBinding(actionButton, cmd);
                actionButton.Visible = true;
            }

            // Hide extra buttons
            for (int i = viewModel.ListCommands.Count; i < _bottom.Controls.Count; i++)
            {
                _bottom.Controls[i].Visible = false;
            }

            // Hide bottom panel if there are no buttons
            _bottom.Visible = viewModel.ListCommands.Count > 0;
        }

        private void Tree_NodeChanged(object sender, DevExpress.XtraTreeList.NodeChangedEventArgs e)
        {
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ElementsTableView));
            _header = new GarvanexTableHeaderControl();
            _commandFlow = new GarvanexFlowLayoutPanel();
            _delete = new GarvanexIconButton();
            _clone = new GarvanexIconButton();
            _bottomLine = new GarvanexLine();
            Panel = new Panel();
            _bottom = new GarvanexFlowLayoutPanel();
            _tree = new ElementsTreeListView();
            _header.ControlPanel.SuspendLayout();
            _commandFlow.SuspendLayout();
            SuspendLayout();
            // 
            // _header
            // 
            resources.ApplyResources(_header, "_header");
            resources.ApplyResources(_header.ControlPanel, "_header.Panel");
            _header.ControlPanel.Controls.Add(_commandFlow);
            _header.ControlPanel.Name = "Panel";
            _header.HeaderMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Container;
            _header.HeaderOptions.HeaderMode = GarvanexViewHeaderControl.ViewHeaderControlMode.Container;
            _header.HeaderOptions.IsFormHeader = false;
            _header.HeaderOptions.Text = "Elements";
            _header.IsButtonPanelVisible = true;
            _header.IsFormHeader = false;
            _header.Name = "_header";
            // 
            // _commandFlow
            // 
            resources.ApplyResources(_commandFlow, "_commandFlow");
            _commandFlow.Controls.Add(_delete);
            _commandFlow.Controls.Add(_clone);
            _commandFlow.Name = "_commandFlow";
            // 
            // _delete
            // 
            _delete.Appearance.Image = (Image)resources.GetObject("_delete.Appearance.Image");
            _delete.Appearance.Options.UseDisabledImage = true;
            _delete.Appearance.Options.UseHoverImage = true;
            _delete.Appearance.Options.UseImage = true;
            _delete.Appearance.Options.UsePressedImage = true;
            resources.ApplyResources(_delete, "_delete");
            _delete.GarvanexControlProperties.ControlStyle = ControlStyleKind.FormButton;
            _delete.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Border;
            _delete.DialogResult = DialogResult.None;
            _delete.Image = Images.icon_16_delete;
            _delete.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            _delete.Name = "_delete";
            // 
            // _clone
            // 
            _clone.Appearance.Image = (Image)resources.GetObject("_clone.Appearance.Image");
            _clone.Appearance.Options.UseDisabledImage = true;
            _clone.Appearance.Options.UseHoverImage = true;
            _clone.Appearance.Options.UseImage = true;
            _clone.Appearance.Options.UsePressedImage = true;
            resources.ApplyResources(_clone, "_clone");
            _clone.GarvanexControlProperties.ControlStyle = ControlStyleKind.FormButton;
            _clone.GarvanexControlProperties.UiStyleConrtollerStyle = Garvanex.Controls.Helpers.StyleControllers.Style.Border;
            _clone.DialogResult = DialogResult.None;
            _clone.Image = Images.icon_16_clone;
            _clone.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.RightCenter;
            _clone.Name = "_clone";
            // 
            // _bottomLine
            // 
            resources.ApplyResources(_bottomLine, "_bottomLine");
            _bottomLine.LineWidth = 1;
            _bottomLine.Name = "_bottomLine";
            _bottomLine.Orientation = Garvanex.Controls.Editors.Orientation.Horizontal;
            // 
            // Panel
            // 
            Panel.BackColor = Color.Maroon;
            resources.ApplyResources(Panel, "Panel");
            Panel.Name = "Panel";
            // 
            // _bottom
            // 
            resources.ApplyResources(_bottom, "_bottom");
            _bottom.GarvanexControlProperties.ControlStyle = ControlStyleKind.Panel;
            _bottom.Name = "_bottom";
            // 
            // _tree
            // 
            _tree.AutoExpand = true;
            resources.ApplyResources(_tree, "_tree");
            _tree.Name = "_tree";
            // 
            // ElementsTableView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_bottomLine);
            Controls.Add(_bottom);
            Controls.Add(_tree);			
            Controls.Add(_header);
            Name = "ElementsTableView";
            _header.ControlPanel.ResumeLayout(false);
            _header.ControlPanel.PerformLayout();
            _commandFlow.ResumeLayout(false);
            _commandFlow.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        protected GarvanexFlowLayoutPanel _bottom;
        protected GarvanexIconButton _delete;
        protected GarvanexLine _bottomLine;
        private Panel Panel;
        private GarvanexTableHeaderControl _header;
        private ElementsTreeListView _tree;
        protected GarvanexIconButton _clone;
        private GarvanexFlowLayoutPanel _commandFlow;

        #endregion
    }
}
