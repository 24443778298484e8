/*
 * Lays out the device parameter page as four caption-and-text-box rows followed by Apply and
 * Cancel buttons. The controls are tied to the page's view model only once a view model is bound.
 * Host, port, user name and password are two-way bindings, and the buttons run the view model's
 * commands. The whole page is enabled only while the grid has a selection.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Page view of a <see cref="DeviceParametersPageViewModel{TItem}"/>.
    /// </summary>
    public abstract class DeviceParametersPageView<TItem> : EditorPageView where TItem : IDeviceConnectionItem
    {
        protected DeviceParametersPageView()
        {
            var host = AddTextBox(Resources.DeviceParametersView_Host_Caption);
            var port = AddTextBox(Resources.DeviceParametersView_Port_Caption);
            var username = AddTextBox(Resources.DeviceParametersView_Username_Caption);
            var password = AddTextBox(Resources.DeviceParametersView_Password_Caption);
            // Masks the password as it is typed; the bound EditValue is still the text the user
            // entered.
            password.TextEdit.Properties.UseSystemPasswordChar = true;
            var apply = AddButton(Resources.DeviceParametersView_Apply_Text);
            var cancel = AddButton(Resources.DeviceParametersView_Cancel_Text);

            ViewModelBinding += (s, e) =>
            {
                // The cast throws if the bound view model is not a DeviceParametersPageViewModel
                // of the same item type.
                var model = (DeviceParametersPageViewModel<TItem>)ViewModel;
                ControlBindings.AddBinding(host.TextEdit, x => x.EditValue, model, x => x.Host);
                ControlBindings.AddBinding(port.TextEdit, x => x.EditValue, model, x => x.Port);
                ControlBindings.AddBinding(username.TextEdit, x => x.EditValue, model, x => x.Username);
                ControlBindings.AddBinding(password.TextEdit, x => x.EditValue, model, x => x.Password);
                ControlBindings.AddCommandBinding(apply, model.ApplyCommand);
                ControlBindings.AddCommandBinding(cancel, model.CancelCommand);
                // With no device selected there is nothing to edit.
                ControlBindings.AddOneWayBinding(this, x => x.Enabled, model, x => x.HasSelection);
            };
        }
    }
}
