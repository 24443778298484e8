using System;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Channel;
using Garvanex.Shell.Views.DetailViews.Channel.Editors;
using Garvanex.Tests.Data;
using Garvanex.Views;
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

        private static DeviceChannel ReadChannel(string title)
        {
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
                    WaitFor(() => view.IsBound);

                    Assert.True(channelViewModel.PageViewModelInfos.ContainsKey(PageViewType.ChannelDataSourceConfiguration));
                    Assert.True(channelViewModel.PageViewModelInfos.ContainsKey(PageViewType.ChannelVcaConfiguration));
                    var details = (ChannelDetailViewModel)channelViewModel.PageViewModelInfos[PageViewType.Details].ViewModel;
                    string[] offered = null;
                    // The picker is answered once it is shown, as a user does.
                    AnswerDialogs(() => details.SelectSubstreamStorageCommand.Execute(null), form =>
                    {
                        var picker = (EditableCsObjectSelectorViewModel<ServerStorage>)Find<ServerStorageSelectorView>(form).ViewModel;
                        offered = picker.Items.Select(x => x.Title).ToArray();
                        picker.Current = picker.Items.First();
                        picker.OkCommand.Execute(null);
                    });

                    Assert.Equal(new[] { "Main storage" }, offered);
                    Assert.Equal(5, details.SubstreamStorageId);
                    details.Title = "Parking east gate";
                    Assert.True(channelViewModel.ApplyChanges(true));
                }

                var stored = ReadChannel("Parking east gate");
                Assert.Equal(5, stored.SubStreamStorageId);
            }
        }

        [Fact]
        public void Ok_on_an_emptied_title_shows_the_error_on_the_page_and_in_the_page_list_and_saves_once_it_is_corrected()
        {
            using (new MainWindowSession(_host.Port))
            {
                using (var dialog = new Form())
                using (var view = ShowDialog(dialog, ReadChannel("Parking west"), new ChannelView()))
                {
                    var viewModel = (ChannelViewModel)view.ViewModel;
                    WaitFor(() => view.IsBound);
                    var title = Find<GarvanexTextEdit>(view, x => x.Name == "_title");
                    var details = Find<NavigatorViewsControl>(view).NavBarManager.NavigationItems.Single(x => Equals(x.Value, PageViewType.Details));

                    title.EditValue = "";
                    viewModel.OkCommand.Execute(null);

                    Assert.False(viewModel.IsClosed);
                    Assert.NotEmpty(title.ErrorText);
                    Assert.Contains(view.Controls.OfType<PictureBox>(), x => x.Visible);
                    Assert.True(details.IsNotificationVisible);
                    Assert.Equal("1", details.Notification.CriticalText);
                    // The seed's video-lost time of 0 s is out of range: a warning, shown but not blocking.
                    Assert.Equal("1", details.Notification.WarningText);
                    Assert.NotEmpty(Find<GarvanexTextBox>(view, x => x.Name == "_videoLostTime").TextEdit.ErrorText);
                    Assert.NotNull(ReadChannel("Parking west"));

                    title.EditValue = "Parking west gate";
                    viewModel.OkCommand.Execute(null);

                    Assert.True(viewModel.IsClosed);
                }

                Assert.NotNull(ReadChannel("Parking west gate"));
            }
        }

        [Fact]
        public void The_data_source_page_opens_the_data_overlay_with_the_channels_overlay()
        {
            DataOverlayViewModel overlay = null;
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) =>
            {
                e.Cancel = true;
                overlay = ((DataOverlayDialogViewModel)Find<DataOverlayView>(e.Form).ViewModel).ViewModel;
            };
            using (var session = new MainWindowSession(_host.Port))
            {
                session.Answer(answer);
                var page = new DataSourceConfigurationViewModel();
                page.Load(ReadChannel("Gate camera 1"), null);

                page.ShowMotionExclusionGridCommand.Execute(null);

                var text = overlay.VideoOverlayData.Items.OfType<GarvanexPosOutput>().Single();
                var defaults = new PosOverlayConfig();
                Assert.Equal((float)defaults.Rect.X, text.RelativeLocation.X);
                Assert.Equal(defaults.LineCount, text.LineCount);
                Assert.False(overlay.IsChanged);
                Assert.Null(page.DataOverlayViewModel);
            }
        }
    }
}
