/*
 * Edits a Modbus client event: the constructor sets up the five lookup editors, and each time a
 * view model is attached every control is bound to its properties, commands and lookup lists.
 * Binding and unbinding are driven by the base view's ViewModelBinding and ViewModelUnbinding
 * events. Everything added to ControlBindings while binding, including the data-source resets and
 * the error manager, goes through that one collection, and ControlBindings.Clear is the only
 * teardown step. The event type and its selection command come from the parent view model, while
 * the other fields, including the two parameter sub-models, come from the event's own view model,
 * whose flags also decide which optional rows are visible.
 */
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using CentralServer;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Garvanex.Controls.Helpers;
using System.Drawing;

namespace Garvanex.Shell.Views.DetailViews.Event;

public partial class ModbusClientEventDetailView : GarvanexXtraView
{
    public ModbusClientEventDetailView()
    {
        InitializeComponent();
        // The designer makes this editor read-only, so this prompt is the text shown while no
        // event type is set.
        _eventType.GarvanexIconTextEditButton.IconTextEdit.Properties.NullValuePrompt = Properties.Resources.EventDetailView_BindViewModel_NullValuePrompt;

        // All five lookups get the same two helper calls and the same two flags, so they behave
        // alike on empty text and on values not found in their lists.
        LookupHelpers.DefaultUi(_dataModel.LookUpEdit.Properties);
        LookupHelpers.FormatForLookupEntry(_dataModel.LookUpEdit.Properties);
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
        
        LookupHelpers.DefaultUi(_operator.LookUpEdit.Properties);
        LookupHelpers.FormatForLookupEntry(_operator.LookUpEdit.Properties);
        _operator.LookUpEdit.HandleEmptyText = true;
        _operator.LookUpEdit.HandleNotInList = true;

        // These are subscribed once in the constructor, so the binding handler runs again each
        // time a new view model is attached.
        ViewModelBinding += View_ViewModelBinding;
        ViewModelUnbinding += View_ViewModelUnbinding;
    }

