/*
 * Opens the dialog of a seeded channel through ShowDialog inside a logged-in MainWindowSession and
 * works on its ChannelViewModel and page view models, answering pickers through AnswerDialogs as a
 * user would. Most tests wait for the view to be bound, or for a page's data, before reading
 * anything. Saves go through ApplyChanges, and the stored result is read back with ReadChannel,
 * which first refreshes the channel cache from the server. Configuration blocks in
 * ConfigurationData are read through ConfigSerializer by element name. The last test uses a data
 * source page without a dialog and intercepts the overlay dialog it opens.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.Layouts;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Channel;
using Garvanex.Shell.Views.DetailViews.Channel.Editors;
using Garvanex.Tests.Data;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;
using Xunit;
using static Garvanex.Tests.Shell.MainWindowSession;

namespace Garvanex.Tests.Shell.Channels
{
    /// <summary>
    /// The dialog of one channel, logged in to the central-server stand-in.
    /// </summary>
    public class ChannelDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ChannelDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        internal static DeviceChannel ReadChannel(string title)
        {
            // Refreshes only the channel kind before reading, so a title just changed by
            // ApplyChanges is seen. Single throws when no channel, or more than one, has the
            // title.
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.DeviceChannel });
            return Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values.Single(x => x.Title == title);
        }

        [Fact]
        public void The_details_page_picks_a_storage_of_the_channels_server_and_a_changed_title_is_saved()
        {
            using (new MainWindowSession(_host.Port))
            {
                using (var dialog = new Form())
                using (var view = ShowDialog(dialog, ReadChannel("Parking east"), new ChannelView()))
                {
                    var channelViewModel = (ChannelViewModel)view.ViewModel;
                    // Waits until the view is bound to its view model before its pages or controls
                    // are read.
                    WaitFor(() => view.IsBound);

                    // A channel of this kind gets both the data source and the VCA configuration
                    // pages.
                    Assert.True(channelViewModel.PageViewModelInfos.ContainsKey(PageViewType.ChannelDataSourceConfiguration));
                    Assert.True(channelViewModel.PageViewModelInfos.ContainsKey(PageViewType.ChannelVcaConfiguration));
                    var details = (ChannelDetailViewModel)channelViewModel.PageViewModelInfos[PageViewType.Details].ViewModel;
                    string[] offered = null;
                    // The picker is answered once it is shown, as a user does.
                    AnswerDialogs(() => details.SelectSubstreamStorageCommand.Execute(null), form =>
                    {
                        var picker = (EditableCsObjectSelectorViewModel<ServerStorage>)Find<ServerStorageSelectorView>(form).ViewModel;
                        // Records what the picker offers, which should be only storages of the
                        // channel's server; here there is one.
                        offered = picker.Items.Select(x => x.Title).ToArray();
                        picker.Current = picker.Items.First();
                        picker.OkCommand.Execute(null);
                    });

                    Assert.Equal(new[] { "Main storage" }, offered);
                    // 5 is the id of the picked storage, set on the details page model before
                    // anything is saved.
                    Assert.Equal(5, details.SubstreamStorageId);
                    // The id is set without a notice of its own; the refresh after the pick shows it at once.
                    Assert.Equal("Main storage", Find<GarvanexIconEditBox>(view, x => x.Name == "_substreamStorage").GarvanexIconTextEditButton.IconTextEdit.Text);
                    details.Title = "Parking east gate";
                    // ApplyChanges(true) saves the title and the storage together, so ReadChannel
                    // then finds the channel only under its new title.
                    Assert.True(channelViewModel.ApplyChanges(true));
                }

                var stored = ReadChannel("Parking east gate");
                Assert.Equal(5, stored.SubStreamStorageId);
            }
        }

        [Fact]
        public void A_channel_without_a_device_shows_its_details_page_without_edge_recording()
        {
            // A channel built in memory, with a fresh id, server 1 and no device; it is never
            // saved.
            using (new MainWindowSession(_host.Port))
            using (var dialog = new Form())
            using (var view = ShowDialog(dialog, new DeviceChannel { Id = Globals.CurrentSession.IdGenerator.GetNextId(), Title = "Loose channel", ServerId = 1 }, new ChannelView()))
            {
                var channelViewModel = (ChannelViewModel)view.ViewModel;
                WaitFor(() => view.IsBound);

                Assert.Null(channelViewModel.Device);
                // Without a device, edge recording counts as unsupported and its storage box is
                // hidden.
                Assert.False(((ChannelDetailViewModel)channelViewModel.PageViewModelInfos[PageViewType.Details].ViewModel).IsEdgeRecordingSupported);
                Assert.False(Find<GarvanexIconEditBox>(view, x => x.Name == "_edgeStreamStorage").Visible);
            }
        }

        [Fact]
        public void An_rtsp_channel_shows_its_rtsp_page_with_the_stored_stream_type_and_a_changed_stream_type_is_saved()
        {
            using (new MainWindowSession(_host.Port))
            {
                using (var dialog = new Form())
                using (var view = ShowDialog(dialog, ReadChannel("Parking west"), new ChannelView()))
                {
                    var channelViewModel = (ChannelViewModel)view.ViewModel;
                    var rtsp = (RtspDetailViewModel)channelViewModel.PageViewModelInfos[PageViewType.ChannelRtspConfiguration].ViewModel;
                    WaitFor(() => view.IsBound);
                    // Its view reads its layout from its resources when the page is chosen.
                    channelViewModel.ActiveViewType = PageViewType.ChannelRtspConfiguration;
                    Assert.NotNull(Find<RtspDetailView>(view));
                    // The stream type is read only once the page reports that its data was
                    // received.
                    WaitFor(() => rtsp.IsDataReceived);

                    // Tcp is the stored type of the seeded channel; the offered list holds Udp,
                    // then Tcp.
                    Assert.Equal(RtspStreamType.Tcp, rtsp.RtspStreamType);
                    Assert.Equal(new[] { RtspStreamType.Udp, RtspStreamType.Tcp }, rtsp.RtspStreamTypes.ToArray());
                    rtsp.RtspStreamType = RtspStreamType.Udp;
                    Assert.True(channelViewModel.ApplyChanges(true));
                }
            }

            // The check runs in a new session, so it reads what the server stored.
            using (new MainWindowSession(_host.Port))
            {
                var stored = ReadChannel("Parking west");
                // The RTSP block is stored in ConfigurationData under Channel_Rtsp.
                Assert.Equal(RtspStreamType.Udp, ConfigSerializer.Default.GetElement<RtspConfiguration>(stored.ConfigurationData, "Channel_Rtsp").RtspStreamType);
            }
        }

        [Fact]
        public void An_rtsp_channel_shows_its_rtsp_device_page_and_a_typed_path_is_saved()
        {
            using (new MainWindowSession(_host.Port))
            using (var dialog = new Form())
            using (var view = ShowDialog(dialog, ReadChannel("Parking west"), new ChannelView()))
            {
                var channelViewModel = (ChannelViewModel)view.ViewModel;
                WaitFor(() => view.IsBound);
                // Its view reads its layout from its resources when the page is chosen.
                channelViewModel.ActiveViewType = PageViewType.ChannelRtspDeviceConfiguration;
                Assert.NotNull(Find<RtspDeviceDetailView>(view));
                ((RtspDeviceDetailViewModel)channelViewModel.PageViewModelInfos[PageViewType.ChannelRtspDeviceConfiguration].ViewModel).Path = "/stream1";
                Assert.True(channelViewModel.ApplyChanges(true));
            }

            using (new MainWindowSession(_host.Port))
            {
                // The device block is stored under Channel_RtspDevice and read as
                // RstpDeviceConfiguration.
                Assert.Equal("/stream1", ConfigSerializer.Default.GetElement<RstpDeviceConfiguration>(ReadChannel("Parking west").ConfigurationData, "Channel_RtspDevice").Path);
            }
        }

        [Fact]
        public void The_video_page_of_an_onvif_channel_offers_the_encoder_values_of_its_device_under_its_header_and_stream_headings()
        {
            using (new MainWindowSession(_host.Port))
            using (var dialog = new Form())
            using (var view = ShowDialog(dialog, ReadChannel("Gate camera 1"), new ChannelView()))
            {
                var channelViewModel = (ChannelViewModel)view.ViewModel;
                var video = (VideoConfigurationMapViewModel)channelViewModel.PageViewModelInfos[PageViewType.VideoConfiguration].ViewModel;
                // The video page fills from the device's encoder data, so nothing is read before
                // IsDataReceived.
                WaitFor(() => video.IsDataReceived);
                // A channel has no related items, so its dialog offers none.
                Assert.False(Find<GarvanexDropDownButton>(view, x => x.Name == "_relatedDropDown").Visible);

                var main = video.MainStreamConfigurationViewModel;
                // From the seeded device, the main stream lists two profiles, 1920x1080 as its
                // first resolution, and three frame rates.
                Assert.True(main.IsEditable);
                Assert.Equal(new[] { "Profile_1", "Profile_2" }, main.Profiles.Select(x => x.DisplayText));
                Assert.Equal("1920x1080", main.Resolutions.First().DisplayText);
                Assert.Equal(new[] { "5", "15", "25" }, main.FrameRates.Select(x => x.DisplayText));

                channelViewModel.ActiveViewType = PageViewType.VideoConfiguration;
                var page = Find<VideoConfigurationView>(view);
                // Lets the newly active page lay out before its header and headings are measured.
                Application.DoEvents();
                Assert.Equal(video.Title, page.Header.Text);
                // The header is sized to its caption, so the caption is not hidden under the page.
                Assert.True(page.Header.Height > 0);
                // Headings are ordered from left to right: main stream on the left, substream on
                // the right.
                Assert.Equal(new[] { "Main stream", "Substream" }, All(page).OfType<GarvanexHeading2>().OrderBy(x => x.Left).Select(x => x.Caption));

                // The details page sits in a wrapper with its caption, so the page's own header gives way.
                channelViewModel.ActiveViewType = PageViewType.Details;
                Application.DoEvents();
                Assert.False(Find<ChannelDetailView>(view).Header.Visible);
            }
        }

        [Fact]
        public void The_events_page_of_an_onvif_channel_lists_its_message_handlers_and_a_channel_save_keeps_them()
        {
            using (new MainWindowSession(_host.Port))
            {
                using (var dialog = new Form())
                using (var view = ShowDialog(dialog, ReadChannel("Gate camera 1"), new ChannelView()))
                {
                    var channelViewModel = (ChannelViewModel)view.ViewModel;
                    WaitFor(() => view.IsBound);
                    var info = channelViewModel.PageViewModelInfos[PageViewType.ChannelEventsConfiguration];
                    // The events page is visible for this channel and lists its two message
                    // handlers by name.
                    Assert.True(info.IsVisible);
                    Assert.Equal(new[] { "Gate motion", "Gate tamper" }, ((EventsDetailViewModel)info.ViewModel).Items.Select(x => x.Name));
                    ((ChannelDetailViewModel)channelViewModel.PageViewModelInfos[PageViewType.Details].ViewModel).VideoLostTimeSeconds = 7;
                    Assert.True(channelViewModel.ApplyChanges(true));
                }

                // Read back from the Channel_Events block, the handlers keep their names and their
                // order.
                var stored = ConfigSerializer.Default.GetElement<EventsConfiguration>(ReadChannel("Gate camera 1").ConfigurationData, "Channel_Events");
                Assert.Equal(new[] { "Gate motion", "Gate tamper" }, stored.MessageHandlers.Select(x => x.Name));
            }
        }

        [Fact]
        public void The_details_page_of_a_file_based_replication_channel_shows_its_replicated_stream_boxes()
        {
            using (new MainWindowSession(_host.Port))
            using (var dialog = new Form())
            using (var view = ShowDialog(dialog, ReadChannel("Archived gate camera"), new ChannelView()))
            {
                WaitFor(() => view.IsBound);
                // Sizes are read only after pending layout messages have been handled.
                Application.DoEvents();
                var wrapper = Find<GarvanexWrapper>(view, x => x.Name == "_replicationStreamsWrapper");
                var boxes = Find<GarvanexFlowLayoutPanel>(wrapper);

                Assert.True(wrapper.Visible);
                // The wrapper's panel takes the height of its check boxes and lies inside the wrapper.
                Assert.True(boxes.Height > 0);
                // The panel inside the wrapper is exactly as tall as the flow panel of boxes and
                // ends within the wrapper's height.
                Assert.Equal(boxes.Height, wrapper.Panel.Height);
                Assert.True(wrapper.Panel.Bottom <= wrapper.Height);
            }
        }

        [Fact]
        public void The_use_device_title_button_shows_once_the_proposal_is_known_and_hides_once_pressed()
        {
            using (new MainWindowSession(_host.Port))
            using (var dialog = new Form())
            using (var view = ShowDialog(dialog, ReadChannel("Parking east"), new ChannelView()))
            {
                WaitFor(() => view.IsBound);
                var details = (ChannelDetailViewModel)((ChannelViewModel)view.ViewModel).PageViewModelInfos[PageViewType.Details].ViewModel;
                var button = Find<GarvanexSimpleButton>(view, x => x.Name == "_useDeviceTitle");
                // The proposed title arrives after binding; once it is set, pumping messages lets
                // the button's visibility catch up.
                WaitFor(() => details.ProposedTitle != null);
                Application.DoEvents();

                Assert.True(button.Visible);
                button.PerformClick();
                // The click copies the proposal into Title, and afterwards the button is hidden.
                Assert.Equal(details.ProposedTitle, details.Title);
                Assert.False(button.Visible);
            }
        }

        [Fact]
        public void The_recording_configuration_picker_offers_none_and_the_seed_configuration()
        {
            using (new MainWindowSession(_host.Port))
            using (var dialog = new Form())
            using (var view = ShowDialog(dialog, ReadChannel("Gate camera 1"), new ChannelView()))
            {
                WaitFor(() => view.IsBound);
                var details = (ChannelDetailViewModel)((ChannelViewModel)view.ViewModel).PageViewModelInfos[PageViewType.Details].ViewModel;
                string[] offered = null;
                // Each pick opens the selector, records the offered titles, chooses the named one
                // and confirms with OK.
                void Pick(string title) => AnswerDialogs(() => details.SelectRecordingConfigCommand.Execute(null), form =>
                {
                    var picker = (SingleItemSelectorViewModel<IResource>)Find<ResourceView>(form).ViewModel;
                    offered = picker.Items.Select(x => x.Title).ToArray();
                    picker.Current = picker.Items.Single(x => x.Title == title);
                    picker.OkCommand.Execute(null);
                });

                Pick("Continuous recording");
                Assert.Equal(new[] { Garvanex.Shell.Properties.Resources.None, "Continuous recording" }, offered);
                // 26100 is the id the details page takes for the picked configuration, and picking
                // None sets it back to 0.
                Assert.Equal(26100, details.MainstreamRecordingConfigId);
                Pick(Garvanex.Shell.Properties.Resources.None);
                Assert.Equal(0, details.MainstreamRecordingConfigId);
            }
        }

        [Fact]
        public void The_data_source_page_opens_the_data_overlay_with_the_channels_overlay()
        {
            DataOverlayViewModel overlay = null;
            // Cancels the overlay dialog before it shows and keeps its view model, so the test
            // runs without a modal loop.
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                e.Cancel = true;
                overlay = ((DataOverlayDialogViewModel)Find<DataOverlayView>(e.Form).ViewModel).ViewModel;
            };
            using (var session = new MainWindowSession(_host.Port))
            {
                // Registers the handler with the session so that it runs when a dialog is about to
                // show.
                session.Answer(answer);
                // The page model is used without its view; Load gives it the channel.
                var page = new DataSourceConfigurationViewModel();
                page.Load(ReadChannel("Gate camera 1"), null);

                page.ShowMotionExclusionGridCommand.Execute(null);

                // The overlay holds exactly one POS output, placed and sized from a default
                // PosOverlayConfig.
                var text = overlay.VideoOverlayData.Items.OfType<GarvanexPosOutput>().Single();
                var defaults = new PosOverlayConfig();
                Assert.Equal((float)defaults.Rect.X, text.RelativeLocation.X);
                Assert.Equal(defaults.LineCount, text.LineCount);
                // Opening the overlay alone leaves it unchanged, and the cancelled dialog leaves
                // no overlay model on the page.
                Assert.False(overlay.IsChanged);
                Assert.Null(page.DataOverlayViewModel);
            }
        }
    }
}
