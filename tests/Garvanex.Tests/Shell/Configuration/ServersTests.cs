using System.Linq;
using System.Windows.Forms;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Server;
using Garvanex.Shell.Views.TableViews.Configuration.Servers;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Configuration
{
    /// <summary>
    /// The Servers table and the server dialog, against the central-server stand-in.
    /// </summary>
    public class ServersTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ServersTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_servers_table_lists_the_seed_server_whose_dialog_loads_every_server_page()
        {
            using (var client = new MainWindowSession(_host.Port))
            {
                var item = client.ShowTable<ServersTableViewModel>(ViewType.Servers).Items.Single();
                Assert.Equal(("Central server", "127.0.0.1"), (item.Title, item.Host));

                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<ServerView>(form, item.CsObject))
                {
                    var pages = ((ServerViewModel)view.ViewModel).PageViewModelInfos.Values;
                    Assert.Contains(pages, x => x.PageViewType == PageViewType.Storage);
                    Assert.All(pages, x => Assert.True(((ICSObjectPageViewModel)x.ViewModel).IsLoaded, x.PageViewType.ToString()));
                }
            }
        }
    }
}
