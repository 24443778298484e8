/*
 * Adds the OPC variable, its value type and a value box to the shared action page. The variable
 * and type are only displayed, one way, and the variable changes only through
 * SelectVariableIdCommand. The value box is bound to Parameter1, which also supplies its caption
 * and whether it is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Page of an OPC write action: the shared action fields, the variable chosen from the OPC
    /// server of the target client, its value type and the value to write.
    /// </summary>
    public class OpcClientActionDetailView : DefaultActionDetailView
    {
        private readonly GarvanexIconEditBox _variable;
        private readonly GarvanexTextBox _valueType;
        private readonly GarvanexTextBox _value;

        public OpcClientActionDetailView()
        {
            _variable = AddEditor(new GarvanexIconEditBox { Name = "_variable", Caption = Resources.OpcClientActionDetailView_Variable_Caption, IsButtonVisible = true, ReadOnly = true, EditMaximumSize = new Size(380, 0) });
            _valueType = AddTextBox(Resources.OpcClientActionDetailView_ValueType_Caption);
            _valueType.TextEditProperties.ReadOnly = true;
            // Created without a caption, because its label text comes from Parameter1.Caption in
            // the binding handler.
            _value = AddTextBox(null);
            ViewModelBinding += OnViewModelBinding;
        }

        private void OnViewModelBinding(object sender, EventArgs e)
        {
            var viewModel = (OpcClientActionDetailViewModel)ViewModel;
            ControlBindings.AddOneWayBinding(_variable.GarvanexIconTextEditButton.IconTextEdit, x => x.EditValue, viewModel, x => x.VariableId);
            ControlBindings.AddCommandBinding(_variable.GarvanexIconTextEditButton.SimpleButton, viewModel.SelectVariableIdCommand);
            ControlBindings.AddOneWayBinding(_valueType.TextEdit, x => x.EditValue, viewModel, x => x.ValueType, x => x.FormatWith(Globals.Formatters.EnumDisplayNameFormatter));
            // Writes go to Parameter1.Value rather than to a property of the page view model, and
            // they are pushed on every change.
            ControlBindings.AddBinding(_value.TextEdit, x => x.EditValue, viewModel.Parameter1, x => x.Value, dataSourceUpdateMode: DataSourceUpdateMode.OnPropertyChanged);
            ControlBindings.AddOneWayBinding(_value.CaptionLabel, x => x.Text, viewModel.Parameter1, x => x.Caption);
            // The whole box, label included, is hidden while Parameter1.IsVisible is false.
            ControlBindings.AddOneWayBinding(_value, x => x.Visible, viewModel.Parameter1, x => x.IsVisible);
            viewModel.FieldNames[nameof(viewModel.VariableId)] = _variable.Caption;
        }
    }
}
