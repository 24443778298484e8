/*
 * Builds the shell view for an LDAP user group from two pages, Details and Members, and attaches
 * an LdapGroupViewModel. Each ViewInfo supplies a view-model factory and a view factory that wraps
 * the page in a ViewWrapper with its caption. Pages are therefore created from these delegates
 * when needed, not in the constructor.
 */
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Views.DetailViews.Shared.Groups;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.UserGroupLdap
{
    /// <summary>
    /// View of a LDAP user group.
    /// </summary>
    public class LdapGroupView : CsObjectView
    {
        #region Constructors

        public LdapGroupView()
        {
            // The Details page shows the group's title editor and uses the generic group text and
            // caption.
            this.ViewInfos.Add
                (PageViewType.Details, new ViewInfo
                {
                    Text = Garvanex.Shell.Properties.Resources.GenericGroupView_Text,
                    ImageType = ImageType.NewUserGroup,
                    ViewGenerator = vm => new ViewWrapper
                    {
                        View = new LdapGroupDetailView { ViewModel = vm },
                        Caption = Garvanex.Shell.Properties.Resources.GenericGroupView_Caption
                    },
                    ViewModelGenerator = () => new LdapGroupDetailViewModel()
                });

            // The Members page is read-only. It pairs ReadonlyMembersViewModel for user groups
            // with a ResourceSelectorView whose left side lists selected members and whose right
            // side lists available ones.
            this.ViewInfos.Add(
                        PageViewType.Members,
                        new ViewInfo
                        {
                            ViewGenerator = vm => new ViewWrapper
                            {
                                View = new ResourceSelectorView
                                {
                                    ViewModel = vm,
                                    LeftHeadingText = Garvanex.Shell.Properties.Resources.GarvanexObjectView_GetDefaultViewInfo_SelectedMembers,
                                    RightHeadingText = Garvanex.Shell.Properties.Resources.GarvanexObjectView_GetDefaultViewInfo_AvailableMembers
                                },
                                Caption = Garvanex.Shell.Properties.Resources.GarvanexObjectView_GetDefaultViewInfo_Members
                            },
                            ViewModelGenerator = () => new ReadonlyMembersViewModel(CSObjectTypes.UserGroup),
                            ImageType = ImageType.Group,
                            Text = Garvanex.Shell.Properties.Resources.GarvanexObjectView_GetDefaultViewInfo_Members
                        });


            this.ViewModel = new LdapGroupViewModel();
        }
        #endregion
    }
}
