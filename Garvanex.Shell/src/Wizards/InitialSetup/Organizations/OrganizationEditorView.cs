/*
 * Windows Forms editor screen for one organization's title, built on DevExpress controls.
 * InitializeComponent lays out a caption header, a scrollable area holding the title box, and an
 * Apply/Cancel button row, taking sizes and texts from the form's resources. BindViewModel
 * connects that layout to OrganizationEditorViewModel through error display, the title field,
 * IsNew-dependent captions and the two commands. UnbindViewModel drops all of it again.
 */
using System.Linq.Expressions;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Editors;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.Helpers.StyleControllers;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.Shapes;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.AggregatedProperties;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
    public class OrganizationEditorView : GarvanexXtraView
    {
        private System.ComponentModel.IContainer components;
        private GarvanexFlowLayoutPanel _leftActionLayout;
        private GarvanexLabel _caption;
        private GarvanexLine garvanexLine1;
        private GarvanexScrollableControl _scrollable;
        private GarvanexTableLayoutPanel _innerTableLayout;
        private GarvanexFlowLayoutPanel _commandFlowLayout;
        private GarvanexSimpleButton _apply;
        private GarvanexSimpleButton _cancel;
        private GarvanexLine _botomLine;
        private GarvanexTextBox _title;

        public OrganizationEditorView()
        {
            InitializeComponent();
        }

        public OrganizationEditorViewModel EditorViewModel
        {
            // Casts the base ViewModel, so it yields null when none is set and throws
            // InvalidCastException if another view model type is attached.
            get { return (OrganizationEditorViewModel)ViewModel; }
        }

        protected override void BindViewModel()
        {
            // Both error helpers get the same view model object: here through the typed property,
            // and on the next line through the base reference.
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = EditorViewModel });
            ControlBindings.Register(new ValidationErrorUiInformer(this) { DataSource = ViewModel });
            ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, EditorViewModel, x => x.Title);
            // Runs again when IsNew changes, switching the header and button texts between the
            // new-item and existing-item resource strings.
            ControlBindings.AddActionBinding(this, EditorViewModel, x => x.IsNew, (c, vm) =>
            {
                _caption.Text = vm.IsNew ? Resources.OrganizationEditorView_Caption_IsNew : Resources.OrganizationEditorView_Caption_IsNotNew;
                _apply.Text = vm.IsNew ? Resources.OrganizationEditorView_Apply_IsNew : Resources.OrganizationEditorView_Apply_IsNotNew;
                _cancel.Text = vm.IsNew ? Resources.OrganizationEditorView_Cancel_IsNew : Resources.OrganizationEditorView_Cancel_IsNotNew;
            });
            // Hooks the title editor to the view model's change tracking for Title; the editor has
            // UseChangedBackColor set in InitializeComponent.
            ControlBindings.BindIsChanged(_title.TextEdit, EditorViewModel, x => x.Title);
            ControlBindings.AddActionBinding<GarvanexSimpleButton, OrganizationEditorViewModel, bool>(_apply, EditorViewModel, x => x.IsNew, (c, vm) =>
            {
                c.Text = vm.IsNew ? Resources.OrganizationEditorView_Apply_IsNew : Resources.OrganizationEditorView_Apply_IsNotNew;
            });
            // Clicking Apply or Cancel runs the matching command on the view model, where
            // validation and saving happen.
            ControlBindings.AddCommandBinding(_apply, EditorViewModel.ApplyCommand, BindingOptions.OneWay);
            ControlBindings.AddCommandBinding(_cancel, EditorViewModel.CancelCommand, BindingOptions.OneWay);
        }

        protected override void UnbindViewModel()
        {
            // Removes every binding and error helper registered in BindViewModel, so a later
            // BindViewModel starts from an empty set.
            ControlBindings.Clear();
        }

        private void PropertyUpdated(BaseEdit e, IProperty p)
        {
            e.Properties.Appearance.Options.UseBackColor = p.IsChanged;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OrganizationEditorView));
            _scrollable = new GarvanexScrollableControl();
            _innerTableLayout = new GarvanexTableLayoutPanel();
            _title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            _botomLine = new Garvanex.Controls.UserControls.GarvanexLine();
            _commandFlowLayout = new GarvanexFlowLayoutPanel();
            _apply = new GarvanexSimpleButton();
            _cancel = new GarvanexSimpleButton();
            garvanexLine1 = new Garvanex.Controls.UserControls.GarvanexLine();
            _leftActionLayout = new GarvanexFlowLayoutPanel();
            _caption = new GarvanexLabel();
            _scrollable.SuspendLayout();
            _innerTableLayout.SuspendLayout();
            _commandFlowLayout.SuspendLayout();
            _leftActionLayout.SuspendLayout();
            SuspendLayout();
            // 
            // _scrollable.Panel
            // 
            _scrollable.Panel.Controls.Add(_innerTableLayout);
            resources.ApplyResources(_scrollable, "_scrollable");
            _scrollable.Name = "_scrollable";
            _scrollable.TabStop = false;
            // 
            // _innerTableLayout
            // 
            resources.ApplyResources(_innerTableLayout, "_innerTableLayout");
            _innerTableLayout.Controls.Add(_title, 0, 1);
            _innerTableLayout.Name = "_innerTableLayout";
            // 
            // _title
            // 
            resources.ApplyResources(_title, "_title");
            _title.EditMaximumSize = new System.Drawing.Size(0, 0);
            _title.Name = "_title";
            _title.TextEditProperties.UseChangedBackColor = true;
            // 
            // _botomLine
            // 
            resources.ApplyResources(_botomLine, "_botomLine");
            _botomLine.LineWidth = 1;
            _botomLine.Name = "_botomLine";
            _botomLine.Orientation = Orientation.Horizontal;
            // 
            // _commandFlowLayout
            // 
            resources.ApplyResources(_commandFlowLayout, "_commandFlowLayout");
            _commandFlowLayout.Controls.Add(_apply);
            _commandFlowLayout.Controls.Add(_cancel);
            _commandFlowLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.Panel;
            _commandFlowLayout.Name = "_commandFlowLayout";
            // 
            // _apply
            // 
            resources.ApplyResources(_apply, "_apply");
            _apply.GarvanexControlProperties.ControlStyle = ControlStyleKind.SimpleButton;
            _apply.GarvanexControlProperties.UiStyleConrtollerStyle = Style.Caption;
            _apply.Name = "_apply";
            _apply.ShowFocusRectangle = DefaultBoolean.True;
            // 
            // _cancel
            // 
            resources.ApplyResources(_cancel, "_cancel");
            _cancel.GarvanexControlProperties.ControlStyle = ControlStyleKind.SimpleButton;
            _cancel.GarvanexControlProperties.UiStyleConrtollerStyle = Style.Caption;
            _cancel.Name = "_cancel";
            _cancel.ShowFocusRectangle = DefaultBoolean.True;
            // 
            // garvanexLine1
            // 
            resources.ApplyResources(garvanexLine1, "garvanexLine1");
            garvanexLine1.LineWidth = 1;
            garvanexLine1.Name = "garvanexLine1";
            garvanexLine1.Orientation = Orientation.Horizontal;
            // 
            // _leftActionLayout
            // 
            resources.ApplyResources(_leftActionLayout, "_leftActionLayout");
            _leftActionLayout.Controls.Add(_caption);
            _leftActionLayout.GarvanexControlProperties.ControlStyle = ControlStyleKind.Panel;
            _leftActionLayout.Name = "_leftActionLayout";
            // 
            // _caption
            // 
            _caption.AutoEllipsis = true;
            _caption.GarvanexControlProperties.ControlStyle = ControlStyleKind.Label;
            _caption.GarvanexControlProperties.UiStyleConrtollerStyle = Style.General;
            resources.ApplyResources(_caption, "_caption");
            _caption.Name = "_caption";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(_scrollable);
            Controls.Add(_botomLine);
            Controls.Add(_commandFlowLayout);
            Controls.Add(garvanexLine1);
            Controls.Add(_leftActionLayout);
            Name = "OrganizationEditorView";
            _scrollable.ResumeLayout(false);
            _scrollable.PerformLayout();
            _innerTableLayout.ResumeLayout(false);
            _innerTableLayout.PerformLayout();
            _commandFlowLayout.ResumeLayout(false);
            _commandFlowLayout.PerformLayout();
            _leftActionLayout.ResumeLayout(false);
            _leftActionLayout.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
