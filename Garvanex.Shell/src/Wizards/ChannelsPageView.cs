/*
 * Base page view for editing a channel name. It has a text box and Apply and Cancel buttons, bound
 * to the ChannelsPageViewModel passed to the constructor.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards
{
    /// <summary>
    /// Page view of a <see cref="ChannelsPageViewModel"/>.
    /// </summary>
    public abstract class ChannelsPageView : EditorPageView
    {
        protected ChannelsPageView(ChannelsPageViewModel viewModel)
        {
            var channelName = AddTextBox(Resources.ChannelsView_ChannelName_Caption);
            var apply = AddButton(Resources.ChannelsView_Apply_Text);
            var cancel = AddButton(Resources.ChannelsView_Cancel_Text);

            // The handler is subscribed before ViewModel is set at the end of the constructor. It
            // binds to the captured viewModel parameter, not to the ViewModel property.
            ViewModelBinding += (s, e) =>
            {
                ControlBindings.AddBinding(channelName.TextEdit, x => x.EditValue, viewModel, x => x.ChannelName);
                ControlBindings.AddCommandBinding(apply, viewModel.ApplyCommand);
                ControlBindings.AddCommandBinding(cancel, viewModel.CancelCommand);
                // The whole page is enabled only while IsSingle is true, and this binding runs one
                // way, from the view model to the page.
                ControlBindings.AddOneWayBinding(this, x => x.Enabled, viewModel, x => x.IsSingle);
            };
            ViewModel = viewModel;
        }
    }
}
