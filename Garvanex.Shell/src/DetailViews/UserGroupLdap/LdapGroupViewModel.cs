/*
 * Controls loading and saving of an LDAP user group in the configuration database. It registers
 * four pages: details, administration profile, time-based access and accessible folders. It also
 * exposes the membership page's view model to callers through IMembershipViewModelProvider.
 */
using Garvanex.Data;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Shared;
using Garvanex.Shell.Views.DetailViews.Shared.Groups;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.UserGroupLdap
{
    /// <summary>
    /// View model of <see cref="LdapGroupView"/>.
    /// </summary>
    public class LdapGroupViewModel : ResourceViewModel<CentralServer.UserGroupLdap>, IMembershipViewModelProvider
    {
        #region Constructors

        public LdapGroupViewModel()
            : base(DatabaseType.Config)
        {
            this.PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.Details));
            this.PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.AdministrationProfile));
            this.PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.TimeBasedAccess));
            // The accessible folders page appears only when the session allows folders. It is
            // still saved for a new group even when folders are not allowed.
            this.PageViewModelInfos.Register(new PageViewModelInfo(PageViewType.AccessibleFolders)
            {
                IsVisibleDelegate = () => Globals.CurrentSession.IsFoldersAllowed,
                IsSaveableDelegate = () => this.CsObject.IsNew() || Globals.CurrentSession.IsFoldersAllowed
            });
        }

        #endregion

        #region Methods

        protected override void BeforeLoad()
        {
            // Before each load, the session reader refreshes RemoteRigLdapServer objects from the
            // configuration database.
            Globals.CurrentSession.DataReader.Refresh(new[] { CSObjectTypes.RemoteRigLdapServer }, DatabaseType.Config);
        }

        #endregion

        #region IMembershipViewModelProvider Members

        MembershipViewModel IMembershipViewModelProvider.MembershipViewModel
        {
            get
            {
                // Returns null unless a Membership page has been registered.
                return this.PageViewModelInfos.ContainsKey(PageViewType.Membership)
                           ? (MembershipViewModel)this.PageViewModelInfos[PageViewType.Membership].ViewModel
                           : null;
            }
        }
        #endregion
    }
}
