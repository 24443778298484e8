/*
 * Builds the editor screen for one bookmark escalation rule and wires it to its view model. The
 * constructor lays out the controls, sets the day suffix in the delay mask and the allowed delay
 * range, and gives all four lookups the same setup. The data bindings are made only when the
 * ViewModelBinding event fires. That handler casts ViewModel, fills the lookups from the view
 * model's enum lists, binds each editor and checkbox, and maps property names to on-screen
 * captions in FieldNames. It then registers a DxPropertyErrorManager over the view model.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Mask;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Helpers;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Helpers;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.BookmarkEscalationRule
{
    public partial class BookmarkEscalationRuleDetailView : DetailView
    {
        public BookmarkEscalationRuleDetailView()
        {
            InitializeComponent();

            // No view model exists yet at construction, so every binding waits until this event
            // fires.
            ViewModelBinding += OnViewModelBinding;

            // This replaces the day suffix the layout code put into the mask. The quotes make the
            // suffix a literal, so the day count is followed by the formatter's abbreviation and
            // then hours:minutes:seconds.
            _escalationDelay.Properties.MaskSettings.MaskExpression = "d'"
                                                                    + FormatterCollection.TimeSpanFormatDayAbbreviation
                                                                    + "'hh:mm:ss";

            // Each lookup gets the default look, lookup-entry formatting, and handling for empty
            // text and values that are not in the list.
            _filterSeverity.Properties.DefaultUi();
            _filterSeverity.Properties.FormatForLookupEntry();
            _filterSeverity.HandleEmptyText = true;
            _filterSeverity.HandleNotInList = true;

            _filterState.Properties.DefaultUi();
            _filterState.Properties.FormatForLookupEntry();
            _filterState.HandleEmptyText = true;
            _filterState.HandleNotInList = true;

            _updateState.Properties.DefaultUi();
            _updateState.Properties.FormatForLookupEntry();
            _updateState.HandleEmptyText = true;
            _updateState.HandleNotInList = true;

            _updateSeverity.Properties.DefaultUi();
            _updateSeverity.Properties.FormatForLookupEntry();
            _updateSeverity.HandleEmptyText = true;
            _updateSeverity.HandleNotInList = true;

            _updateState.Properties.DefaultUi();
            _updateState.Properties.FormatForLookupEntry();
            _updateState.HandleEmptyText = true;
            _updateState.HandleNotInList = true;

            // With the layout's MinValue of zero and negative values turned off, the delay is
            // limited to between zero and 90 days.
            _escalationDelay.Properties.MaxValue = TimeSpan.FromDays(90);
        }

        private void OnViewModelBinding(object sender, EventArgs e) 
        {
            // This cast throws InvalidCastException if the bound view model is of any other type.
            BookmarkEscalationRuleDetailViewModel vm = (BookmarkEscalationRuleDetailViewModel)ViewModel;
            // Each enum value in Severities becomes a lookup entry keyed by the value itself and
            // shown by its display name. The severity filter and severity action lookups share
            // this source.
            ControlBindings.AddNotifyPropertyChangedBinding(_filterSeverity.Properties,
                x => x.DataSource,
                vm, x => x.Severities,
                x => x.ToLookupEntryList(s => s, s => s.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)));

            // Both state lookups draw from BookmarkStates, converted the same way as the
            // severities.
            ControlBindings.AddNotifyPropertyChangedBinding(_filterState.Properties,
                x => x.DataSource,
                vm, x => x.BookmarkStates,
                x => x.ToLookupEntryList(s => s, s => s.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)));

            ControlBindings.AddNotifyPropertyChangedBinding(_updateSeverity.Properties,
                x => x.DataSource,
                vm, x => x.Severities,
                x => x.ToLookupEntryList(s => s, s => s.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)));

            ControlBindings.AddNotifyPropertyChangedBinding(_updateState.Properties,
                x => x.DataSource,
                vm, x => x.BookmarkStates,
                x => x.ToLookupEntryList(s => s, s => s.FormatWith(Globals.Formatters.EnumDisplayNameFormatter)));

            ControlBindings.AddBinding(_title.TextEdit,
                x => x.Text,
                vm, x => x.Title);

            ControlBindings.AddBinding(_enabled.Edit,
                x => x.EditValue,
                vm, x => x.IsEnabled);

            // The resource id box is read-only, so it changes only through the button command
            // bound below. The button stays disabled while that command runs.
            ControlBindings.BindResourceId(_resourceId.GarvanexIconTextEditButton.IconTextEdit,
                vm,
                x => x.ResourceId);

            ControlBindings.AddCommandBinding(_resourceId.GarvanexIconTextEditButton.SimpleButton,
                vm.SelectResourceIdCommand,
                BindingOptions.DisableWhileExecuting);

            ControlBindings.AddBinding(_effectiveDate,
                x => x.EditValue,
                vm, x => x.BeginTime);

            // Filter
            ControlBindings.AddOneWayBinding(_filterErrorHolder,
                x => x.EditValue,
                vm, x => x.IsFilterSet);

            // The wrapper's checkbox and the lookup inside it bind to separate properties: whether
            // the severity filter is used, and which severity it matches.
            ControlBindings.AddBinding(_filterSeverityWrapper.CheckEdit,
                x => x.EditValue,
                vm, x => x.IsFilterSeverity);

            ControlBindings.AddBinding(_filterSeverity,
                x => x.EditValue,
                vm, x => x.FilterSeverity);

            ControlBindings.AddBinding(_filterStateWrapper.CheckEdit,
                x => x.EditValue,
                vm, x => x.IsFilterState);

            ControlBindings.AddBinding(_filterState,
                x => x.EditValue,
                vm, x => x.FilterState);

            // The escalation delay binds to Timeout in both directions, within the range set in
            // the constructor.
            ControlBindings.AddBinding(_escalationDelay,
                x => x.EditValue,
                vm, x => x.Timeout);

            // Actions
            ControlBindings.AddOneWayBinding(_actionsErrorHolder,
                x => x.EditValue,
                vm, x => x.IsActionSet);

            // The action rows follow the filter pattern, each checkbox flag bound apart from the
            // value it turns on.
            ControlBindings.AddBinding(_updateSeverityWrapper.CheckEdit,
                x => x.EditValue,
                vm, x => x.IsUpdateSeverity);

            ControlBindings.AddBinding(_updateSeverity,
                x => x.EditValue,
                vm, x => x.ActionSeverity);

            ControlBindings.AddBinding(_updateStateWrapper.CheckEdit,
                x => x.EditValue,
                vm, x => x.IsUpdateState);

            ControlBindings.AddBinding(_updateState,
                x => x.EditValue,
                vm, x => x.ActionState);

            // The comment checkbox binds to AddComment and the memo text binds to ActionComment.
            ControlBindings.AddBinding(_addCommentWrapper.CheckEdit,
                x => x.EditValue,
                vm, x => x.AddComment);

            ControlBindings.AddBinding(_comment,
                x => x.EditValue,
                vm, x => x.ActionComment);

            // Keys must match the view model's property names exactly, because the strings link
            // each property to the caption a user sees.
            vm.FieldNames["Title"] = _title.Caption;
            vm.FieldNames["IsEnabled"] = _enabled.Caption;
            vm.FieldNames["ResourceId"] = _resourceId.Caption;
            vm.FieldNames["BeginTime"] = _effectiveDateWrapper.Caption;
            vm.FieldNames["FilterSeverity"] = _filterSeverityWrapper.Caption;
            vm.FieldNames["FilterState"] = _filterStateWrapper.Caption;
            vm.FieldNames["Timeout"] = _escalationDelayWrapper.Caption;
            vm.FieldNames["ActionSeverity"] = _updateSeverityWrapper.Caption;
            vm.FieldNames["ActionState"] = _updateStateWrapper.Caption;
            vm.FieldNames["ActionComment"] = _addCommentWrapper.Caption;
            // The group flags have no editor caption, so their label text is used instead.
            vm.FieldNames["IsFilterSet"] = _filterLabel.Text;
            vm.FieldNames["IsActionSet"] = _actionsLabel.Text;

            // Registered last, after every binding and caption entry is in place, with the view
            // model as its data source.
            ControlBindings.Register(new Garvanex.Controls.Helpers.DxPropertyErrorManager(this) { DataSource = ViewModel });
        }
    }
}
