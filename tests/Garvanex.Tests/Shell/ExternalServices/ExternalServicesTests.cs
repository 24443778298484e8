using System.Linq;
using System.Windows.Forms;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.ExternalService;
using Garvanex.Shell.Views.DetailViews.ExternalService.DraroDex;
using Garvanex.Shell.Views.TableViews.Configuration.ExternalServices;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.ExternalServices
{
    /// <summary>
    /// The External services table and the DraroDex service's dialog, logged in to the central-server stand-in.
    /// </summary>
    public class ExternalServicesTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ExternalServicesTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_tree_offers_external_services_and_the_DraroDex_dialog_lists_its_events()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                var main = Globals.GetMainView().MainViewModel;
                Assert.True(main.NavBarItems.ContainsKey(ViewType.ExternalServices));
                main.NavigationViewType = ViewType.ExternalServices;
                MainWindowSession.WaitFor(() => MainWindowSession.Find<ExternalServicesTableView>(session.Form) != null);

                var viewModel = (ExternalServicesTableViewModel)MainWindowSession.Find<ExternalServicesTableView>(session.Form).ViewModel;
                Assert.True(MainWindowSession.Wait(viewModel.RefreshAsync()));
                var service = viewModel.Items.Single(x => x.Title == "DraroDex analytics").Resource;

                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog<ExternalServiceView>(dialog, service))
                {
                    var serviceViewModel = (ExternalServiceViewModel)view.ViewModel;

                    // The events page, as the dialog shows it when its item is picked.
                    serviceViewModel.ActiveViewType = PageViewType.DraroDexEvents;
                    Application.DoEvents();
                    var events = (DraroDexEventsPageViewModel)serviceViewModel.PageViewModelInfos[PageViewType.DraroDexEvents].ViewModel;
                    Assert.Same(events.TableViewModel, MainWindowSession.Find<DraroDexEventsTableView>(dialog).ViewModel);
                    Assert.Equal(new[] { "Known face at the gate", "Unregistered plate" }, events.TableViewModel.Items.Select(x => x.Name));
                    var details = (DraroDexExternalServiceDetailViewModel)serviceViewModel.PageViewModelInfos[PageViewType.DraroDexDetails].ViewModel;
                    Assert.Equal("127.0.0.1", details.Host);
                }
            }
        }
    }
}
