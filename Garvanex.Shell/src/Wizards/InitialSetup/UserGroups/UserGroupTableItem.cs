using CentralServer;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Shell.Views.Wizards.Utils;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.UserGroups
{
    /// <summary>
    /// A user group of the user-group wizard, as a grid row; the title is the group's own.
    /// </summary>
    public class UserGroupTableItem : ValidatableGridItem, ICsObjectRow<UserGroup>
    {
        public UserGroupTableItem(UserGroup userGroup)
        {
            UserGroup = userGroup;
        }

        /// <summary>
        /// The row of a group of the wizard's data set.
        /// </summary>
        public UserGroupTableItem(ICsObjectRow<UserGroup> row) : this(row.CsObject)
        {
        }

        public UserGroup UserGroup { get; }

        public UserGroup CsObject => UserGroup;

        ICSObject ICsObjectRow.CsObject => UserGroup;

        public string Title
        {
            get => UserGroup.Title;
            [UsedImplicitly]
            set => SetProperty(() => UserGroup.Title, v => UserGroup.Title = v, value);
        }
    }

    /// <summary>
    /// The groups of the user-group wizard; its delete raises Deleted for the page to remove them.
    /// </summary>
    public class UserGroupTableViewModel : WizardTableViewModel<UserGroupTableItem>
    {
        public UserGroupTableViewModel(System.ComponentModel.BindingList<UserGroupTableItem> itemsSource) : base(itemsSource)
        {
        }
    }
}
