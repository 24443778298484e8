/*
 * Drives the Devices table and the device dialogs of the administration client against the central
 * server the class fixture hosts. The constructor points Globals.ConsoleApplication at a new
 * temporary settings folder for this server, which the login test uses. The other tests open a
 * MainWindowSession, edit a device through its dialog's view models and save with ApplyChanges or
 * OK. They then open a second session to read what the server stored. Selected and IndexOf map a
 * selector page's resources to titles and positions. EditBothDevices opens the bulk editor on two
 * devices and passes its form and view model to a test's callback.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views.Common.Login;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Channel;
using Garvanex.Shell.Views.DetailViews.Device;
using Garvanex.Shell.Views.DetailViews.Device.Plugins;
using Garvanex.Shell.Views.DetailViews.Shared.ResourceFolders;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Shell.Views.TableViews.Configuration.Devices;
using Garvanex.Tests.Data;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using Xunit;

namespace Garvanex.Tests.Shell
{
    /// <summary>
    /// The Devices table of the administration client, logged in to the central-server stand-in.
    /// </summary>
    public class DevicesTableTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// One fixture instance for the whole class, so device edits saved by one test are seen by
        /// the tests run after it.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public DevicesTableTests(CentralServerHostFixture host)
        {
            _host = host;
            // xUnit builds a new instance of the class for each test, so every test gets its own
            // settings folder under a unique name.
            Globals.ConsoleApplication = ConsoleApplication.Load(Path.Combine(Path.GetTempPath(), "garvanex-shell-tests-" + Guid.NewGuid().ToString("N")));
            var settings = Globals.ConsoleApplication.Settings;
            settings.Host = "127.0.0.1";
            settings.Port = _host.Port;
            settings.UserName = "admin";
        }

        /// <summary>
        /// Depth-first search: each child is tested, then its own children, before moving to the
        /// next sibling. The result is the first match in that order, or null when no control of
        /// type T exists.
        /// </summary>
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

        [Fact]
        public void The_navigation_tree_offers_the_devices_table_and_it_lists_the_seed_devices()
        {
            using (var login = new LoginView(Globals.ConsoleApplication.Settings))
            {
                // The password box is found by name anywhere under the login view. Single fails if
                // there is none or more than one.
                login.Controls.Find("Password", true).Single().Text = "admin";
                login.LogIn();
                var form = Program.CreateMainForm(login.Session);
                try
                {
                    form.Show();
                    // DoEvents lets the shown form build its views, so the Devices table view can
                    // be found in it below.
                    Application.DoEvents();

                    Assert.True(Globals.GetMainView().MainViewModel.NavBarItems.ContainsKey(ViewType.Devices));
                    var viewModel = (DevicesTableViewModel)FindControl<DevicesTableView>(form).ViewModel;
                    // The refresh is waited for by pumping messages on this thread rather than
                    // blocking it, so work posted back to the UI thread can still run.
                    var refresh = viewModel.RefreshAsync();
                    while (!refresh.IsCompleted)
                        Application.DoEvents();

                    Assert.True(refresh.Result);
                    // Both sides are sorted by title, so only the device titles are compared,
                    // repeats included. Table rows of other item types are left out.
                    Assert.Equal(login.Session.DataReader.GetData<Device>().Values.Select(x => x.Title).OrderBy(x => x),
                        viewModel.Items.Where(x => x.ItemType == ResourceType.Device).Select(x => x.Title).OrderBy(x => x));

                    // Editing a device: its own dialog, filled from the server before it is shown.
                    var device = viewModel.Items.First(x => x.Title == "Gate camera").Resource;
                    // The edit view type is chosen from the device object itself. It must be a
                    // DeviceView for the cast below to succeed.
                    var viewType = ServerModelHelpers.GetCsObjectInfo(device.GetType()).GetEditViewType(device);
                    using (var dialog = new Form())
                    using (var view = (DeviceView)Activator.CreateInstance(viewType))
                    {
                        var deviceViewModel = (DeviceViewModel)view.ViewModel;
                        // The device is loaded into the editor before the view is put on a shown
                        // form, and IsBound then confirms the view bound to it.
                        deviceViewModel.CsObjectEditor.LoadObject(device);
                        dialog.Controls.Add(view);
                        dialog.Show();
                        Application.DoEvents();
                        Assert.True(view.IsBound);
                        Assert.Equal("Gate camera", deviceViewModel.DeviceDetailViewModel.Title);
                    }
                }
                finally
                {
                    // Cleanup runs even when an assertion fails: the session is closed, the main
                    // form disposed and Globals reset.
                    Globals.CloseCurrentSession();
                    form.Dispose();
                    Globals.Reset();
                }
            }
        }

        [Fact]
        public void The_rtsp_encoder_shows_one_page_for_its_host_and_saves_the_host_typed_there()
        {
            using (new MainWindowSession(_host.Port))
            {
                var device = Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Parking encoder");
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog(dialog, device, new DeviceView()))
                {
                    var deviceViewModel = (DeviceViewModel)view.ViewModel;
                    MainWindowSession.WaitFor(() => view.IsBound);
                    // The RTSP encoder has no URI-based page. Its host is edited on the network
                    // page instead.
                    Assert.False(deviceViewModel.PageViewModelInfos[PageViewType.DeviceUriBased].IsVisible);
                    Assert.True(deviceViewModel.PageViewModelInfos[PageViewType.DeviceNetwork].IsVisible);
                    var network = deviceViewModel.NetworkPageDetailViewModel;
                    Assert.Equal("192.0.2.20", network.Host);

                    // A blank host makes the page invalid. The valid host set after it is the one
                    // ApplyChanges saves.
                    network.Host = " ";
                    Assert.False(network.IsValid);
                    network.Host = "192.0.2.21";
                    Assert.True(deviceViewModel.ApplyChanges(true));
                }
            }

            // A second session reads the device anew from the server, so the check sees what was
            // stored and not the dialog's copy.
            using (new MainWindowSession(_host.Port))
            {
                Assert.Equal("192.0.2.21", Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Parking encoder").Host);
            }
        }

        [Fact]
        public void The_plate_cameras_onvif_page_opens_and_a_ticked_option_is_saved()
        {
            using (new MainWindowSession(_host.Port))
            {
                var device = Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Lobby plate camera");
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog(dialog, device, new DeviceView()))
                {
                    var deviceViewModel = (DeviceViewModel)view.ViewModel;
                    MainWindowSession.WaitFor(() => view.IsBound);
                    // Its view reads its layout from its resources when the page is chosen.
                    deviceViewModel.ActiveViewType = PageViewType.DeviceOnvif;
                    Assert.NotNull(MainWindowSession.Find<OnvifPageView>(view));
                    deviceViewModel.GetViewModel<OnvifPageViewModel>(PageViewType.DeviceOnvif).DisableCache = true;
                    Assert.True(deviceViewModel.ApplyChanges(true));
                }
            }

            using (new MainWindowSession(_host.Port))
            {
                var stored = Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Lobby plate camera");
                // The stored configuration is parsed by ConfigSerializer, and its Device_Onvif
                // element shows whether the flag set on the page was saved.
                Assert.True(ConfigSerializer.Default.GetElement<DeviceOnvifConfiguration>(stored.Configuration, "Device_Onvif").DisableCache);
            }
        }

        [Fact]
        public void A_relay_typed_in_the_ai_cameras_relay_mapping_grid_is_saved()
        {
            using (new MainWindowSession(_host.Port))
            {
                var device = Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Loading bay AI camera");
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog(dialog, device, new DeviceView()))
                {
                    var deviceViewModel = (DeviceViewModel)view.ViewModel;
                    MainWindowSession.WaitFor(() => view.IsBound);
                    deviceViewModel.ActiveViewType = PageViewType.DevicePanasonicAiRelayMapping;
                    // The grid is searched only inside the relay-mapping page view, which exists
                    // once that page is active.
                    var grid = MainWindowSession.Find<DataGridView>(MainWindowSession.Find<PanasonicAiRelayMappingPageView>(view));

                    // What typing 3 into the relay cell of channel 1 does.
                    grid.CurrentCell = grid.Rows[0].Cells[1];
                    // BeginEdit(false) enters edit mode without selecting the cell's text. EndEdit
                    // then commits the editing control's text, as leaving the cell would.
                    Assert.True(grid.BeginEdit(false));
                    grid.EditingControl.Text = "3";
                    grid.EndEdit();
                    Assert.True(deviceViewModel.ApplyChanges(true));
                }
            }

            using (new MainWindowSession(_host.Port))
            {
                var stored = Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Loading bay AI camera");
                var item = ConfigSerializer.Default.GetElement<PanasonicAiRelayMappingConfiguration>(stored.Configuration, "Device_PanasonicAiRelayMapping").Items.Single();
                // Single also shows that exactly one mapping item was stored, holding channel 1
                // and relay 3.
                Assert.Equal((1, 3), (item.ChannelNumber, item.RelayNumber));
            }
        }

        [Fact]
        public void Related_items_shows_on_a_saved_device_only_and_opens_the_dialog_of_the_channel_chosen()
        {
            using (new MainWindowSession(_host.Port))
            {
                // A null object opens the dialog for a new, unsaved device, where the
                // related-items button stays hidden.
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog(dialog, null, new DeviceView()))
                {
                    MainWindowSession.WaitFor(() => view.IsBound);
                    Assert.False(MainWindowSession.Find<GarvanexDropDownButton>(view, x => x.Name == "_relatedDropDown").Visible);
                }

                var device = Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Parking encoder");
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog(dialog, device, new DeviceView()))
                {
                    MainWindowSession.WaitFor(() => view.IsBound);
                    Assert.True(MainWindowSession.Find<GarvanexDropDownButton>(view, x => x.Name == "_relatedDropDown").Visible);
                    // The actions name the encoder's channels. Sorting makes the comparison
                    // independent of the order the actions come in.
                    var actions = ((DeviceViewModel)view.ViewModel).GetRelatedItemsActions();
                    Assert.Equal(new[] { "Parking east", "Parking west" }, actions.Select(x => x.Text).OrderBy(x => x));

                    string opened = null;
                    // Executing the chosen action opens the channel's dialog. The lambda reads the
                    // title of the channel that dialog was loaded with.
                    MainWindowSession.AnswerDialogs(() => actions.Single(x => x.Text == "Parking west").Execute(null),
                        form => opened = ((ChannelViewModel)MainWindowSession.Find<ChannelView>(form).ViewModel).CsObject.Title);
                    Assert.Equal("Parking west", opened);
                }
            }
        }

        [Fact]
        public void The_folder_page_of_a_device_shows_its_linked_folder_and_keeps_another_chosen_instead()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                var device = Globals.CurrentSession.DataReader.GetData<Device>().Values.Single(x => x.Title == "Gate camera");
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog(dialog, device, new DeviceView()))
                {
                    var deviceViewModel = (DeviceViewModel)view.ViewModel;
                    var folders = deviceViewModel.GetViewModel<ResourceFolderRelationPageViewModel>(PageViewType.ResourceFolders);
                    Assert.Equal(new[] { "Entrance" }, Selected(folders));
                    // Selection goes by index into Resources: Entrance is picked on the left and
                    // removed, then Parking is picked on the right and added.
                    folders.SelectLeft(new[] { IndexOf(folders, "Entrance") });
                    folders.RemoveCommand.Execute(null);
                    folders.SelectRight(new[] { IndexOf(folders, "Parking") });
                    folders.AddCommand.Execute(null);
                    deviceViewModel.OkCommand.Execute(null);
                    Assert.True(deviceViewModel.Result.IsApplied);
                }

                // The relation records hold only folder 1002. This shows the Entrance link was
                // removed, not merely joined by a second link.
                Assert.Equal(new[] { 1002 }, Globals.CurrentSession.DataReader.GetData<ResourceFolderRelation>().Values.Where(x => x.ResourceId == device.Id).Select(x => x.FolderId));
                // The folder tree's Parking folder lists the device linked into it.
                var devices = session.ShowTable<DevicesTableViewModel>(ViewType.Devices);
                ((IFolderFilter)devices).SetFolders(new[] { 1002 }, true);
                // DoEvents lets the filter take effect before the visible rows are read.
                Application.DoEvents();
                Assert.Equal(new[] { "Gate camera", "Parking encoder" }, devices.Items.Where(x => x.IsVisible).Select(x => x.Title).OrderBy(x => x));
                using (var dialog = new Form())
                using (var view = MainWindowSession.ShowDialog(dialog, device, new DeviceView()))
                {
                    Assert.Equal(new[] { "Parking" }, Selected(((DeviceViewModel)view.ViewModel).GetViewModel<ResourceFolderRelationPageViewModel>(PageViewType.ResourceFolders)));
                }
            }
        }

        private static string[] Selected(ResourceSelectorViewModel page)
        {
            // Returns the titles of the selected resources in their order within Resources.
            return Enumerable.Range(0, page.Resources.Count).Where(page.GetIsSelected).Select(x => page.Resources[x].Title).ToArray();
        }

        private static int IndexOf(ResourceSelectorViewModel page, string title)
        {
            // Single makes a missing or repeated title fail the test instead of giving an index of
            // -1.
            return page.Resources.IndexOf(page.Resources.Single(x => x.Title == title));
        }

        [Fact]
        public void The_bulk_editor_of_both_devices_follows_an_edit_and_drops_it_on_cancel_with_one_refresh_a_level()
        {
            var dialog = EditBothDevices((form, dialog) =>
            {
                // Counts IsChangedChanged events. One edit should make the dialog changed, giving
                // 1, and Cancel should change it back, giving 2.
                var flips = 0;
                dialog.IsChangedChanged += (s, e) => flips++;
                // The edit of a field reaches the dialog through the page and the pages.
                ((Garvanex.Shell.Views.BulkEdit.Device.NetworkPageDetailViewModel)dialog.DeviceViewModel.Pages.Single()).Username.Value = "operator";
                Assert.Equal(1, flips);

                // Cancel loads the page again; a sub-model's refresh refreshes its owner once, not once for
                // each of its notices, so the dialog hears a few hundred notices (not some million).
                var notices = 0;
                dialog.PropertyChanged += (s, e) => notices++;
                dialog.CancelCommand.Execute(null);
                Assert.Equal(2, flips);
                // The wide range checks only the order of magnitude of the notices, not an exact
                // count.
                Assert.InRange(notices, 1, 2000);
            });

            // By now the callback has returned and the dialog has closed on Cancel, so its result
            // is not a success.
            Assert.True(dialog.IsClosed);
            Assert.False(dialog.Result.IsSuccess);
        }

        [Fact]
        public void The_bulk_editor_refuses_a_ticked_empty_password_with_its_message_on_the_box_once_and_saves_a_password()
        {
            var dialog = EditBothDevices((form, dialog) =>
            {
                var page = (Garvanex.Shell.Views.BulkEdit.Device.NetworkPageDetailViewModel)dialog.DeviceViewModel.Pages.Single();
                var ok = MainWindowSession.Find<GarvanexSimpleButton>(form, x => x.Name == "_okButton");
                // Ticking the password box while the password is still empty makes OK fail
                // validation, so the form stays open.
                page.PasswordBlock.IsPasswordSet.Value = true;
                ok.PerformClick();

                // The editors are bound to the page's sub-models, whose rules give the messages.
                Assert.True(form.Visible);
                Assert.Equal(Resources.DevicePasswordValidator_EmptyPassword, MainWindowSession.Find<GarvanexCheckedPasswordBox2>(form).TextEdit.ErrorText);
                Assert.Single(dialog.EnsureValidationResult().ValidationErrors, x => x.Message == Resources.DevicePasswordValidator_EmptyPassword);
                // 70000 is above 65535, the highest TCP port, so the port box shows the
                // out-of-range message.
                page.Port.Value = 70000;
                Assert.Equal(string.Format(Resources.GenericValidation_FieldOutOfRange_ErrorFormat),
                    MainWindowSession.Find<GarvanexTextBox>(form, x => x.Name == "_port").TextEdit.ErrorText);

                page.PasswordBlock.Password1.Value = "secret";
                // Filling in the password clears the box's message straight away, before OK is
                // pressed again.
                Assert.Equal(string.Empty, MainWindowSession.Find<GarvanexCheckedPasswordBox2>(form).TextEdit.ErrorText);
                ok.PerformClick();
            });

            Assert.True(dialog.Result.IsSuccess);
        }

        /// <summary>
        /// Opens the bulk editor on both devices of the Devices table, as a user selecting both rows and pressing Edit.
        /// </summary>
        private Garvanex.Shell.Views.BulkEdit.Device.DevicesDialogViewModel EditBothDevices(Action<Form, Garvanex.Shell.Views.BulkEdit.Device.DevicesDialogViewModel> answer)
        {
            // The session is disposed when this method returns. The dialog view model is returned
            // only so the caller can read its state after the form has closed.
            using (var session = new MainWindowSession(_host.Port))
            {
                var devices = session.ShowTable<DevicesTableViewModel>(ViewType.Devices);
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)MainWindowSession.Find<DevExpress.XtraGrid.GridControl>(MainWindowSession.Find<DevicesTableView>(session.Form)).MainView;
                // Clearing the selection first leaves only the two named rows selected.
                grid.ClearSelection();
                for (var row = 0; row < grid.RowCount; row++)
                    if (((DevicesTableItem)grid.GetRow(row)).Title is "Gate camera" or "Parking encoder")
                        grid.SelectRow(row);
                Garvanex.Shell.Views.BulkEdit.Device.DevicesDialogViewModel dialog = null;
                // Edit with two rows selected opens the bulk editor. AnswerDialogs hands its form
                // to the callback while it is shown.
                MainWindowSession.AnswerDialogs(() => devices.Actions.Single(x => x.ActionType == UserActionType.Edit).Execute(null), form =>
                {
                    dialog = (Garvanex.Shell.Views.BulkEdit.Device.DevicesDialogViewModel)MainWindowSession.Find<Garvanex.Shell.Views.BulkEdit.Device.DeviceView>(form).ViewModel;
                    answer(form, dialog);
                });
                // Stays null if no bulk editor form was shown.
                return dialog;
            }
        }
    }
}
