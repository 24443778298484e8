/*
 * Shows the auto-discovery wizard under a MainWindowSession and answers it through its view
 * models. The handler waits for the search to finish, picks one found server, sets its parameters
 * and presses OK. The test then checks which servers were offered, that a title already in use
 * blocks OK, and that only the chosen server was stored, with the new title and its host.
 */
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views.Wizards.ServerAutoDiscovery;
using Garvanex.Shell.Views.Wizards.ServerAutoDiscovery.Pages.ServerParameters;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Wizards
{
    /// <summary>
    /// The server auto-discovery wizard against the central-server stand-in, whose search finds the seed's
    /// discoverable servers; nothing in the client opens it, so its view is shown here.
    /// </summary>
    public class ServerAutoDiscoveryTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ServerAutoDiscoveryTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_search_offers_the_servers_not_configured_yet_and_OK_adds_the_chosen_one_under_a_free_title()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            using (var view = new ServerAutoDiscoveryView())
            {
                var wizard = view.ViewModel;
                string[] found = null;
                var okWithTakenTitle = true;
                ViewDialogResult result = null;
                // The first delegate shows the view modally and stores its result; the second
                // answers the wizard form once it is up.
                MainWindowSession.AnswerDialogs(() => result = DialogUtils.ShowDialogView(view), form =>
                {
                    // Showing the wizard starts the search.
                    MainWindowSession.WaitFor(() => !wizard.IsSearching && wizard.FoundServers.Count > 0);
                    found = wizard.FoundServers.Select(x => x.Title).ToArray();
                    // Making the server Current in the grid is what the parameters page then
                    // edits.
                    wizard.FoundDevicesGridViewModel.Current = wizard.FoundServers.Single(x => x.Host == "192.0.2.41");
                    var parameters = (FoundServerParametersViewModel)wizard.ViewModelMap[ServerAutoDiscoveryViewType.ServerParameters];
                    // IsSelected marks this server to be added on OK.
                    parameters.IsSelected = true;
                    parameters.Title = "Central server";
                    // "Central server" is a title already in use, so OK must be blocked while it
                    // is set.
                    okWithTakenTitle = wizard.OkCommand.CanExecute(null);
                    parameters.Title = "East recorder";
                    wizard.OkCommand.Execute(null);
                });

                // The seed's central server is configured already and is not offered again.
                Assert.Equal(new[] { "RECORDER-EAST", "RECORDER-WEST" }, found);
                Assert.False(okWithTakenTitle);
                Assert.True(result);
                // The server is looked up by Key, which is unchanged, because its title was
                // replaced.
                var server = Globals.CurrentSession.DataReader.GetData<CentralServer.Server>().Values.Single(x => x.Key == "recorder-east");
                Assert.Equal("East recorder", server.Title);
                Assert.Equal("192.0.2.41", server.Host);
                // The server that was not selected must not be stored.
                Assert.DoesNotContain(Globals.CurrentSession.DataReader.GetData<CentralServer.Server>().Values, x => x.Key == "recorder-west");
            }
        }
    }
}
