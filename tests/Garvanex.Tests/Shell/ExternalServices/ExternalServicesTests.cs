/*
 * Drives the external services pages of the administration client against the central server that
 * the class fixture hosts. xUnit shares one fixture across both tests, and only its port is used.
 * The first test navigates the main view model to the external services table and refreshes it. It
 * then opens the DraroDex analytics service in an ExternalServiceView, checks the events and
 * details pages, and adds an event with the New and Apply buttons. After ApplyChanges it reopens
 * service 19001 from the config database to find the new event there. The second test opens
 * service 17003 on its own and reads its events and actions page. Each page is read only after
 * ActiveViewType is set and Application.DoEvents has pumped the message loop.
 */
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using DraroDex.Serialization;
using Garvanex.Controls.UserControls;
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
        public void The_tree_offers_external_services_and_the_DraroDex_dialog_lists_its_events_and_adds_one_of_an_offered_type()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                var main = Globals.GetMainView().MainViewModel;
                // Checked first, so a missing navigation entry fails here rather than inside the
                // wait below.
                Assert.True(main.NavBarItems.ContainsKey(ViewType.ExternalServices));
                main.NavigationViewType = ViewType.ExternalServices;
                // The table view may not exist right after the assignment, so the form's control
                // tree is polled until it appears.
                MainWindowSession.WaitFor(() => MainWindowSession.Find<ExternalServicesTableView>(session.Form) != null);

                var viewModel = (ExternalServicesTableViewModel)MainWindowSession.Find<ExternalServicesTableView>(session.Form).ViewModel;
                // Wait reports whether the refresh task completed; Items is read only after that.
                Assert.True(MainWindowSession.Wait(viewModel.RefreshAsync()));
                // Single fails on zero or several matches, so the seed must hold exactly one
                // service with this title.
                var service = viewModel.Items.Single(x => x.Title == "DraroDex analytics").Resource;

                // A plain Form hosts the service's view, and every Find below searches this form
                // instead of session.Form.
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog<ExternalServiceView>(dialog, service))
                {
                    var serviceViewModel = (ExternalServiceViewModel)view.ViewModel;

                    // The events page, as the dialog shows it when its item is picked.
                    serviceViewModel.ActiveViewType = PageViewType.DraroDexEvents;
                    // Pumping messages lets the events page view and its grid be created and bound
                    // before they are looked up.
                    Application.DoEvents();
                    var events = (DraroDexEventsPageViewModel)serviceViewModel.PageViewModelInfos[PageViewType.DraroDexEvents].ViewModel;
                    // Assert.Same proves the grid on screen is bound to the very table view model
                    // the page exposes.
                    Assert.Same(events.TableViewModel, MainWindowSession.Find<DraroDexEventsTableView>(dialog).ViewModel);
                    // The Id column stays bound but hidden.
                    Assert.False(((DevExpress.XtraGrid.Views.Base.ColumnView)MainWindowSession.Find<DevExpress.XtraGrid.GridControl>(MainWindowSession.Find<DraroDexEventsTableView>(dialog)).MainView).Columns["Id"].Visible);
                    // Sequences are compared in order, so the two seed events must come back in
                    // exactly this order.
                    Assert.Equal(new[] { "Known face at the gate", "Unregistered plate" }, events.TableViewModel.Items.Select(x => x.Name));
                    var details = (DraroDexExternalServiceDetailViewModel)serviceViewModel.PageViewModelInfos[PageViewType.DraroDexDetails].ViewModel;
                    // The details page is never activated, yet its Host is already loaded together
                    // with the dialog.
                    Assert.Equal("127.0.0.1", details.Host);

                    // New waits for the service's description and offers only the alarm kinds it describes.
                    var create = MainWindowSession.Find<Button>(dialog, x => x.Name == "_new");
                    // Button.PerformClick does nothing while the button cannot be selected, so the
                    // test waits for New to become visible.
                    MainWindowSession.WaitFor(() => create.Visible);
                    create.PerformClick();
                    // Compared in order: the editor must offer exactly these three alarm types and
                    // no other.
                    Assert.Equal(new[] { AlarmType.FaceMatching, AlarmType.RegisteredPlate, AlarmType.UnregisteredPlate }, events.EditorViewModel.AlarmTypes.ToArray());
                    var name = MainWindowSession.Find<GarvanexTextBox>(dialog, x => x.Name == "_name").TextEdit;
                    // A new item starts with an empty name.
                    Assert.Equal("", name.Text);
                    name.Text = "Resident plate";
                    // Set on the view model rather than through a control; RegisteredPlate is one
                    // of the three offered types.
                    events.EditorViewModel.AlarmType = AlarmType.RegisteredPlate;
                    MainWindowSession.Find<Button>(dialog, x => x.Name == "_apply").PerformClick();
                    // The new row is selected and the editor beside it shows it.
                    Assert.Same(events.TableViewModel.Items.Last(), events.EditorViewModel.Item);
                    // The name box still shows the typed text because the editor now follows the
                    // selected new row.
                    Assert.Equal("Resident plate", name.Text);
                    // ApplyChanges(true) must return true once the dialog reports a change; the
                    // reload below confirms what it wrote.
                    Assert.True(serviceViewModel.IsChanged);
                    Assert.True(serviceViewModel.ApplyChanges(true));
                }

                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog<ExternalServiceView>(dialog, Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.ExternalService>(19001, DatabaseType.Config)))
                {
                    var events = (DraroDexEventsPageViewModel)((ExternalServiceViewModel)view.ViewModel).PageViewModelInfos[PageViewType.DraroDexEvents].ViewModel;
                    // Single also shows that Apply added exactly one event with this name.
                    Assert.Equal(AlarmType.RegisteredPlate, events.TableViewModel.Items.Single(x => x.Name == "Resident plate").AlarmType);
                }
            }
        }

        [Fact]
        public void The_events_and_actions_page_lists_the_event_that_takes_the_service_as_parameter()
        {
            // The session is opened with mainWindow false, and the dialog gets its own Form.
            using (new MainWindowSession(_host.Port, mainWindow: false))
            using (var dialog = new Form())
            using (var view = MainWindowSession.ShowDialog<ExternalServiceView>(dialog, Globals.CurrentSession.DataManager.LoadObjectEx<CentralServer.ExternalService>(17003, DatabaseType.Config)))
            {
                var serviceViewModel = (ExternalServiceViewModel)view.ViewModel;
                serviceViewModel.ActiveViewType = PageViewType.ExternalServiceEventsAndActions;
                // The page is activated and the message loop pumped before its view model is read,
                // as in the first test.
                Application.DoEvents();
                var page = (ExternalServiceEventsAndActionsPageViewModel)serviceViewModel.PageViewModelInfos[PageViewType.ExternalServiceEventsAndActions].ViewModel;
                // Single requires the page to list exactly one entry.
                var item = page.Items.Single();
                Assert.Equal(17004, item.Item.Id);
                // Event 17004 is listed because its type is EventTypes.ExternalService.
                Assert.Equal(CentralServer.EventTypes.ExternalService, item.Type);
            }
        }
    }
}
