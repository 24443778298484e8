/*
 * Builds the wizard page that adds and removes device copies. It has a read-only source name, a
 * count box, and Add and Remove buttons, all bound to the AddDevicesViewModel passed to the
 * constructor.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.CopyDevices.Pages.AddDevices
{
    /// <summary>
    /// Page view of <see cref="AddDevicesViewModel"/>.
    /// </summary>
    public class AddDevicesView : EditorPageView
    {
        public AddDevicesView(AddDevicesViewModel viewModel)
        {
            var source = AddTextBox(Resources.CopyDeviceView_Source_Caption);
            // The source name is only shown, so its box is read-only and its binding below runs
            // one way.
            source.TextEdit.Properties.ReadOnly = true;
            var count = AddTextBox(Resources.CopyDeviceView_Count_Caption);
            var add = AddButton(Resources.AddDevicesView_Add_Text);
            var remove = AddButton(Resources.AddDevicesView_Remove_Text);

            // The handler is subscribed before ViewModel is assigned at the end of the
            // constructor, and it binds to the captured viewModel parameter.
            ViewModelBinding += (s, e) =>
            {
                ControlBindings.AddOneWayBinding(source.TextEdit, x => x.EditValue, viewModel, x => x.SourceName);
                // Count is bound both ways, so the typed value goes back to the view model's
                // Count.
                ControlBindings.AddBinding(count.TextEdit, x => x.EditValue, viewModel, x => x.Count);
                ControlBindings.AddCommandBinding(add, viewModel.AddCommand);
                ControlBindings.AddCommandBinding(remove, viewModel.RemoveCommand);
            };
            ViewModel = viewModel;
        }
    }
}
