using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Garvanex.Shell;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.Common.Login;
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
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-shell-tests-" + Guid.NewGuid().ToString("N")));
            var settings = Globals.ConsoleApplication.Settings;
            settings.Host = "127.0.0.1";
            settings.Port = _host.Port;
            settings.UserName = "admin";
        }

        private static T FindControl<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T found)
                    return found;
                var inner = FindControl<T>(child);
                if (inner != null)
                    return inner;
            }

            return null;
        }

        private static void Wait(System.Threading.Tasks.Task task)
        {
            while (!task.IsCompleted)
                Application.DoEvents();
        }

        [Fact]
        public void The_tree_offers_external_services_and_the_DraroDex_dialog_lists_its_events()
        {
            using (var login = new LoginView(Globals.ConsoleApplication.Settings))
            {
                login.Controls.Find("Password", true).Single().Text = "admin";
                login.LogIn();
                var form = Program.CreateMainForm(login.Session);
                try
                {
                    form.Show();
                    Application.DoEvents();
                    var main = Globals.GetMainView().MainViewModel;
                    Assert.True(main.NavBarItems.ContainsKey(ViewType.ExternalServices));
                    main.NavigationViewType = ViewType.ExternalServices;
                    Application.DoEvents();

                    var viewModel = (ExternalServicesTableViewModel)FindControl<ExternalServicesTableView>(form).ViewModel;
                    var refresh = viewModel.RefreshAsync();
                    Wait(refresh);
                    Assert.True(refresh.Result);
                    var service = viewModel.Items.Single(x => x.Title == "DraroDex analytics").Resource;

                    var viewType = ServerModelHelpers.GetCsObjectInfo(service.GetType()).GetEditViewType(service);
                    using (var dialog = new Form())
                    using (var view = (ExternalServiceView)Activator.CreateInstance(viewType))
                    {
                        var serviceViewModel = (ExternalServiceViewModel)view.ViewModel;
                        serviceViewModel.CsObjectEditor.LoadObject(service);
                        dialog.Controls.Add(view);
                        dialog.Show();
                        Application.DoEvents();

                        // The events page, as the dialog shows it when its item is picked.
                        serviceViewModel.ActiveViewType = PageViewType.DraroDexEvents;
                        Application.DoEvents();
                        var events = (DraroDexEventsPageViewModel)serviceViewModel.PageViewModelInfos[PageViewType.DraroDexEvents].ViewModel;
                        Assert.Same(events.TableViewModel, FindControl<DraroDexEventsTableView>(dialog).ViewModel);
                        Assert.Equal(new[] { "Known face at the gate", "Unregistered plate" }, events.TableViewModel.Items.Select(x => x.Name));
                        var details = (DraroDexExternalServiceDetailViewModel)serviceViewModel.PageViewModelInfos[PageViewType.DraroDexDetails].ViewModel;
                        Assert.Equal("127.0.0.1", details.Host);
                    }
                }
                finally
                {
                    Globals.CloseCurrentSession();
                    form.Dispose();
                    Globals.Reset();
                }
            }
        }
    }
}
