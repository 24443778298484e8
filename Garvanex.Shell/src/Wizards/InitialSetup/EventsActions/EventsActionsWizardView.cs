/*
 * Builds the events-actions wizard dialog: three equal columns for the events, actions and rules
 * lists. The add and remove rule buttons and the configurator check box sit in the left command
 * area. Setting ViewModel hands each list its own grid view model and rebinds the buttons and
 * check box to the wizard view model's commands and flag. Setting it to null clears the lists and
 * leaves no bindings.
 */
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Wizards.EventActionRules;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.EventsActions
{
    /// <summary>
    /// The events-actions wizard's dialog: the events and the actions of the system (the lists of the rule
    /// configurator), the rules made from them, and whether the configurator opens afterwards.
    /// </summary>
    public class EventsActionsWizardView : DialogControlBase, IDialogView
    {
        private readonly EventsView _eventsView = new EventsView { Dock = DockStyle.Fill, Name = "_eventsView" };
        private readonly ActionsView _actionsView = new ActionsView { Dock = DockStyle.Fill, Name = "_actionsView" };
        private readonly RulesView _rulesView = new RulesView { Dock = DockStyle.Fill, Name = "_rulesView" };
        private readonly GarvanexSimpleButton _addRule = new GarvanexSimpleButton { Name = "_addRule", Text = Resources.EventsActionsWizardView_AddRule_Text, AutoSize = true };
        private readonly GarvanexSimpleButton _removeRule = new GarvanexSimpleButton { Name = "_removeRule", Text = Resources.EventsActionsWizardView_RemoveRule_Text, AutoSize = true };
        private readonly GarvanexCheckBox _isOpenConfigurator = new GarvanexCheckBox { Name = "_isOpenConfigurator", Width = 360 };
        private EventsActionsWizardViewModel _viewModel;

        public EventsActionsWizardView()
        {
            var lists = new GarvanexTableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 1, Name = "_lists" };
            // Three columns of 33.3 percent each share the width equally.
            for (var i = 0; i < 3; i++)
            {
                lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            }

            lists.Controls.Add(_eventsView, 0, 0);
            lists.Controls.Add(_actionsView, 1, 0);
            lists.Controls.Add(_rulesView, 2, 0);
            // The lists table fills the base dialog's panel.
            Panel.Controls.Add(lists);
            _isOpenConfigurator.CheckEdit.Properties.Caption = Resources.EventsActionsWizardView_IsOpenConfigurator_Caption;
            var commands = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, Name = "_commands" };
            commands.Controls.Add(_addRule);
            commands.Controls.Add(_removeRule);
            commands.Controls.Add(_isOpenConfigurator);
            LeftCommandPanel.Controls.Add(commands);
            Size = new System.Drawing.Size(900, 480);
        }

        public EventsActionsWizardViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                // Each list receives its own sub view model, or null when the wizard view model is
                // cleared.
                _eventsView.ViewModel = value?.EventsViewModel;
                _actionsView.ViewModel = value?.ActionsViewModel;
                _rulesView.ViewModel = value?.RulesViewModel;
                // Old bindings are removed before new ones are added, so a replaced view model is
                // no longer driven by these controls.
                ControlBindings.Clear();
                if (value == null)
                {
                    return;
                }

                // The base dialog's OK and Cancel buttons run the view model's commands.
                ControlBindings.AddCommandBinding(_okButton, value.OkCommand);
                ControlBindings.AddCommandBinding(_cancelButton, value.CancelCommand);
                ControlBindings.AddCommandBinding(_addRule, value.AddRuleCommand);
                ControlBindings.AddCommandBinding(_removeRule, value.RemoveRuleCommand);
                // Two-way: the check box's value and IsOpenConfigurator follow each other.
                ControlBindings.AddBinding(_isOpenConfigurator.CheckEdit, x => x.EditValue, value, x => x.IsOpenConfigurator);
            }
        }

        object IView.ViewModel
        {
            get => ViewModel;
            // The cast throws if the value is not an EventsActionsWizardViewModel; null passes
            // through and clears the view.
            set => ViewModel = (EventsActionsWizardViewModel)value;
        }

        IDialogViewModel IDialogView.DialogViewModel => ViewModel;

        // OK and Cancel go through their command bindings.
        IButtonControl IDialogView.AcceptButton => null;

        IButtonControl IDialogView.CancelButton => null;
    }
}
