/*
 * Builds the editor for a Modbus write action as a WinForms view on DevExpress editors.
 * InitializeComponent lays nine editor rows into a table inside a scrolling panel. The constructor
 * sets up the four lookups and waits for ViewModelBinding, whose handler wires every editor to the
 * view model through ControlBindings. Each lookup list is filled from the view model and cleared
 * by a DisposeAction registered with the same ControlBindings, so the lists live exactly as long
 * as the bindings. Captions are copied into the view model's FieldNames before the error manager
 * is attached, and the action type row binds to the parent ActionViewModel instead of the detail
 * view model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Event;
using Garvanex.Views;
using CentralServer;
using DevExpress.XtraEditors;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Editor for an action that writes a value to a Modbus register. Its state lives in
    /// ModbusClientActionDetailViewModel, and its action type in the parent ActionViewModel.
    /// </summary>
    public class ModbusClientActionDetailView : DetailView
    {
        /// <summary>
        /// Designer container released in Dispose; the null check there allows for it never being
        /// created.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Scrollable hosts Panel, which hosts Table, so the rows scroll as one block when the view
        /// is shorter than the table.
        /// </summary>
        private GarvanexScrollableControl Scrollable;
        private GarvanexPanel Panel;
        private Garvanex.Controls.Layouts.GarvanexTableLayoutPanel Table;
        private GarvanexTextBox _title;
        /// <summary>
        /// Protected rather than private, so a derived view can reach the action type editor.
        /// </summary>
        protected GarvanexIconEditBox _actionType;
        private GarvanexIconEditBox _target;
        private GarvanexTextBox _address;
        private GarvanexTextBox _value;
        private GarvanexLookupEditBox _dataModel;
        /// <summary>
        /// Shown only while the view model's IsSizeApplicable is true; the data type and swap
        /// lookups below follow their own flags.
        /// </summary>
        private GarvanexLookupEditBox _size;
        private GarvanexLookupEditBox _dataType;
        private GarvanexLookupEditBox _swap;

        /// <summary>
        /// Only builds and configures controls; no view model is available until ViewModelBinding
        /// is raised.
        /// </summary>
        public ModbusClientActionDetailView()
        {
            // Must run first, because every line after it reads editors that InitializeComponent
            // creates.
            InitializeComponent();

            // The action type text is also read-only, so this prompt shows until a type is picked
            // with SelectActionTypeCommand.
            _actionType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt =
                Resources.ActionDetailView_BindViewModel_NullValuePrompt;
                
            // All four lookups get the same entry formatting and the same HandleNotInList and
            // HandleEmptyText settings. Keep them aligned when adding another lookup.
            LookupHelpers.DefaultUi(_dataModel.LookUpEdit.Properties);
            LookupHelpers.FormatForLookupEntry(_dataModel.LookUpEdit.Properties);
            // Set on the inner LookUpEdit rather than on Properties, unlike the two helper calls
            // above.
            _dataModel.LookUpEdit.HandleNotInList = true;
            _dataModel.LookUpEdit.HandleEmptyText = true;

            LookupHelpers.DefaultUi(_size.LookUpEdit.Properties);
            LookupHelpers.FormatForLookupEntry(_size.LookUpEdit.Properties);
            _size.LookUpEdit.HandleNotInList = true;
            _size.LookUpEdit.HandleEmptyText = true;

            LookupHelpers.DefaultUi(_dataType.LookUpEdit.Properties);
            LookupHelpers.FormatForLookupEntry(_dataType.LookUpEdit.Properties);
            _dataType.LookUpEdit.HandleEmptyText = true;
            _dataType.LookUpEdit.HandleNotInList = true;

            LookupHelpers.DefaultUi(_swap.LookUpEdit.Properties);
            LookupHelpers.FormatForLookupEntry(_swap.LookUpEdit.Properties);
            _swap.LookUpEdit.HandleEmptyText = true;
            _swap.LookUpEdit.HandleNotInList = true;
            
            // Bindings wait for the ViewModelBinding event, because they need the view model. The
            // constructor only sets up the editors.
            ViewModelBinding += OnViewModelBinding;
        }

        /// <summary>
        /// Each binding, data source and dispose action added here goes into ControlBindings, so
        /// disposing the bindings undoes the whole wiring in one place.
        /// </summary>
        private void OnViewModelBinding(object sender, EventArgs e)
        {
            // This assumes the bound view model is a ModbusClientActionDetailViewModel whose
            // ParentViewModel is an ActionViewModel. Any other type makes these casts throw.
            var viewModel = (ModbusClientActionDetailViewModel)ViewModel;
            
            // Bind ActionType (inherited from ActionViewModel)
            ControlBindings.AddBinding(
                _actionType.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue,
                (ActionViewModel)viewModel.ParentViewModel,
                x => x.ActionType,
                x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter),
                null,
                DataSourceUpdateMode.OnPropertyChanged);
                   
            // Bind command for action type selection
            ControlBindings.AddCommandBinding(
                _actionType.GarvanexIconTextEditButton.SimpleButton,
                ((ActionViewModel)viewModel.ParentViewModel).SelectActionTypeCommand);
            
            // OnPropertyChanged pushes each edit into the view model as it happens, not only when
            // the editor is validated or loses focus.
            ControlBindings.AddBinding(
                _title.Edit,
                x => x.Text,
                viewModel,
                x => x.Title,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // The target text is read-only, as set in InitializeComponent. It changes only through
            // ChangeTargetCommand on the button beside it.
            ControlBindings.BindResourceId(_target.GarvanexIconTextEditButton.IconTextEdit, viewModel, x => x.TargetId);
            // Clicking the button runs ChangeTargetCommand, and the resulting TargetId change
            // flows back into the read-only text through the BindResourceId binding above.
            ControlBindings.AddCommandBinding(
                _target.GarvanexIconTextEditButton.SimpleButton,
                viewModel.ChangeTargetCommand);

            // Binds EditValue rather than Text, unlike the title, with no format or parse
            // delegate.
            ControlBindings.AddBinding(
                _address.Edit,
                x => x.EditValue,
                viewModel,
                x => x.Address,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // Data Model LookupEdit
            _dataModel.LookUpEdit.Properties.DataSource = 
                viewModel.DataModels.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
            
            // Registering this with the bindings means the entry list is detached when the
            // bindings are disposed, not kept by the lookup.
            ControlBindings.Register(new DisposeAction(() =>
            {
                // Runs when ControlBindings is disposed, leaving the lookup with no entries.
                _dataModel.LookUpEdit.Properties.DataSource = null;
            }));

            // The entry list is assigned above before this binding is added, so the lookup already
            // has entries to match when the bound DataModel value first reaches the editor.
            ControlBindings.AddBinding(
                _dataModel.Edit,
                x => x.EditValue,
                viewModel,
                x => x.DataModel,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // Size LookupEdit
            _size.LookUpEdit.Properties.DataSource = 
                viewModel.Sizes.ToLookupEntryList(
                    x => x, 
                    x => x.FormatWith(ByteSizeFormatter.Default));

            // Unlike the enum lookups, the size entries keep the raw size as their value and use
            // ByteSizeFormatter only for the text shown, so the value written back to Size is the
            // raw size.
            ControlBindings.Register(new DisposeAction(() =>
            {
                // Clears the size entries at the same point the other lookups lose theirs.
                _size.LookUpEdit.Properties.DataSource = null;
            }));

            // Bound after the Sizes list is assigned, following the same order as the data model
            // lookup.
            ControlBindings.AddBinding(
                _size.Edit,
                x => x.EditValue,
                viewModel,
                x => x.Size,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // The Size row is visible only while IsSizeApplicable is true. The Data Type and Swap
            // rows below follow their own flags in the same way.
            ControlBindings.AddBinding(
                _size,
                x => x.Visible,
                viewModel,
                x => x.IsSizeApplicable,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // Data Type LookupEdit
            _dataType.LookUpEdit.Properties.DataSource = 
                viewModel.DataTypes.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);

            // The DataType and Swap lists are both set before either edit binding is added below,
            // so each lookup has its entries when its value arrives.
            ControlBindings.Register(new DisposeAction(() =>
            {
                // Cleared with the other lookup lists when the bindings are disposed.
                _dataType.LookUpEdit.Properties.DataSource = null;
            }));

            // Swap LookupEdit
            _swap.LookUpEdit.Properties.DataSource = 
                viewModel.SwapTypes.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);

            // Swap entries are built with the same enum display-name formatter as the data model
            // and data type lookups.
            ControlBindings.Register(new DisposeAction(() =>
            {
                // Cleared with the other lookup lists when the bindings are disposed.
                _swap.LookUpEdit.Properties.DataSource = null;
            }));

            // DataType Edit Binding
            ControlBindings.AddBinding(
                _dataType.Edit, 
                x => x.EditValue, 
                viewModel,
                x => x.DataType,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // DataType Visible Binding
            ControlBindings.AddBinding(
                _dataType, 
                x => x.Visible, 
                viewModel,
                x => x.IsValueTypeApplicable,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // Swap Edit Binding
            ControlBindings.AddBinding(
                _swap.Edit, 
                x => x.EditValue, 
                viewModel,
                x => x.Swap,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // Swap Visible Binding
            ControlBindings.AddBinding(
                _swap, 
                x => x.Visible, 
                viewModel,
                x => x.IsSwapApplicable,
                null, null, DataSourceUpdateMode.OnPropertyChanged);

            // Value Binding
            ControlBindings.AddBinding(
                _value.TextEdit,
                x => x.EditValue,
                viewModel,
                x => x.Value,
                null, null, DataSourceUpdateMode.OnPropertyChanged);
                
            // The keys are the view model property names bound above, each paired with the caption
            // shown on screen. A key that no longer matches its property loses its caption.
            viewModel.FieldNames["Title"] = _title.Caption;
            // The captions come from the designer resources applied in InitializeComponent, so a
            // localized caption reaches the view model unchanged.
            viewModel.FieldNames["Address"] = _address.Caption;
            // Keyed by the bound property name, "DataModel", not by the editor field name.
            viewModel.FieldNames["DataModel"] = _dataModel.Caption;
            // Filled even though the Size row can be hidden, so the caption is present whenever
            // IsSizeApplicable turns it back on.
            viewModel.FieldNames["Size"] = _size.Caption;
            // Keyed as "DataType" to match the DataType binding, not the IsValueTypeApplicable
            // flag that controls the row's visibility.
            viewModel.FieldNames["DataType"] = _dataType.Caption;
            // Filled even though the Swap row can be hidden, so the caption is present whenever
            // IsSwapApplicable turns it back on.
            viewModel.FieldNames["Swap"] = _swap.Caption;
            // The Value key matches the binding on _value.TextEdit above.
            viewModel.FieldNames["Value"] = _value.Caption;
            
            // This is registered after FieldNames is filled, so the error manager attaches to a
            // view model that already holds every caption.
            ControlBindings.Register(new DxPropertyErrorManager(this)
                { DataSource = viewModel });
        }

        /// <summary>
        /// The bindings registered in OnViewModelBinding are not released here; this override only
        /// releases designer components and then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a view that has no designer components to dispose.
            if (disposing && components != null)
            {
                // Runs only when disposing is true, that is from an explicit Dispose call and not
                // from a finalizer.
                components.Dispose();
            }

            // Called in every case, including when components is null or disposing is false, so
            // base cleanup is never skipped.
            base.Dispose(disposing);
        }
        /// <summary>
        /// The table rows run from 0 to 8: action type, title, target, address, data model, size,
        /// data type, swap, value.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusClientActionDetailView));
            this.Scrollable = new Garvanex.Controls.Controls.GarvanexScrollableControl();
            this.Panel = new Garvanex.Controls.Controls.GarvanexPanel();
            this.Table = new Garvanex.Controls.Layouts.GarvanexTableLayoutPanel();
            this._size = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._dataModel = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._value = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._address = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._target = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._title = new Garvanex.Controls.UserControls.GarvanexTextBox();
            this._actionType = new Garvanex.Controls.UserControls.GarvanexIconEditBox();
            this._dataType = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this._swap = new Garvanex.Controls.UserControls.GarvanexLookupEditBox();
            this.Scrollable.Panel.SuspendLayout();
            this.Scrollable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).BeginInit();
            this.Panel.SuspendLayout();
            this.Table.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._value.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._address.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // Scrollable
            // 
            this.Scrollable.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.Scrollable, "Scrollable");
            this.Scrollable.Name = "Scrollable";
            // 
            // Scrollable.Panel
            // 
            this.Scrollable.Panel.Controls.Add(this.Panel);
            // 
            // Panel
            // 
            resources.ApplyResources(this.Panel, "Panel");
            this.Panel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.Panel.ContentImageOffset = new System.Drawing.Point(0, 0);
            this.Panel.Controls.Add(this.Table);
            this.Panel.Name = "Panel";
            // 
            // Table
            // 
            resources.ApplyResources(this.Table, "Table");
            this.Table.Controls.Add(this._size, 0, 5);
            this.Table.Controls.Add(this._dataType, 0, 6);
            this.Table.Controls.Add(this._swap, 0, 7);
            this.Table.Controls.Add(this._dataModel, 0, 4);
            this.Table.Controls.Add(this._value, 0, 8);
            this.Table.Controls.Add(this._address, 0, 3);
            this.Table.Controls.Add(this._target, 0, 2);
            this.Table.Controls.Add(this._title, 0, 1);
            this.Table.Controls.Add(this._actionType, 0, 0);
            this.Table.LineColor = System.Drawing.Color.Empty;
            this.Table.LineWidth = 0F;
            this.Table.Name = "Table";
            // 
            // _size
            // 
            resources.ApplyResources(this._size, "_size");
            this._size.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._size.Name = "_size";
            // 
            // _dataModel
            // 
            resources.ApplyResources(this._dataModel, "_dataModel");
            this._dataModel.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._dataModel.Name = "_dataModel";
            // 
            // _value
            // 
            resources.ApplyResources(this._value, "_value");
            this._value.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._value.Name = "_value";
            // 
            // _address
            // 
            resources.ApplyResources(this._address, "_address");
            this._address.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._address.Name = "_address";
            // 
            // _target
            // 
            resources.ApplyResources(this._target, "_target");
            this._target.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._target.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._target.IconTextEditProperties.Image = null;
            this._target.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Center;
            this._target.IconTextEditProperties.ReadOnly = true;
            this._target.IsButtonVisible = true;
            this._target.Name = "_target";
            // 
            // _title
            // 
            resources.ApplyResources(this._title, "_title");
            this._title.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._title.Name = "_title";
            // 
            // _actionType
            // 
            resources.ApplyResources(this._actionType, "_actionType");
            this._actionType.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._actionType.IconTextEditButtonMaximumSize = new System.Drawing.Size(0, 0);
            this._actionType.IconTextEditProperties.Image = null;
            this._actionType.IconTextEditProperties.ImageHorizontalAlignment = Garvanex.Controls.Editors.CustomIconTextEdit.ImageHorizontalAlignment.Center;
            this._actionType.IconTextEditProperties.ReadOnly = true;
            this._actionType.IsButtonVisible = true;
            this._actionType.Name = "_actionType";
            // 
            // _dataType
            // 
            resources.ApplyResources(this._dataType, "_dataType");
            this._dataType.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._dataType.Name = "_dataType";
            // 
            // _swap
            // 
            resources.ApplyResources(this._swap, "_swap");
            this._swap.EditMaximumSize = new System.Drawing.Size(380, 0);
            this._swap.Name = "_swap";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Scrollable);
            this.Name = "ModbusClientActionDetailView";
            this.Scrollable.Panel.ResumeLayout(false);
            this.Scrollable.Panel.PerformLayout();
            this.Scrollable.ResumeLayout(false);
            this.Scrollable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Panel)).EndInit();
            this.Panel.ResumeLayout(false);
            this.Panel.PerformLayout();
            this.Table.ResumeLayout(false);
            this.Table.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._value.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._address.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._target.IconTextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._title.TextEditProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._actionType.IconTextEditProperties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
