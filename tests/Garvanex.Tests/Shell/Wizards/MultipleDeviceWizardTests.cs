/*
 * Logs in through LoginView against the fixture's server, then calls Utils.CreateMultipleIpDevices
 * with a DialogShowing handler that answers each form it opens. The handler cancels every form's
 * normal showing. A form holding the wizard view is driven through its view models; any other form
 * is taken to be the error message, and its caption is kept. Globals are set up at the start, and
 * in the finally block the handler is unhooked and Globals.Reset is called.
 */
using System;
using System.IO;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.Common.Login;
using Garvanex.Shell.Views.Wizards;
using Garvanex.Shell.Views.Wizards.MultipleDevices;
using Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.AddDevices;
using Garvanex.Shell.Views.Wizards.MultipleDevices.Pages.DeviceParameters;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Wizards
{
    /// <summary>
    /// The devices table's "multiple IP devices" wizard against the central-server stand-in.
    /// </summary>
    public class MultipleDeviceWizardTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public MultipleDeviceWizardTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void Devices_added_in_the_wizard_are_sent_with_their_channels_and_the_licence_refusal_keeps_it_open()
        {
            // Each run loads settings from its own new folder under the temp path, then gets the
            // fixture's host, port and user.
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-wizard-tests-" + Guid.NewGuid().ToString("N")));
            var settings = Globals.ConsoleApplication.Settings;
            settings.Host = "127.0.0.1";
            settings.Port = _host.Port;
            settings.UserName = "admin";
            using (var login = new LoginView(settings))
            {
                login.Controls.Find("Password", true).Single().Text = "admin";
                // LogIn runs with the typed password, and its session becomes
                // Globals.CurrentSession, which the wizard code reads.
                login.LogIn();
                Globals.CurrentSession = login.Session;
            }

            MultipleDeviceViewModel wizard = null;
            var okWithoutHost = true;
            string error = null;
            // Runs for every dialog about to be shown; setting Cancel stops the form from being
            // shown, so this handler does the user's part itself.
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                e.Cancel = true;
                // SingleOrDefault gives null for a form without the wizard view, which here is the
                // error message.
                var view = e.Form.Controls.Find("MultipleDeviceView", true).OfType<MultipleDeviceView>().SingleOrDefault();
                if (view == null)
                {
                    error = e.Form.Text;
                    return;
                }

                wizard = view.ViewModel;
                var add = (AddDevicesViewModel)wizard.ViewModelMap[MultipleDeviceViewType.AddDevices];
                add.ModelId = 1;
                add.ServerId = 1;
                // Two devices of model 1 on server 1; the second name gets the " (2)" suffix
                // checked below.
                add.Count = 2;
                add.AddCommand.Execute(null);
                // The ONVIF model is a network device: no OK before the devices have a host.
                okWithoutHost = wizard.OkCommand.CanExecute(null);

                // Every device is selected, so the parameters page applies its host and port to
                // all of them.
                wizard.DevicesGridViewModel.SetSelectedItems(wizard.Devices.ToList());
                var parameters = (DeviceParametersViewModel)wizard.ViewModelMap[MultipleDeviceViewType.DeviceParameters];
                parameters.Host = "camera.test";
                parameters.Port = 80;
                parameters.ApplyCommand.Execute(null);
                // OK sends the devices and channels; the refusal opens an error form, which
                // re-enters this handler through the other branch.
                wizard.OkCommand.Execute(null);
            };
            DialogUtils.DialogShowing += answer;
            try
            {
                // The call returns false because the save was refused.
                Assert.False(Utils.CreateMultipleIpDevices());

                Assert.False(okWithoutHost);
                Assert.Equal(new[] { "Generic ONVIF camera", "Generic ONVIF camera (2)" }, wizard.Devices.Select(x => x.DeviceName));
                Assert.All(wizard.Devices, x => Assert.Equal("camera.test", x.Device.Host));
                // Each channel's ParentId is the id of its device, in the same order.
                Assert.Equal(wizard.Devices.Select(x => x.Device.Id), wizard.Channels.Select(x => x.ParentId));
                // The stand-in's licence has no channel slot: the error is shown, the wizard stays
                // open and nothing reaches the store.
                Assert.Equal(Garvanex.Shell.Properties.Resources.Utils_UpdateObjects_Error, error);
                Assert.False(wizard.IsClosed);
                // Devices are reloaded before the check, so it looks at the store and not at the
                // wizard's unsaved objects.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.Device });
                Assert.DoesNotContain(Globals.CurrentSession.DataReader.GetCache<Device>().Values, x => x.Host == "camera.test");
            }
            finally
            {
                DialogUtils.DialogShowing -= answer;
                // Undoes the ConsoleApplication and session set at the start of the test.
                Globals.Reset();
            }
        }
    }
}
