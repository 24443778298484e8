/*
 * Builds a user-group wizard with three pages under one navigation group. It works on a given
 * dataset or a newly created one. A synchronizer links the dataset's UserGroups collection to the
 * UserGroups binding list. Each page receives this view model, so it can reach DataSet and
 * UserGroups.
 */
using System.ComponentModel;
using Garvanex.Controls.NavBar;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Bindings;
using CentralServer;
using System.Net.NetworkInformation;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    public partial class UserGroupWizardViewModel : MultiPageViewModel
    {
        #region Constructors

        public UserGroupWizardViewModel(CsObjectDataSet dataSet = null)
        {
            DataSet = dataSet ?? new CsObjectDataSet();
            UserGroups = new BindingList<UserGroupTableItem>();

            // Both collections must exist before this line, which is why DataSet and UserGroups
            // are assigned first.
            new ObservableCollectionBindingListSynchronizer<ICsObjectRow<UserGroup>, UserGroupTableItem>(DataSet.UserGroups, UserGroups).Start();

            Groups.Add(new NavBarGroup() { ImageType = NavBarImageType.Item, Text = Shell.Properties.Resources.UserGroupWizardViewModel_Caption });

            // The Values 0, 1 and 2 equal each item's index in Items, and each page is paired with
            // the item at that same index.
            Items.Add(new NavBarItem() { Text = Shell.Properties.Resources.UserGroupDetailPageViewModel_Text, ImageType = NavBarImageType.Identity, Group = Groups[0], Value = 0 });
            Pages.Add(new UserGroupDetailPageViewModel(this) { NavBarItem = Items[0] });

            Items.Add(new NavBarItem() { Text = Shell.Properties.Resources.UserGroupResourcesPageViewModel_Text, ImageType = NavBarImageType.Multiple, Group = Groups[0], Value = 1 }); 
            Pages.Add(new UserGroupResourcesPageViewModel(this) { NavBarItem = Items[1] });

            Items.Add(new NavBarItem() { Text = Shell.Properties.Resources.GarvanexObjectView_GetDefaultViewInfo_AdministrationProfile, ImageType = NavBarImageType.Profiles, Group = Groups[0], Value = 2 });
            Pages.Add(new UserGroupAdminPermissionsPageViewModel(this) { NavBarItem = Items[2] });

            // The delegate returns true unconditionally, so any caller of it always gets a changed
            // result.
            RegisterGetIsChangedDelegate(() => true);
        }

        #endregion Constructors

        #region Properties

        public CsObjectDataSet DataSet { get; private set; }

        public BindingList<UserGroupTableItem> UserGroups { get; private set; }

        #endregion Properties
    }
}
