/*
 * Creates a digital input event and a send-mail action through their own dialogs, then joins them
 * in the rule configurator and checks the rule stored on the hosted central server. Each dialog
 * view is disposed once its object is saved, and the saved objects are kept to find and check the
 * rule. The configurator is driven by a callback on the dialog's view model, and the rule is read
 * back after the dialog closes.
 */
using System.Linq;
using CentralServer;
using Garvanex.Shell;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Action;
using Garvanex.Shell.Views.DetailViews.Event;
using Garvanex.Shell.Views.Wizards.EventActionRules;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.EventsActions
{
    /// <summary>
    /// An event and an action made in their dialogs, joined by a rule in the rule configurator,
    /// against the central-server stand-in.
    /// </summary>
    public class RuleConfiguratorTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public RuleConfiguratorTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void A_rule_made_in_the_configurator_joins_the_event_to_the_action_and_is_stored()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                CentralServer.Event @event;
                using (var eventView = new EventView())
                {
                    var eventViewModel = (EventViewModel)eventView.ViewModel;
                    // The object is created before EventType is set, so ActiveViewType then names
                    // the digital input page that the cast relies on.
                    eventViewModel.CsObjectEditor.CreateObject();
                    eventViewModel.EventType = EventTypes.DigitalInput;
                    var page = eventViewModel.GetViewModel<DigitalInputEventDetailViewModel>(eventViewModel.ActiveViewType);
                    // The seed channel is the event's source, which the stored rule must later
                    // carry as SourceId.
                    page.SourceId = EventActionDialogTests.ChannelId;
                    page.Title = "Gate input";
                    Assert.True(eventViewModel.ApplyChanges(false));
                    // The saved event is kept because its id is how the rule is found afterwards.
                    @event = eventViewModel.CsObject;
                }

                CentralServer.Action action;
                using (var actionView = new ActionView())
                {
                    var actionViewModel = (ActionViewModel)actionView.ViewModel;
                    actionViewModel.CsObjectEditor.CreateObject();
                    actionViewModel.ActionType = ActionTypes.SendMail;
                    var page = actionViewModel.GetViewModel<SendMailActionDetailViewModel>(actionViewModel.ActiveViewType);
                    // The action targets 17002, the mail server id used by the mail server test,
                    // which the rule must carry as TargetId.
                    page.TargetId = 17002;
                    page.Title = "Mail the guard";
                    Assert.True(actionViewModel.ApplyChanges(false));
                    action = actionViewModel.CsObject;
                }

                // OpenRuleConfigurator must return true; the argument 1 is also the ServerId
                // expected on the stored rule.
                MainWindowSession.AnswerDialogs(() => Assert.True(Utils.OpenRuleConfigurator(1)), form =>
                {
                    var configurator = MainWindowSession.All(form).OfType<EventsActionRulesConfiguratorView>().Single().ViewModel;
                    // Before any event is added, no action can be added.
                    Assert.False(configurator.AddActionCommand.CanExecute(null));
                    // Events and actions are picked by title; Single fails unless exactly one item
                    // has that title.
                    configurator.EventsViewModel.Current = configurator.EventsViewModel.Items.Single(x => x.Title == "Gate input");
                    configurator.AddEventCommand.Execute(null);
                    // A rule without an action is not stored.
                    Assert.False(configurator.OkCommand.CanExecute(null));
                    configurator.ActionsViewModel.Current = configurator.ActionsViewModel.Items.Single(x => x.Title == "Mail the guard");
                    configurator.AddActionCommand.Execute(null);
                    // OK stores the rule once it has both an event and an action.
                    configurator.OkCommand.Execute(null);
                });

                // Single requires exactly one stored rule for the new event.
                var rule = Globals.CurrentSession.DataReader.GetData<EventActionRule>().Values.Single(x => x.EventId == @event.Id);
                Assert.Equal(action.Id, rule.ActionId);
                Assert.Equal(EventActionDialogTests.ChannelId, rule.SourceId);
                Assert.Equal(17002, rule.TargetId);
                Assert.Equal(1, rule.ServerId);
                // The stored rule must have been given a positive id.
                Assert.True(rule.Id > 0);
            }
        }
    }
}
