/*
 * View model for a user record in the System database. Its constructor registers the Details,
 * Administration Profile, Time-Based Access and Accessible Folders pages, and all but Details are
 * hidden for the built-in anonymous user. Before loading, it refreshes controller configuration
 * groups. When the edited user is the signed-in user and a new password was set on the Details
 * page, it copies that password to the session connection after each database update and again on
 * an accepted close.
 */
using CentralServer;
using System;
using System.Windows.Forms;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.DetailViews.Shared.Groups;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.User
{
    public class UserViewModel :
        ResourceViewModel<CentralServer.User>,
        IMembershipViewModelProvider
    {

        #region Constructor

        public UserViewModel()
            : base(DatabaseType.System)
        {

            PageViewModelInfos.Register(
              new PageViewModelInfo(PageViewType.Details));

            // The administration profile and time-based access pages are hidden while the edited
            // resource is the built-in anonymous user; the delegates run later, so they test
            // whichever object is loaded at that time.
            PageViewModelInfos.Register(
              new PageViewModelInfo(PageViewType.AdministrationProfile)
                {
                    IsVisibleDelegate = () => ResourceAeObject.Id != BuiltInResources.AnonymousUserId
                });

            PageViewModelInfos.Register(
              new PageViewModelInfo(PageViewType.TimeBasedAccess)
                {
                    IsVisibleDelegate = () => ResourceAeObject.Id != BuiltInResources.AnonymousUserId
                });

            // The folders page needs both the session's folder permission and a non-anonymous
            // user, but it stays saveable for a new object even without that permission.
            PageViewModelInfos.Register(
              new PageViewModelInfo(PageViewType.AccessibleFolders)
              {
                  IsVisibleDelegate = () => Globals.CurrentSession.IsFoldersAllowed && ResourceAeObject.Id != BuiltInResources.AnonymousUserId,
                  IsSaveableDelegate = () => CsObject.IsNew() || Globals.CurrentSession.IsFoldersAllowed
              });

            DatabaseUpdated += UserViewModel_DatabaseUpdated;
            Closing += UserViewModel_Closing;
        }

        protected override void BeforeLoad()
        {
            // Reloads controller configuration groups from the System database before the user
            // record is loaded.
            Globals.CurrentSession.DataReader.Refresh(
                new[] { CSObjectTypes.ControllerConfigGroup, }, DatabaseType.System);
        }

        void UserViewModel_Closing(object sender, ClosingEventArgs e)
        {
            // Only an accepted close of the signed-in user's own record pushes the new password to
            // the session connection, so the session's credentials match the stored password.
            if (e.IsAccepted && Globals.CurrentSession.UserId == CsObject.Id)
            {
                var userDetailViewModel = (UserDetailViewModel)
                  PageViewModelInfos[PageViewType.Details].ViewModel;

                if (userDetailViewModel.IsSetPassword)
                {
                    Globals.CurrentSession.Connection.Password = userDetailViewModel.Password;
                    Globals.CurrentSession.Connection.UpdatePassword();
                }
            }
        }

        void UserViewModel_DatabaseUpdated(object sender, DatabaseUpdatedEventArgs e)
        {
            // Performs the same password sync as on close, run after each database update, and
            // reads the Details page through the UserDetailViewModel property.
            if (CsObject.Id == Globals.CurrentSession.UserId && UserDetailViewModel.IsSetPassword)
            {
                Globals.CurrentSession.Connection.Password = UserDetailViewModel.Password;
                Globals.CurrentSession.Connection.UpdatePassword();
            }
        }

        #endregion

        /// <summary>
        ///     Get the UserDetailViewModel.
        /// </summary>
        public UserDetailViewModel UserDetailViewModel
        {
            get
            {
                PageViewModelInfo pageViewModelInfo;

                // Returns null when no Details page is registered, rather than throwing.
                if (!PageViewModelInfos.TryGetValue(
                    PageViewType.Details,
                    out pageViewModelInfo))
                {
                    return null;
                }

                return (UserDetailViewModel)pageViewModelInfo.ViewModel;
            }
        }

        MembershipViewModel IMembershipViewModelProvider.MembershipViewModel
        {
            get
            {
                PageViewModelInfo pageViewModelInfo;

                // Returns null when no Membership page is registered, and this constructor
                // registers none.
                if (!PageViewModelInfos.TryGetValue(
                    PageViewType.Membership,
                    out pageViewModelInfo))
                {
                    return null;
                }

                return (MembershipViewModel)
                    pageViewModelInfo.ViewModel;
            }
        }

        /// <summary>
        /// If the copy window title contains spaces, then this will
        ///  put invalid information into the default description field.
        ///  so fixing this by replacing spaces with underscores.
        /// </summary>
        protected override string GetCopyTitle(CentralServer.User resource)
        {
            // Example: a base title "Copy of Admin" becomes "Copy_of_Admin".
            return base.GetCopyTitle(resource).Replace(" ", "_");
        }

    }
}
