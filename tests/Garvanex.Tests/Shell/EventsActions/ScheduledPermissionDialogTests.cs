using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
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

        private static IEnumerable<Control> Controls(Control control)
        {
            yield return control;
            foreach (Control child in control.Controls)
                foreach (var inner in Controls(child))
                    yield return inner;
        }

        [Fact]
        public void A_scheduled_permission_is_stored_with_the_verb_chosen_for_the_picked_pair()
        {
            EventActionDialogTests.LogIn(_host);
            var pick = 0;
            // The picker is shown; once it is up, the wanted row is taken as the user would.
            EventHandler<DialogUtils.DialogShowingEventArgs> answer = (s, e) => e.Form.Shown += (sender, args) =>
            {
                var selector = (GridSelectorViewModelBase<IResource>)Controls(e.Form).OfType<GridSelectorViewBase<IResource>>().Single().ViewModel;
                selector.Current = selector.Items.Single(x => x.Id == pick);
                selector.OkCommand.Execute(null);
            };
            DialogUtils.DialogShowing += answer;
            try
            {
                using (var form = new Form())
                {
                    // As the tables do: the object is made before the dialog is shown.
                    var view = new ScheduledPermissionView();
                    var viewModel = (ScheduledPermissionViewModel)view.ViewModel;
                    viewModel.CsObjectEditor.CreateObject();
                    form.Controls.Add(view);
                    form.Show();

                    pick = 1011;
                    viewModel.Details.SelectRecipientCommand.Execute(null);
                    pick = 1021;
                    viewModel.Details.SelectResourceCommand.Execute(null);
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
            finally
            {
                DialogUtils.DialogShowing -= answer;
                Globals.CloseCurrentSession();
                Globals.Reset();
            }
        }
    }
}
