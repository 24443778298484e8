using System.ComponentModel;
using Garvanex.Controls;
using Garvanex.Controls.NavBar;
using Garvanex.Data.Local;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Users
{
    /// <summary>
    /// The user wizard: the users it adds to its data set, each with its login, password and group.
    /// </summary>
    public class UserWizardViewModel : MultiPageViewModel
    {
        public UserWizardViewModel(CsObjectDataSet dataSet = null)
        {
            DataSet = dataSet ?? new CsObjectDataSet();
            Groups.Add(new NavBarGroup { ImageType = NavBarImageType.Item, Text = Resources.UserWizardViewModel_Caption });
            Items.Add(new NavBarItem { Text = Resources.UserDetailPageViewModel_Text, ImageType = ImageType.User, Group = Groups[0], Value = 0 });
            Pages.Add(new UserDetailPageViewModel(this) { NavBarItem = Items[0] });
            // The wizard always reports itself as changed, so OK saves its pages.
            RegisterGetIsChangedDelegate(() => true);
        }

        public CsObjectDataSet DataSet { get; }

        /// <summary>
        /// The users the wizard adds.
        /// </summary>
        public BindingList<UserTableItem> Users { get; } = new BindingList<UserTableItem>();
    }
}
