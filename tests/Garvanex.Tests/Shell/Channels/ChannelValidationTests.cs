using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Controls.Controls;
using Garvanex.Shell;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Channel;
using Garvanex.Tests.Data;
using Garvanex.Views;
using Xunit;
using static Garvanex.Tests.Shell.MainWindowSession;

namespace Garvanex.Tests.Shell.Channels
{
    /// <summary>
    /// OK in the dialog of one channel with invalid input, logged in to the central-server stand-in.
    /// </summary>
    public class ChannelValidationTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ChannelValidationTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        private static string[] ChannelTitles()
        {
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.DeviceChannel });
            return Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values.Select(x => x.Title).ToArray();
        }

        [Fact]
        public void Ok_on_an_emptied_title_shows_the_error_on_the_page_and_in_the_page_list_and_saves_once_it_is_corrected()
        {
            using (new MainWindowSession(_host.Port))
            using (var dialog = new Form())
            {
                var channel = Globals.CurrentSession.DataReader.GetCache<DeviceChannel>().Values.Single(x => x.Title == "Parking west");
                using (var view = ShowDialog(dialog, channel, new ChannelView()))
                {
                    var viewModel = (ChannelViewModel)view.ViewModel;
                    WaitFor(() => view.IsBound);
                    var title = Find<GarvanexTextEdit>(view, x => x.Name == "_title");
                    var details = Find<NavigatorViewsControl>(view).NavBarManager.NavigationItems.Single(x => Equals(x.Value, PageViewType.Details));

                    title.EditValue = "";
                    viewModel.OkCommand.Execute(null);

                    Assert.False(viewModel.IsClosed);
                    Assert.NotEmpty(title.ErrorText);
                    Assert.True(details.IsNotificationVisible);
                    Assert.Equal("1", details.Notification.CriticalText);
                    Assert.Contains("Parking west", ChannelTitles());

                    title.EditValue = "Parking west gate";
                    viewModel.OkCommand.Execute(null);

                    Assert.True(viewModel.IsClosed);
                    Assert.Contains("Parking west gate", ChannelTitles());
                }
            }
        }
    }
}
