using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Shell;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.ScheduledPermission;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.EventsActions
{
    /// <summary>
    /// A scheduled permission made in its dialog against the central-server stand-in: the recipient
    /// and the resource are picked on the details page, the permissions page then offers the verbs
    /// between them, and the chosen one is stored with the time window.
    /// </summary>
    public class ScheduledPermissionDialogTests : IClassFixture<CentralServerHostFixture>
    {
        private readonly CentralServerHostFixture _host;

        public ScheduledPermissionDialogTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void A_scheduled_permission_is_stored_with_the_verb_chosen_for_the_picked_pair()
        {
            // The picker is shown; once it is up, the wanted row is taken as the user would.
            void Pick(System.Action open, int id) => MainWindowSession.AnswerDialogs(open, form =>
            {
                var selector = (GridSelectorViewModelBase<IResource>)MainWindowSession.All(form).OfType<GridSelectorViewBase<IResource>>().Single().ViewModel;
                selector.Current = selector.Items.Single(x => x.Id == id);
                selector.OkCommand.Execute(null);
            });
            using (new MainWindowSession(_host.Port, mainWindow: false))
            using (var form = new Form())
            {
                // As the tables do: the object is made before the dialog is shown.
                var viewModel = (ScheduledPermissionViewModel)MainWindowSession.ShowDialog(form, null, new ScheduledPermissionView()).ViewModel;

                Pick(() => viewModel.Details.SelectRecipientCommand.Execute(null), 1011);
                Pick(() => viewModel.Details.SelectResourceCommand.Execute(null), 1021);
                Assert.Equal(1011, viewModel.Details.RecipientId);

                viewModel.ActiveViewType = PageViewType.TemporaryPermissions;
                Application.DoEvents();
                var verbs = viewModel.TemporaryPermissions.PermissionGridItems;
                Assert.Equal(new[] { UserPermissions.View, UserPermissions.Playback, UserPermissions.Control }.OrderBy(x => x), verbs.Select(x => x.Permission).OrderBy(x => x));
                verbs.Single(x => x.Permission == UserPermissions.Playback).IsSelected = true;

                Assert.True(viewModel.ApplyChanges(false));
                var stored = Globals.CurrentSession.DataReader.GetData<ScheduledPermission>().Values.Single(x => x.Id == viewModel.CsObject.Id);
                Assert.Equal(1011, stored.RecipientId);
                Assert.Equal(1021, stored.ResourceId);
                Assert.Equal(UserPermissions.Playback, stored.Permissions);
                Assert.True(stored.TimeTo > stored.TimeFrom);
            }
        }
    }
}