    private void View_ViewModelBinding(object sender, EventArgs e)
    {
        // A direct cast, so attaching any other view model type throws InvalidCastException here.
        ModbusClientEventDetailViewModel viewModel = (ModbusClientEventDetailViewModel)ViewModel;       

        // Event type belongs to the parent view model and is shown through the enum display-name
        // formatter.
        ControlBindings.AddBinding(_eventType.GarvanexIconTextEditButton.IconTextEdit,
            x => x.EditValue,
            viewModel.ParentViewModel,
            x => x.EventType,
            x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter), dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // The button is bound to the command only while the control is enabled.
            ControlBindings.AddCommandBinding(_eventType.GarvanexIconTextEditButton.SimpleButton, viewModel.ParentViewModel.SelectEventTypeCommand, BindingOptions.OnlyBindOnControlEnabled);

        ControlBindings.AddBinding(_title.TextEdit, x => x.EditValue, viewModel,
            m => m.Title, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        // This is one-way, so the source is changed only through ChangeSourceCommand. For example,
        // a SourceId of 0 shows the None resource text, and 42 shows the resource display name for
        // 42.
        ControlBindings.AddOneWayBinding(_source.GarvanexIconTextEditButton.IconTextEdit,
                x => x.EditValue, viewModel,
                x => x.SourceId,
                x => x == default(int) ? Properties.Resources.None : x.FormatWith(Globals.Formatters.ResourceDisplayNameFormatter));

        // This uses the same zero test as the text binding, so an unset source shows no icon. Any
        // other id gets a 16-pixel image chosen from the session cache's resource type.
        ControlBindings.AddOneWayNotifyPropertyChangedBinding(_source.GarvanexIconTextEditButton.IconTextEdit,
            x => x.Image,
            viewModel,
            x => x.SourceId,
            x => x != default(int) ? ImageHelper.GetImage16(x.GetResourceImageType(Globals.CurrentSession.DataReader.Cache)) : null);
        ControlBindings.AddCommandBinding(_source.GarvanexIconTextEditButton.SimpleButton, viewModel.ChangeSourceCommand, BindingOptions.OnlyBindOnControlEnabled);

        ControlBindings.AddBinding(_address.Edit, x => x.EditValue, viewModel, x => x.Address, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        //Data models
        _dataModel.LookUpEdit.Properties.DataSource = viewModel.DataModels.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
        // The reset is registered with the bindings so the lookup's list reference is dropped
        // along with the rest of the bindings.
        ControlBindings.Register(new DisposeAction(() => { _dataModel.LookUpEdit.Properties.DataSource = null; }));
        ControlBindings.AddBinding(_dataModel.Edit, x => x.EditValue, viewModel, x => x.DataModel, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
     
        // Each size is its own key and is shown through ByteSizeFormatter.
        _size.LookUpEdit.Properties.DataSource = viewModel.Sizes.ToLookupEntryList(x => x, x => x.FormatWith(ByteSizeFormatter.Default));
        ControlBindings.Register(new DisposeAction(() => { _size.LookUpEdit.Properties.DataSource = null; }));
        ControlBindings.AddBinding(_size.Edit, x => x.EditValue, viewModel, x => x.Size, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        // The row hides whenever IsSizeApplicable is false.
        ControlBindings.AddBinding(_size, x => x.Visible, viewModel, x => x.IsSizeApplicable, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        // The data sources for data type and swap are filled before their EditValue bindings, so
        // each lookup already holds its list when the current value arrives.
        _dataType.LookUpEdit.Properties.DataSource = viewModel.DataTypes.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
        ControlBindings.Register(new DisposeAction(() => { _dataType.LookUpEdit.Properties.DataSource = null; }));

        _swap.LookUpEdit.Properties.DataSource = viewModel.SwapTypes.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
        ControlBindings.Register(new DisposeAction(() => { _swap.LookUpEdit.Properties.DataSource = null; }));

        ControlBindings.AddBinding(_dataType.Edit, x => x.EditValue, viewModel, x => x.DataType, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        // Visibility follows IsValueTypeApplicable, not a property named after data type.
        ControlBindings.AddBinding(_dataType, x => x.Visible, viewModel, x => x.IsValueTypeApplicable, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        ControlBindings.AddBinding(_swap.Edit, x => x.EditValue, viewModel, x => x.Swap, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        ControlBindings.AddBinding(_swap, x => x.Visible, viewModel, x => x.IsSwapApplicable, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        // ConditionOperators
        _operator.LookUpEdit.Properties.DataSource = viewModel.Operators.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter);
        // Operator is bound on LookUpEdit itself, while the other lookups bind through Edit.
        ControlBindings.AddBinding(_operator.LookUpEdit, x => x.EditValue, viewModel, x => x.Operator, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        //Parameters

        ControlBindings.AddBinding(_parameter1.TextEdit, x => x.EditValue, viewModel.Parameter1, x => x.Value, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        // Caption and description are bound as well as the value, so the parameter's labels follow
        // the sub-model when it changes them.
        ControlBindings.AddBinding(_parameter1.CaptionLabel, x => x.Text, viewModel.Parameter1, x => x.Caption, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        ControlBindings.AddBinding(_parameter1.DescriptionLabel, x => x.Text, viewModel.Parameter1, x => x.Description, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        // The whole parameter row shows or hides with the sub-model's IsVisible.
        ControlBindings.AddBinding(_parameter1, x => x.Visible, viewModel.Parameter1, x => x.IsVisible, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        // Parameter2 is wired exactly like Parameter1.
        ControlBindings.AddBinding(_parameter2.TextEdit, x => x.EditValue, viewModel.Parameter2, x => x.Value, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        ControlBindings.AddBinding(_parameter2.CaptionLabel, x => x.Text, viewModel.Parameter2, x => x.Caption, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        ControlBindings.AddBinding(_parameter2.DescriptionLabel, x => x.Text, viewModel.Parameter2, x => x.Description, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
        ControlBindings.AddBinding(_parameter2, x => x.Visible, viewModel.Parameter2, x => x.IsVisible, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);

        // Five property names are mapped to the captions shown on screen, so the view model can
        // refer to these fields by their visible labels.
        viewModel.FieldNames[nameof(viewModel.Title)] = _title.Caption;
        viewModel.FieldNames[nameof(viewModel.Address)] = _address.Caption;
        viewModel.FieldNames[nameof(viewModel.Size)] = _size.Caption;
        viewModel.FieldNames[nameof(viewModel.DataType)] = _dataType.Caption;
        viewModel.FieldNames[nameof(viewModel.Swap)] = _swap.Caption;        

        // This is registered last, with the whole view model as its source, so it is held in
        // ControlBindings with every binding above.
        ControlBindings.Register(new DxPropertyErrorManager(this)
        {
            DataSource = ViewModel
        });
    }

    private void View_ViewModelUnbinding(object sender, EventArgs e)
    {
        // Clearing ControlBindings removes everything the binding handler registered, so the next
        // view model starts from unbound controls.
        ControlBindings.Clear();
    }
}
