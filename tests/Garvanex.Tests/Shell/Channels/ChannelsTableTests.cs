/*
 * Drives the Channels table of a logged-in main window through its view models and grid:
 * navigation from a device, the host and port columns, the bulk editor and group assignment.
 * Titles sorts the item titles so comparisons do not depend on grid order. SelectParkingChannels
 * selects rows in the grid itself, so the table's own selection count is exercised. All tests
 * share one host, so data written by one test is seen by the others. For that reason the group
 * test deletes the group it creates.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.UserControls;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.BulkEdit.MultipleChannel;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.GenericGroup;
using Garvanex.Shell.Views.DetailViews.Shared.Groups;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Shell.Views.TableViews.Configuration.Channels;
using Garvanex.Shell.Views.TableViews.Configuration.Devices;
using Garvanex.Tests.Data;
using Xunit;
using static Garvanex.Tests.Shell.MainWindowSession;

namespace Garvanex.Tests.Shell.Channels
{
    /// <summary>
    /// The Channels table of the administration client and the channel bulk editor it opens, logged in to the
    /// central-server stand-in.
    /// </summary>
    public class ChannelsTableTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// One host per class, given by xUnit; each test opens its own session on its port.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public ChannelsTableTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// Sorted with the default string ordering, the same as the expected arrays the tests
        /// build.
        /// </summary>
        private static string[] Titles(ChannelsTableViewModel channels) => channels.Items.Select(x => x.Title).OrderBy(x => x).ToArray();

        /// <summary>
        /// The Channels table with the rows of both Parking channels chosen in the grid, as a user does.
        /// </summary>
        private static ChannelsTableViewModel SelectParkingChannels(MainWindowSession session)
        {
            var table = Find<ChannelsTableView>(session.Form);
            var channels = (ChannelsTableViewModel)table.ViewModel;
            // Refreshing first makes the grid rows reflect the stored channels before they are
            // matched by title.
            Wait(channels.RefreshAsync());
            var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(table).MainView;
            // Drops any earlier selection, so only the Parking rows end up selected.
            grid.ClearSelection();
            // The matching row indices are collected into a list before any row is selected. With
            // rows Gate camera 1, Parking east and Parking west, indices 1 and 2 would be
            // selected, whatever the grid's order.
            foreach (var row in Enumerable.Range(0, grid.RowCount).Where(x => ((ChannelsTableItem)grid.GetRow(x)).Title.StartsWith("Parking")).ToList())
                grid.SelectRow(row);
            // Requires exactly two Parking channels; any other count fails here rather than later
            // in the caller.
            Assert.Equal(2, channels.SelectedCount);
            return channels;
        }

        [Fact]
        public void Navigate_to_channels_lists_the_selected_devices_channels_and_the_navigation_tree_lists_all()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                var mainViewModel = Globals.GetMainView().MainViewModel;
                var devices = (DevicesTableViewModel)Find<DevicesTableView>(session.Form).ViewModel;
                var channels = (ChannelsTableViewModel)Find<ChannelsTableView>(session.Form).ViewModel;
                // Loads the devices so the grid holds the Gate camera row.
                Wait(devices.RefreshAsync());
                // Chosen in the grid, as a user clicks its row.
                var grid = (DevExpress.XtraGrid.Views.Grid.GridView)Find<DevExpress.XtraGrid.GridControl>(Find<DevicesTableView>(session.Form)).MainView;
                grid.ClearSelection();
                // The row is matched by reference to the table item; Single fails unless exactly
                // one row holds it.
                grid.SelectRow(Enumerable.Range(0, grid.RowCount).Single(x => grid.GetRow(x) == devices.Items.Single(i => i.Title == "Gate camera")));

                // Runs the table's one navigation action on the selected device.
                devices.Actions.Single(x => x.ActionType == UserActionType.Navigation).Execute(null);
                // The channel table fills after the action returns, so this waits for its single
                // row.
                WaitFor(() => channels.Items.Count == 1);

                Assert.Equal(ViewType.Channels, mainViewModel.ActiveViewType);
                Assert.Equal(new[] { "Gate camera 1" }, Titles(channels));
                // The path shows the device the table is bound to.
                Assert.Equal("Gate camera", mainViewModel.PathText);

                // Chosen in the navigation tree, the table is no longer bound to the device.
                mainViewModel.NavigationViewType = ViewType.Devices;
                mainViewModel.NavigationViewType = ViewType.Channels;
                // The expected list is built from every DeviceChannel the data reader holds,
                // sorted the same way as Titles.
                var all = Globals.CurrentSession.DataReader.GetData<DeviceChannel>().Values.Select(x => x.Title).OrderBy(x => x).ToArray();
                // Waits for the count first, so the titles are only compared once the table has
                // reloaded.
                WaitFor(() => channels.Items.Count == all.Length);
                Assert.Equal(all, Titles(channels));
            }
        }

        [Fact]
        public void Host_and_port_are_shown_for_the_channels_of_a_device_addressed_by_host_and_port()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                // Keyed by title; ToDictionary throws if two channels share one.
                var rows = session.ShowTable<ChannelsTableViewModel>(ViewType.Channels).Items.ToDictionary(x => x.Title);

                // Port is an int?, so both parts compare as nullable values.
                Assert.Equal(("192.0.2.10", (int?)80), (rows["Gate camera 1"].Host, rows["Gate camera 1"].Port));
                // The RTSP encoder's flags hold no HostPort.
                Assert.Equal((null, null), (rows["Parking east"].Host, rows["Parking east"].Port));
            }
        }

        [Fact]
        public void The_bulk_editor_opened_for_two_channels_writes_a_value_typed_over_differs_into_both_and_no_other()
        {
            // Declared outside the dialog callback so the checks after AnswerDialogs can read it.
            // The NotNull check below shows that the callback ran.
            MultipleChannelViewModel editor = null;
            using (var session = new MainWindowSession(_host.Port))
            {
                // Refreshes the cache so the clone starts from the stored values.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.DeviceChannel });
                // Works on a clone, so the cached object is unchanged until the update goes
                // through and the cache is refreshed.
                var east = (DeviceChannel)Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values.Single(x => x.Title == "Parking east").Clone();
                // Parking west keeps its seed time of 0, so the two selected channels differ.
                east.VideoLostTime = 10;
                // An ErrorCode of 0 is taken as the update having been stored.
                Assert.Equal(0, Garvanex.Shell.Views.Common.Utils.UpdateObjects(new UpdateRequest { UpdateRequestObjects = { new UpdateRequestObject(RequestOperationType.Update, east) } }).ErrorCode);
                var channels = SelectParkingChannels(session);
                // AnswerDialogs runs the Edit action and hands the modal form it opens to the
                // callback.
                AnswerDialogs(() => channels.Actions.Single(x => x.ActionType == UserActionType.Edit).Execute(null), form =>
                {
                    editor = Find<MultipleChannelView>(form).ViewModel;
                    // The channels' times differ, so the editor holds no value; the text typed over it is taken as a number.
                    var videoLostTime = Find<GarvanexTextBox>(form, x => x.Name == "_videoLostTime").TextEdit;
                    Assert.Null(videoLostTime.EditValue);
                    // Writes to the mask box and then validates, so the editor parses the text
                    // into its value as a typed entry would.
                    videoLostTime.MaskBox.Text = "45";
                    videoLostTime.DoValidate();
                    editor.OkCommand.Execute(null);
                });
                Assert.NotNull(editor);

                // The editor holds exactly the two selected channels.
                Assert.Equal(new[] { "Parking east", "Parking west" }, editor.Channels.Select(x => x.ChannelName).OrderBy(x => x));
                Assert.True(editor.IsClosed);
                // A second refresh makes the cache show what the editor stored.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.DeviceChannel });
                var stored = Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values.ToDictionary(x => x.Title, x => x.VideoLostTime);
                Assert.Equal(45, stored["Parking east"]);
                Assert.Equal(45, stored["Parking west"]);
                // Gate camera 1 was not selected, so it must not have taken the new time.
                Assert.NotEqual(45, stored["Gate camera 1"]);
            }
        }

        [Fact]
        public void Assign_group_puts_the_chosen_channels_in_a_new_channel_group_whose_members_page_lists_them()
        {
            using (var session = new MainWindowSession(_host.Port))
            {
                // The group gets the next id and the default folder and is stored before the table
                // is used, so the picker can list it.
                var group = new DeviceChannelGroup { Id = Globals.CurrentSession.IdGenerator.GetNextId(), Title = "Lanes", FolderId = Globals.CurrentSession.DefaultFolderId };
                Utils.UpdateObjects(new UpdateRequest { UpdateRequestObjects = { group.ToUpdateRequestObject() } });
                var channels = SelectParkingChannels(session);
                // The action is matched by its display text from the resources.
                AnswerDialogs(() => channels.Actions.Single(x => x.Text == Garvanex.Shell.Properties.Resources.ResourceTableViewModel_Actions_AssignGroup_Text).Execute(null), form =>
                {
                    var picker = (AddToGroupSelectorViewModel)Find<ResourceView>(form).ViewModel;
                    // Selects only the new group, then confirms the picker as its OK would.
                    picker.SetSelectedItems(picker.Items.Where(x => x.Title == "Lanes").ToList());
                    picker.ExecuteOkCommand();
                });

                // Read again from the data reader so the dialog opens on the stored group.
                group = Globals.CurrentSession.DataReader.GetData<DeviceChannelGroup>().Values.Single(x => x.Title == "Lanes");
                using (var dialog = new Form())
                using (var view = ShowDialog<GenericGroupView<DeviceChannelGroup>>(dialog, group))
                {
                    WaitFor(() => view.IsBound);
                    // The Members page's view model, reached through the dialog's page table.
                    var members = (MembersViewModel)((GenericGroupViewModel<DeviceChannelGroup>)view.ViewModel).PageViewModelInfos[PageViewType.Members].ViewModel;
                    // Members are listed by index, and those marked selected are the group's
                    // channels. The expected order is not sorted, so it relies on the order of
                    // Resources.
                    Assert.Equal(new[] { "Parking east", "Parking west" }, Enumerable.Range(0, members.Resources.Count).Where(members.GetIsSelected).Select(x => members.Resources[x].Title));
                }
                // The other tests list the seed's channels alone.
                Utils.UpdateObjects(new UpdateRequest { UpdateRequestObjects = { group.ToDeleteRequestObject() } });
            }
        }
    }
}
