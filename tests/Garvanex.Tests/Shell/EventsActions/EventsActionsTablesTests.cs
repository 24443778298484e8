/*
 * Opens a session against the shared server fixture without a main window, so the session is only
 * made current. It then builds a MainViewModel directly to read its navigation groups and items,
 * and an EventsTableViewModel whose asynchronous refresh is pumped through MainWindowSession.Wait.
 */
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.MainView;
using Garvanex.Shell.Views.TableViews.EventsActions.Events;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.EventsActions
{
    /// <summary>
    /// The Events/Actions tables against the central-server stand-in: the navigation lists them in
    /// their category, which the stand-in's licence keeps hidden, and a table lists what the server
    /// holds.
    /// </summary>
    public class EventsActionsTablesTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public EventsActionsTablesTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_tables_are_in_the_hidden_category_and_the_events_table_lists_the_stored_events()
        {
            // With mainWindow false, the constructor sets Globals.CurrentSession and returns,
            // which is enough for both view models built below.
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                var main = new MainViewModel();
                var group = main.NavBarGroups[CategoryType.EventsActions];
                Assert.False(group.IsVisible);
                Assert.All(new[] { ViewType.Events, ViewType.Actions, ViewType.EventActionRules, ViewType.MailServers, ViewType.ScheduledPermissions },
                    x => Assert.Same(group, main.NavBarItems[x].Group));

                var table = new EventsTableViewModel();
                // Wait runs the UI loop until the task completes, for at most 20 s, then returns
                // its result; the refresh must report true here.
                Assert.True(MainWindowSession.Wait(table.RefreshAsync()));
                Assert.Contains(table.Items, x => x.Title == "Gate camera plate alarm" && x.EventType == CentralServer.EventTypes.ExternalService && x.SourceId == 1021);
            }
        }
    }
}
