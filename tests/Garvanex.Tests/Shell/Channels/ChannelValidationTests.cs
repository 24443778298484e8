/*
 * Checks that the channel dialog refuses to save while the title is empty, shows the error in
 * three places, and saves once the title is typed again. The test logs in, opens the dialog on the
 * stored channel and waits for it to bind. It then empties the title, runs OK and checks the error
 * indicators. Finally it types a new title, runs OK again and reads the channel back under its new
 * title.
 */
using System.Linq;
using System.Windows.Forms;
using Garvanex.Controls.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Channel;
using Garvanex.Tests.Data;
using Garvanex.Views;
using Xunit;
using static Garvanex.Tests.Shell.MainWindowSession;

namespace Garvanex.Tests.Shell.Channels
{
    /// <summary>
    /// What the channel dialog tells of invalid input, logged in to a central-server stand-in of its own.
    /// </summary>
    public class ChannelValidationTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// Supplied by xUnit through IClassFixture, so one host serves every test in the class;
        /// only its Port is used here.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public ChannelValidationTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void Ok_on_an_emptied_title_shows_the_error_on_the_page_and_in_the_page_list_and_saves_once_it_is_corrected()
        {
            // The session encloses the dialog so the login is still open for the read-back of the
            // saved channel after the dialog is disposed.
            using (new MainWindowSession(_host.Port))
            {
                using (var dialog = new Form())
                using (var view = ShowDialog(dialog, ChannelDialogTests.ReadChannel("Parking west"), new ChannelView()))
                {
                    var viewModel = (ChannelViewModel)view.ViewModel;
                    // The lookups and edits below go through the bound view, so this blocks until
                    // IsBound turns true.
                    WaitFor(() => view.IsBound);
                    var title = Find<GarvanexTextEdit>(view, x => x.Name == "_title");
                    // The page-list entry for the Details page, whose notification carries the
                    // counts of errors and warnings found on that page.
                    var details = Find<NavigatorViewsControl>(view).NavBarManager.NavigationItems.Single(x => Equals(x.Value, PageViewType.Details));

                    title.EditValue = "";
                    // Runs OK straight on the view model, as the button would.
                    viewModel.OkCommand.Execute(null);

                    // OK was refused, so the dialog stays open.
                    Assert.False(viewModel.IsClosed);
                    Assert.NotEmpty(title.ErrorText);
                    Assert.Contains(view.Controls.OfType<PictureBox>(), x => x.Visible);
                    Assert.True(details.IsNotificationVisible);
                    // The one critical item is the emptied title.
                    Assert.Equal("1", details.Notification.CriticalText);
                    // The seed's video-lost time of 0 s is out of range: a warning, shown but not blocking.
                    Assert.Equal("1", details.Notification.WarningText);
                    Assert.NotEmpty(Find<GarvanexTextBox>(view, x => x.Name == "_videoLostTime").TextEdit.ErrorText);
                    // Nothing was written, because the channel is still found under its old title.
                    Assert.NotNull(ChannelDialogTests.ReadChannel("Parking west"));

                    title.EditValue = "Parking west gate";
                    // What is typed refreshes the dialog: the page list drops the error and Apply is on.
                    Assert.Null(details.Notification?.CriticalText);
                    Assert.True(Find<GarvanexSimpleButton>(view, x => x.Text == Garvanex.Shell.Properties.Resources.GarvanexObjectView_ApplyButtonText).Enabled);
                    viewModel.OkCommand.Execute(null);

                    Assert.True(viewModel.IsClosed);
                }

                // Read after the dialog is disposed, so it shows that the second OK stored the new
                // title.
                Assert.NotNull(ChannelDialogTests.ReadChannel("Parking west gate"));
            }
        }
    }
}
