/*
 * Builds the page for one found server's parameters: a selected check box and title and port text
 * boxes bound to FoundServerParametersViewModel. The page's Enabled state follows IsServerChosen
 * one way, so all three editors turn off together.
 */
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Pages.ServerParameters
{
    /// <summary>
    /// Page view of <see cref="FoundServerParametersViewModel"/>.
    /// </summary>
    public class FoundServerParametersView : EditorPageView
    {
        public FoundServerParametersView()
        {
            var isSelected = AddCheckBox(Resources.FoundServerParametersView_IsSelected_Caption);
            var title = AddTextBox(Resources.FoundServerParametersView_Title_Caption);
            var port = AddTextBox(Resources.FoundServerParametersView_Port_Caption);

            ViewModelBinding += (s, e) =>
            {
                // The ViewModel assigned to this view must be a FoundServerParametersViewModel, or
                // this cast throws when binding starts.
                var model = (FoundServerParametersViewModel)ViewModel;
                ControlBindings.AddBinding(isSelected.CheckEdit, x => x.EditValue, model, x => x.IsSelected);
                ControlBindings.AddBinding(title.TextEdit, x => x.EditValue, model, x => x.Title);
                ControlBindings.AddBinding(port.TextEdit, x => x.EditValue, model, x => x.Port);
                ControlBindings.AddOneWayBinding(this, x => x.Enabled, model, x => x.IsServerChosen);
            };
        }
    }
}
