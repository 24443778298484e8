/*
 * Exercises the Users table and the user, group and LDAP group dialogs against the central server
 * the class fixture hosts. Tests open dialogs through MainWindowSession.ShowDialog and set values
 * on page view models fetched by PageViewType. After pressing OK they check the result through a
 * new Session logged in as the user, or through Globals.CurrentSession's DataReader. The fixture
 * is shared, so saves made here stay for later tests: the user nina, the Operators group's device
 * right and the added folder link. DeviceActionsAllowedFor swaps Globals.CurrentSession for a
 * single check and always puts the previous session back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell;
using Garvanex.Shell.Data;
using Garvanex.Shell.Views;
using Garvanex.Shell.Views.Common.Folders.AssignedFolders;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Shell.Views.DetailViews.Shared.AdministrationProfile;
using Garvanex.Shell.Views.DetailViews.Shared.Permissions;
using Garvanex.Shell.Views.DetailViews.User;
using Garvanex.Shell.Views.DetailViews.UserGroupLdap;
using Garvanex.Shell.Views.TableViews;
using Garvanex.Shell.Views.TableViews.Configuration.Devices;
using Garvanex.Shell.Views.TableViews.Configuration.Users;
using Garvanex.Tests.Data;
using Xunit;

namespace Garvanex.Tests.Shell.Configuration
{
    /// <summary>
    /// The Users table and the user dialog, against the central-server stand-in.
    /// </summary>
    public class UsersTests : IClassFixture<CentralServerHostFixture>
    {
        /// <summary>
        /// One fixture instance for the whole class, so what one test saves on the server is seen
        /// by the tests run after it.
        /// </summary>
        private readonly CentralServerHostFixture _host;

        public UsersTests(CentralServerHostFixture host)
        {
            _host = host;
        }

        [Fact]
        public void The_users_table_lists_the_users_and_groups()
        {
            using (var client = new MainWindowSession(_host.Port))
            {
                var viewModel = client.ShowTable<UsersTableViewModel>(ViewType.Users);
                // Users come before groups; a user another test of this class adds may stand among them.
                Assert.Equal(new[] { "admin", "operator", "Administrators", "Operators" }, viewModel.Items.Select(x => x.Title).Where(x => x != "nina"));
                Assert.Equal(UserStatus.Enabled, viewModel.Items.Single(x => x.Title == "admin").Status);
            }
        }

        [Fact]
        public void A_new_user_saved_with_a_permission_and_an_administration_right_logs_in_with_them_and_its_permission_changes()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // A null object together with the default view type of the User type opens the
                // dialog for a new user. The cast fails if that default view is not a UserView.
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog(form, null, (UserView)Activator.CreateInstance(ServerModelHelpers.GetCsObjectInfo(typeof(CentralServer.User)).DefaultViewType)))
                {
                    var viewModel = (UserViewModel)view.ViewModel;
                    var details = viewModel.UserDetailViewModel;
                    // Title and login name both get nina. The login further down uses this login
                    // name together with the password below.
                    details.Title = details.LoginName = "nina";
                    // Both password fields carry the same text, as a user typing it twice would.
                    details.Password = details.Password2 = "nina1";
                    // The full name's box left empty hands on an empty text.
                    details.FullName = string.Empty;
                    // Every page is fetched from the same UserViewModel, so the single OK below
                    // saves all of their edits together.
                    var resources = viewModel.GetViewModel<UserResourcesViewModel>(PageViewType.UserResources);
                    resources.SelectedResource = resources.Resources.Single(x => x.Title == "Gate camera");
                    // The resource is chosen first, and the grid row for View is then ticked for
                    // it. The reopened dialog further down repeats the same order.
                    resources.PermissionGridItems.Single(x => x.Permission == UserPermissions.View).IsSelected = true;
                    var profile = viewModel.GetViewModel<AdministrationProfilePageViewModel>(PageViewType.AdministrationProfile);
                    profile.Permissions.Single(x => Equals(x.Permission, AdminPermissions.Management)).IsSet = true;

                    // OK saves the whole user. Result.IsApplied tells whether the save went
                    // through before any login is tried.
                    viewModel.OkCommand.Execute(null);
                    Assert.True(viewModel.Result.IsApplied);
                }

                int userId;
                // A new connection logs in as nina. A failed save or a wrong password therefore
                // fails here, before the rights are compared.
                using (var session = new Session(GarvanexConnection.CreateConnection(_host.Args("nina", "nina1"))))
                {
                    Assert.Equal(new[] { AdminPermissions.Management }, session.AdminPermissions.ToArray());
                    // Saved without a full name: the header and window title show the user's title.
                    Assert.Equal("nina", session.UserTitle);
                    // The id is kept because the second dialog and the permission lookup below
                    // both find the user by it, not by title.
                    userId = session.UserId;
                }

                // Reopened, the user's dialog shows the stored verb; swapping it for another changes the one record.
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog(form, Globals.CurrentSession.DataReader.GetData<CentralServer.User>().Values.Single(x => x.Id == userId), new UserView()))
                {
                    var viewModel = (UserViewModel)view.ViewModel;
                    var resources = viewModel.GetViewModel<UserResourcesViewModel>(PageViewType.UserResources);
                    resources.SelectedResource = resources.Resources.Single(x => x.Title == "Gate camera");
                    Assert.True(resources.PermissionGridItems.Single(x => x.Permission == UserPermissions.View).IsSelected);
                    resources.PermissionGridItems.Single(x => x.Permission == UserPermissions.View).IsSelected = false;
                    resources.PermissionGridItems.Single(x => x.Permission == UserPermissions.Playback).IsSelected = true;
                    viewModel.OkCommand.Execute(null);
                }

                // Single also shows that swapping View for Playback changed the one stored record
                // rather than adding a second one.
                var permission = Globals.CurrentSession.DataReader.GetData<Permission>().Values.Single(x => x.RecipientId == userId);
                // The record keeps resource id 1020, and its permissions are now Playback alone,
                // with View gone.
                Assert.Equal((1020, UserPermissions.Playback), (permission.ResourceId, permission.Permissions));
            }
        }

        [Fact]
        public void A_group_given_device_management_gives_its_users_the_device_actions_at_their_next_login()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // Checked before the change, so the true result at the end can only come from the
                // group edit.
                Assert.False(DeviceActionsAllowedFor("operator"));
                // The group cache is refreshed so the lookup below sees the Operators group as the
                // server stores it now.
                Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.UserGroup });
                var group = Globals.CurrentSession.DataReader.GetData<UserGroup>().Values.Single(x => x.Title == "Operators");
                using (var form = new Form())
                using (var view = MainWindowSession.ShowDialog<CsObjectView>(form, group))
                {
                    // The group dialog is a generic CsObjectView, so its view model is reached
                    // through the base type BaseObjectViewModel.
                    var viewModel = (BaseObjectViewModel)view.ViewModel;
                    var profile = viewModel.GetViewModel<AdministrationProfilePageViewModel>(PageViewType.AdministrationProfile);
                    profile.Permissions.Single(x => Equals(x.Permission, AdminPermissions.DeviceManagement)).IsSet = true;
                    viewModel.OkCommand.Execute(null);
                    Assert.True(viewModel.Result.IsApplied);
                }

                // DeviceActionsAllowedFor logs in anew. The right therefore reaches the operator
                // through its group at login, with no change made to the user itself.
                Assert.True(DeviceActionsAllowedFor("operator"));
            }
        }

        [Fact]
        public void The_administration_profile_page_of_a_user_shows_the_rights_of_its_group_as_inherited()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog(form, Globals.CurrentSession.DataReader.GetData<CentralServer.User>().Values.Single(x => x.Title == "operator"), new UserView()))
            {
                var profile = ((UserViewModel)view.ViewModel).GetViewModel<AdministrationProfilePageViewModel>(PageViewType.AdministrationProfile);
                // The Channels entry is looked up with Equals, the same way the other tests find
                // admin permissions.
                var channels = profile.Permissions.Single(x => Equals(x.Permission, AdminPermissions.Channels));
                // The Operators group (1010) grants Channels through its own profile; the user's profile sets nothing.
                Assert.False(channels.IsSet);
                Assert.Equal(new[] { 1010 }, channels.InheritedFrom);
            }
        }

        [Fact]
        public void A_new_LDAP_group_opens_with_its_administration_profile_page_loaded()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // The view is built directly rather than through ShowDialog. CreateObject then
                // starts a new, unsaved LDAP group in its editor.
                using var view = new LdapGroupView();
                var viewModel = (LdapGroupViewModel)view.ViewModel;
                viewModel.CsObjectEditor.CreateObject();
                // The LDAP group has no membership page, so the profile page has no groups to inherit from.
                Assert.True(viewModel.GetViewModel<AdministrationProfilePageViewModel>(PageViewType.AdministrationProfile).IsLoaded);
            }
        }

        [Fact]
        public void The_folder_access_page_shows_the_folders_linked_to_a_user_and_keeps_one_added()
        {
            using (new MainWindowSession(_host.Port, mainWindow: false))
            {
                // Each call opens the user's dialog again, so a later call sees what an earlier
                // one saved. For operator, the titles read before adding folder 1001 show Parking
                // only; the next opening shows Entrance and Parking.
                Assert.Equal(new[] { "Root folder" }, ShownFolders("admin", null));
                Assert.Equal(new[] { "Parking" }, ShownFolders("operator", 1001));
                Assert.Equal(new[] { "Entrance", "Parking" }, ShownFolders("operator", null));
            }
        }

        /// <summary>
        /// The folders the user's folder access page shows as selected; a folder id given is added and saved.
        /// </summary>
        private static string[] ShownFolders(string user, int? addedFolderId)
        {
            using (var form = new Form())
            using (var view = MainWindowSession.ShowDialog(form, Globals.CurrentSession.DataReader.GetData<CentralServer.User>().Values.Single(x => x.Title == user), new UserView()))
            {
                var viewModel = (UserViewModel)view.ViewModel;
                var folders = viewModel.GetViewModel<UserFoldersPageViewModel>(PageViewType.AccessibleFolders);
                // Keeps only the resources whose id the page reports as selected, in the page's
                // own resource order.
                var shown = folders.Resources.Where(x => folders.GetIsSelected(x.Id)).Select(x => x.Title).ToArray();
                // With no id given, the dialog is disposed without OK, so nothing is saved.
                if (addedFolderId.HasValue)
                {
                    folders.SetIsSelected(addedFolderId.Value, true);
                    viewModel.OkCommand.Execute(null);
                    Assert.True(viewModel.Result.IsApplied);
                }

                // The titles returned are the ones shown on opening; a folder just added does not
                // appear among them.
                return shown;
            }
        }

        /// <summary>
        /// Whether the Devices table offers its create actions to the user, logged in anew.
        /// </summary>
        private bool DeviceActionsAllowedFor(string user)
        {
            // The current session is kept so that the finally block can restore it even when the
            // check throws.
            var current = Globals.CurrentSession;
            // _host.Args gets the user name twice, as both login name and password.
            using (var session = new Session(GarvanexConnection.CreateConnection(_host.Args(user, user))))
            {
                // The table view model below is built while this user's session is current, so its
                // actions are judged for this user.
                Globals.CurrentSession = session;
                try
                {
                    // All is true on an empty sequence, so the check also passes when the table
                    // offers no create action at all.
                    return new DevicesTableViewModel().Actions.Where(x => x.ActionType == UserActionType.Create).All(x => x.IsAllowed);
                }
                finally
                {
                    Globals.CurrentSession = current;
                }
            }
        }
    }
}
