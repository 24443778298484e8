/*
 * Adds the OPC editors below the shared event editors and binds them when a view model is bound.
 * The variable and the value type are display-only. The variable changes through its button
 * command, and the value type's operators fill the operator list. Each parameter box is bound to
 * its own parameter object, which supplies the value, the caption and whether the box is visible.
 * The base page's unbinding handler clears these bindings too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Page of an OPC event: the shared event fields, the variable chosen from the OPC server of the
    /// source client, its value type, the condition and the values it is tested against.
    /// </summary>
    public class OpcClientEventDetailView : DefaultEventDetailView
    {
        private readonly GarvanexIconEditBox _variable;
        private readonly GarvanexTextBox _valueType;
        private readonly GarvanexLookupEditBox2 _operator;
        private readonly GarvanexTextBox _parameter1;
        private readonly GarvanexTextBox _parameter2;

        public OpcClientEventDetailView()
        {
            // Read-only, so a variable is chosen through its button command, not typed in.
            _variable = AddEditor(new GarvanexIconEditBox { Name = "_variable", Caption = Resources.OpcClientActionDetailView_Variable_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _valueType = AddTextBox(Resources.OpcClientActionDetailView_ValueType_Caption);
            _valueType.TextEditProperties.ReadOnly = true;
            // The operator box starts with no list and gets one once a value type is bound.
            _operator = AddLookup(Resources.OpcClientEventDetailView_Operator_Caption, null);
            // Both parameter boxes start without captions; their captions come from the bound
            // parameter objects.
            _parameter1 = AddTextBox(null);
            _parameter2 = AddTextBox(null);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (OpcClientEventDetailViewModel)ViewModel;
            // One-way, so VariableId is shown but never written from this box.
            ControlBindings.AddOneWayBinding(_variable.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel, x => x.VariableId);
            ControlBindings.AddCommandBinding(_variable.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectVariableIdCommand);
            // The value type is shown by its display name and cannot be edited.
            ControlBindings.AddOneWayBinding(_valueType.TextEdit, x => x.EditValue, viewModel, x => x.ValueType, x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
            // The operators offered follow the variable's value type.
            ControlBindings.AddActionBinding(this, viewModel, x => x.ValueType, (view, value) => _operator.LookUpEdit.Properties.DataSource = value.Operators.ToLookupEntryList(Globals.Formatters.EnumDisplayNameFormatter));
            // The operator is written back as soon as the selection changes, not when the box is
            // left.
            ControlBindings.AddBinding(_operator.LookUpEdit, x => x.EditValue, viewModel, x => x.Operator, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            // Both boxes get the same three bindings: the value is two-way, while the caption and
            // visibility are one-way from the parameter. Parameter1 and Parameter2 are read once
            // here, so the bindings follow those objects for as long as the view model stays
            // bound.
            foreach (var (box, parameter) in new[] { (_parameter1, viewModel.Parameter1), (_parameter2, viewModel.Parameter2) })
            {
                ControlBindings.AddBinding(box.TextEdit, x => x.EditValue, parameter, x => x.Value, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
                ControlBindings.AddOneWayBinding(box.CaptionLabel, x => x.Text, parameter, x => x.Caption);
                ControlBindings.AddOneWayBinding(box, x => x.Visible, parameter, x => x.IsVisible);
            }
            // Validation messages for VariableId and Operator use these editors' captions as field
            // names.
            viewModel.FieldNames[nameof(viewModel.VariableId)] = _variable.Caption;
            viewModel.FieldNames[nameof(viewModel.Operator)] = _operator.Caption;
        }
    }
}
