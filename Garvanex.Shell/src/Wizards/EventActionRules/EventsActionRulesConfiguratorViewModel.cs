using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.EventActionRules
{
    /// <summary>
    /// An event in the configurator's list: the event and the resource it comes from.
    /// </summary>
    public class EventGridItem
    {
        public EventGridItem(CentralServer.Event item)
        {
            Item = item;
        }

        public CentralServer.Event Item { get; }

        public int ResourceId => Item.ParentId;

        public string Title => Item.Title;
    }

    /// <summary>
    /// An action in the configurator's list: the action, the resource it works on and its
    /// resource parameter.
    /// </summary>
    public class ActionGridItem
    {
        public ActionGridItem(CentralServer.Action item)
        {
            Item = item;
        }

        public CentralServer.Action Item { get; }

        public int ResourceId => Item.ParentId;

        public int ActionParameter => Item.ResourceParameterId;

        public string Title => Item.Title;
    }

    /// <summary>
    /// A rule of the server: its event and (once one is chosen) its action.
    /// </summary>
    public class RuleGridItem
    {
        public RuleGridItem(EventActionRule rule)
        {
            Rule = rule;
        }

        public EventActionRule Rule { get; }

        public string EventTitle => Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Event>(Rule.EventId)?.Title;

        public string ActionTitle => Rule.ActionId == 0 ? Resources.None : Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.Action>(Rule.ActionId)?.Title;
    }

    /// <summary>
    /// Joins the events of the system to its actions in the rules of one server: a rule is added
    /// for the chosen event, given the chosen action (another one for the same event adds a rule),
    /// its action replaced or removed, and the rule removed. OK stores the rules once every rule
    /// has an action.
    /// </summary>
    public class EventsActionRulesConfiguratorViewModel : DialogViewModel
    {
        private readonly BindingList<RuleGridItem> _removed = new BindingList<RuleGridItem>();
        private int _serverId;

        public EventsActionRulesConfiguratorViewModel()
        {
            Caption = Resources.EventsActionRulesConfiguratorViewModel_Caption;
            EventsViewModel = new BaseGridViewModel<EventGridItem>(new BindingList<EventGridItem>());
            ActionsViewModel = new BaseGridViewModel<ActionGridItem>(new BindingList<ActionGridItem>());
            RulesViewModel = new BaseGridViewModel<RuleGridItem>(new BindingList<RuleGridItem>());
            EventsViewModel.CurrentChanged += (s, e) => NotifyCommands();
            ActionsViewModel.CurrentChanged += (s, e) => NotifyCommands();
            RulesViewModel.CurrentChanged += (s, e) => NotifyCommands();

            AddEventCommand = new HardCommand(ExecuteAddEventCommand, () => EventsViewModel.Current != null);
            RemoveEventCommand = new HardCommand(ExecuteRemoveEventCommand, () => RulesViewModel.Current != null);
            AddActionCommand = new HardCommand(ExecuteAddActionCommand, () => RulesViewModel.Current != null && ActionsViewModel.Current != null);
            ReplaceActionCommand = new HardCommand(() => SetAction(RulesViewModel.Current, ActionsViewModel.Current),
                () => RulesViewModel.Current?.Rule.ActionId > 0 && ActionsViewModel.Current != null);
            RemoveActionCommand = new HardCommand(() => SetAction(RulesViewModel.Current, null), () => RulesViewModel.Current?.Rule.ActionId > 0);
            OkCommand = new HardCommand(ExecuteOkCommand, () => RulesViewModel.Items.All(x => x.Rule.ActionId != 0));
            CancelCommand = new HardCommand(() => Close(false));
        }

        public BaseGridViewModel<EventGridItem> EventsViewModel { get; }

        public BaseGridViewModel<ActionGridItem> ActionsViewModel { get; }

        public BaseGridViewModel<RuleGridItem> RulesViewModel { get; }

        public ICommand AddEventCommand { get; }

        public ICommand RemoveEventCommand { get; }

        public ICommand AddActionCommand { get; }

        public ICommand ReplaceActionCommand { get; }

        public ICommand RemoveActionCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// The server whose rules are configured.
        /// </summary>
        public int ServerId
        {
            get => _serverId;
            private set => SetField2(ref _serverId, value);
        }

        /// <summary>
        /// Reads the events, the actions and the rules of the server.
        /// </summary>
        public void Load(int serverId)
        {
            ServerId = serverId;
            var reader = Globals.CurrentSession.DataReader;
            Garvanex.Infrastructure.Bindings.Helpers.Reset(EventsViewModel.Items,
                reader.GetData<CentralServer.Event>().Values.OrderBy(x => x.Title).Select(x => new EventGridItem(x)));
            Garvanex.Infrastructure.Bindings.Helpers.Reset(ActionsViewModel.Items,
                reader.GetData<CentralServer.Action>().Values.OrderBy(x => x.Title).Select(x => new ActionGridItem(x)));
            Garvanex.Infrastructure.Bindings.Helpers.Reset(RulesViewModel.Items,
                reader.GetData<EventActionRule>().Values.Where(x => x.ServerId == serverId).OrderBy(x => x.Title).Select(x => new RuleGridItem(x.CloneEx())));
            _removed.Clear();
            Update();
        }

        private void ExecuteAddEventCommand()
        {
            var @event = EventsViewModel.Current.Item;
            var rule = new RuleGridItem(new EventActionRule
            {
                Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                ServerId = ServerId,
                SourceId = @event.ParentId,
                EventId = @event.Id,
                Title = @event.Title,
            });
            RulesViewModel.Items.Add(rule);
            RulesViewModel.Current = rule;
            Update();
        }

        private void ExecuteRemoveEventCommand()
        {
            var rule = RulesViewModel.Current;
            RulesViewModel.Items.Remove(rule);
            if (!rule.Rule.IsNew())
                _removed.Add(rule);
            Update();
        }

        /// <summary>
        /// A rule without an action takes the chosen one; a rule that has one stays, and the event
        /// gets another rule with the chosen action.
        /// </summary>
        private void ExecuteAddActionCommand()
        {
            var rule = RulesViewModel.Current;
            if (rule.Rule.ActionId != 0)
            {
                rule = new RuleGridItem(new EventActionRule
                {
                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                    ServerId = ServerId,
                    SourceId = rule.Rule.SourceId,
                    EventId = rule.Rule.EventId,
                });
                RulesViewModel.Items.Add(rule);
                RulesViewModel.Current = rule;
            }
            SetAction(rule, ActionsViewModel.Current);
        }

        private void SetAction(RuleGridItem rule, ActionGridItem action)
        {
            rule.Rule.ActionId = action?.Item.Id ?? 0;
            rule.Rule.TargetId = action?.ResourceId ?? 0;
            rule.Rule.ActionParameter = action?.ActionParameter ?? 0;
            rule.Rule.Title = action == null ? rule.EventTitle : rule.EventTitle + " - " + action.Title;
            RulesViewModel.Items.ResetItem(RulesViewModel.Items.IndexOf(rule));
            Update();
        }

        private void ExecuteOkCommand()
        {
            var request = new UpdateRequest();
            foreach (var rule in _removed)
                request.UpdateRequestObjects.Add(rule.Rule.ToDeleteRequestObject());
            foreach (var rule in RulesViewModel.Items)
                request.UpdateRequestObjects.Add(rule.Rule.ToUpdateRequestObject());

            var result = Common.Utils.UpdateObjects(request, DatabaseType.Main);
            if (result != null && result.ErrorCode == UpdateResult.ResultCode.NoError)
                Close(true);
        }
    }
}
