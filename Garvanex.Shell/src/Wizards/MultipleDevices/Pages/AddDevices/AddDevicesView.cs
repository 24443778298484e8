/*
 * Builds the add-devices page: a count box, model and server lookups filled from the view model's
 * two lists, and Add and Remove buttons. Once view-model binding starts, the boxes' edit values
 * are tied to Count, ModelId and ServerId, and the buttons to AddCommand and RemoveCommand.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.AddDevices
{
    /// <summary>
    /// Page view of <see cref="AddDevicesViewModel"/>.
    /// </summary>
    public class AddDevicesView : EditorPageView
    {
        public AddDevicesView(AddDevicesViewModel viewModel)
        {
            var count = AddTextBox(Resources.AddDevicesView_Count_Caption);
            var model = AddLookup(Resources.AddDevicesView_Model_Caption, viewModel.Models);
            var server = AddLookup(Resources.AddDevicesView_Server_Caption, viewModel.Servers);
            var add = AddButton(Resources.AddDevicesView_Add_Text);
            var remove = AddButton(Resources.AddDevicesView_Remove_Text);

            // The handler is attached before ViewModel is assigned below, so it is already
            // registered when that assignment happens.
            ViewModelBinding += (s, e) =>
            {
                ControlBindings.AddBinding(count.TextEdit, x => x.EditValue, viewModel, x => x.Count);
                ControlBindings.AddBinding(model.LookUpEdit, x => x.EditValue, viewModel, x => x.ModelId);
                ControlBindings.AddBinding(server.LookUpEdit, x => x.EditValue, viewModel, x => x.ServerId);
                ControlBindings.AddCommandBinding(add, viewModel.AddCommand);
                ControlBindings.AddCommandBinding(remove, viewModel.RemoveCommand);
            };
            ViewModel = viewModel;
        }
    }
}
