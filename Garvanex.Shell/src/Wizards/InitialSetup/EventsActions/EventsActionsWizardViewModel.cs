/*
 * Runs the events-actions wizard. At construction it loads every event and action from the
 * session's data reader into lists sorted by title, and starts with no rules. Adding a rule joins
 * the current event and current action into a new EventActionRule for the connected server;
 * removing drops the current rule. OK writes the server, if it is missing, and every rule made
 * here into the wizard's data set. It then records the configurator choice in the dialog result
 * and closes with true.
 */
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Wizards.EventActionRules;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.EventsActions
{
    /// <summary>
    /// The events-actions wizard: rules of the server the session is connected to, each joining a chosen event to
    /// a chosen action. OK puts the new rules into the wizard's data set (with the server they belong to) and tells
    /// whether the rule configurator is to open afterwards.
    /// </summary>
    public class EventsActionsWizardViewModel : DialogViewModel
    {
        private bool _isOpenConfigurator;

        public EventsActionsWizardViewModel(CsObjectDataSet dataSet)
        {
            DataSet = dataSet;
            Caption = Resources.EventsActionsWizardViewModel_Caption;
            // Set here so that OK can cast Result to this type when it stores IsOpenConfigurator.
            Result = new EventActionsWizardViewDialogResult();
            var reader = Globals.CurrentSession.DataReader;
            EventsViewModel = new BaseGridViewModel<EventGridItem>(new BindingList<EventGridItem>(
                reader.GetData<CentralServer.Event>().Values.OrderBy(x => x.Title).Select(x => new EventGridItem(x)).ToList()));
            ActionsViewModel = new BaseGridViewModel<ActionGridItem>(new BindingList<ActionGridItem>(
                reader.GetData<CentralServer.Action>().Values.OrderBy(x => x.Title).Select(x => new ActionGridItem(x)).ToList()));
            RulesViewModel = new BaseGridViewModel<RuleGridItem>(new BindingList<RuleGridItem>());
            // Any change of the current item in one of the three lists re-evaluates which commands
            // are enabled.
            EventsViewModel.CurrentChanged += (s, e) => NotifyCommands();
            ActionsViewModel.CurrentChanged += (s, e) => NotifyCommands();
            RulesViewModel.CurrentChanged += (s, e) => NotifyCommands();

            // Enabled only when there is both a current event and a current action.
            AddRuleCommand = new HardCommand(ExecuteAddRuleCommand, () => EventsViewModel.Current != null && ActionsViewModel.Current != null);
            // Removes the rule that is current in the rules list, and is enabled only while one
            // is.
            RemoveRuleCommand = new HardCommand(() => RulesViewModel.Items.Remove(RulesViewModel.Current), () => RulesViewModel.Current != null);
            OkCommand = new HardCommand(ExecuteOkCommand);
            CancelCommand = new HardCommand(() => Close(false));
        }

        public CsObjectDataSet DataSet { get; }

        public BaseGridViewModel<EventGridItem> EventsViewModel { get; }

        public BaseGridViewModel<ActionGridItem> ActionsViewModel { get; }

        /// <summary>
        /// The rules made in this wizard.
        /// </summary>
        public BaseGridViewModel<RuleGridItem> RulesViewModel { get; }

        public ICommand AddRuleCommand { get; }

        public ICommand RemoveRuleCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// Whether the rule configurator opens once the rules are saved.
        /// </summary>
        public bool IsOpenConfigurator
        {
            get => _isOpenConfigurator;
            set => SetField2(ref _isOpenConfigurator, value);
        }

        private void ExecuteAddRuleCommand()
        {
            var @event = EventsViewModel.Current;
            var action = ActionsViewModel.Current;
            // The same event and action may be added more than once; each addition gets its own
            // id. The title joins the two titles, so event A and action B give A - B.
            var rule = new RuleGridItem(new EventActionRule
            {
                Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                ServerId = Globals.CurrentSession.Server.Id,
                SourceId = @event.ResourceId,
                EventId = @event.Item.Id,
                TargetId = action.ResourceId,
                ActionId = action.Item.Id,
                ActionParameter = action.ActionParameter,
                Title = @event.Title + " - " + action.Title,
            });
            RulesViewModel.Items.Add(rule);
            // The new rule becomes the current one in the rules list.
            RulesViewModel.Current = rule;
        }

        private void ExecuteOkCommand()
        {
            var server = Globals.CurrentSession.Server;
            // The server row is matched by id and added only if the data set lacks it; this
            // happens even when no rule was made.
            if (!DataSet.Servers.Any(x => x.CsObject.Id == server.Id))
            {
                DataSet.Servers.Add(new CsObjectRow<Server>(server));
            }

            foreach (var rule in RulesViewModel.Items)
            {
                // Rules are added in list order, one row each.
                DataSet.EventActionRules.Add(new CsObjectRow<EventActionRule>(rule.Rule));
            }

            ((EventActionsWizardViewDialogResult)Result).IsOpenConfigurator = IsOpenConfigurator;
            Close(true);
        }
    }
}
