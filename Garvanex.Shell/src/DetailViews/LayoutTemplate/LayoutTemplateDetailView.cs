/*
 * Builds the details page of a layout template: a toolbar with title, grid size, merge and unmerge
 * buttons and a selection label, above the template editor that BetterWfHost hosts. On binding,
 * the lookups get their lists and each control binds to a LayoutTemplateDetailViewModel. Unbinding
 * clears those bindings. Disposing the view terminates the host.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.D2D;
using Garvanex.D2D.LayoutTemplate;
using Garvanex.D2D.LayoutTemplate.Rendering.DirectWrite;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;

namespace Garvanex.Shell.Views.DetailViews.LayoutTemplate
{
    /// <summary>
    /// Details page of a layout template: title, grid size, merge/unmerge of the selected
    /// viewports and the template editor (a Direct2D scene) the view model drives.
    /// </summary>
    public class LayoutTemplateDetailView : GarvanexXtraView
    {
        private readonly BetterWfHost _host;
        private readonly TextEdit _title;
        private readonly LookUpEdit _columns;
        private readonly LookUpEdit _rows;
        private readonly SimpleButton _merge;
        private readonly SimpleButton _unmerge;
        private readonly LabelControl _selection;

        public LayoutTemplateDetailView()
        {
            Name = "LayoutTemplateDetailView";
            _host = new BetterWfHost { Dock = DockStyle.Fill, Name = "_host" };
            // The host is initialized with a LayoutTemplateFactory, which provides the
            // LayoutTemplateController returned by the LayoutTemplateController property.
            _host.Initiaize(new LayoutTemplateFactory());

            _title = new TextEdit { Name = "_title", Width = 200 };
            _columns = CreateLookUp("_columns");
            _rows = CreateLookUp("_rows");
            _merge = new SimpleButton { Name = "_merge", Text = "Merge", AutoSize = true };
            _unmerge = new SimpleButton { Name = "_unmerge", Text = "Unmerge", AutoSize = true };
            _selection = new LabelControl { Name = "_selection", AutoSize = true };

            var toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
            toolbar.Controls.AddRange(new Control[] { _title, _columns, _rows, _merge, _unmerge, _selection });
            // The toolbar is added last, so it docks to the top first, and the host fills the
            // space left below it.
            Controls.Add(_host);
            Controls.Add(toolbar);

            // Declares which view model type this view expects to be bound to.
            ViewModelType = typeof(LayoutTemplateDetailViewModel);
            ViewModelBinding += OnViewModelBinding;
            ViewModelUnbinding += OnViewModelUnbinding;
        }

        /// <summary>
        /// The controller of the hosted template editor.
        /// </summary>
        public LayoutTemplateController LayoutTemplateController => (LayoutTemplateController)_host.Controller;

        /// <summary>
        /// The lookup items must expose Key and DisplayText. Key is the value that EditValue passes
        /// to ColumnCount or RowCount.
        /// </summary>
        private static LookUpEdit CreateLookUp(string name)
        {
            var edit = new LookUpEdit { Name = name, Width = 60 };
            edit.Properties.ValueMember = "Key";
            edit.Properties.DisplayMember = "DisplayText";
            return edit;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var vm = (LayoutTemplateDetailViewModel)ViewModel;
            // The lookup lists are assigned directly rather than bound, so they are replaced on
            // every bind.
            _columns.Properties.DataSource = vm.ColumnLookup;
            _rows.Properties.DataSource = vm.RowLookup;
            ControlBindings.AddBinding(_title, x => x.EditValue, vm, x => x.Title);
            ControlBindings.AddBinding(_columns, x => x.EditValue, vm, x => x.ColumnCount);
            ControlBindings.AddBinding(_rows, x => x.EditValue, vm, x => x.RowCount);
            ControlBindings.AddOneWayBinding(_selection, x => x.Text, vm, x => x.SelectionText);
            // AttachCommandEnabledEvents makes each button's Enabled follow the command's
            // can-execute state.
            ControlBindings.AddCommandBinding(_merge, vm.MergeCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.AddCommandBinding(_unmerge, vm.UnmergeCommand, BindingOptions.AttachCommandEnabledEvents);
            ControlBindings.Register(new DxPropertyErrorManager(this) { DataSource = vm });
        }

        private void OnViewModelUnbinding(object sender, EventArgs e)
        {
            ControlBindings.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The host is terminated only on an explicit Dispose, not from the finalizer path.
                _host.Terminate();
            }
            base.Dispose(disposing);
        }
    }
}
