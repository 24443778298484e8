using System.ComponentModel;
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Shell.Views.Wizards.Utils;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Users
{
    /// <summary>
    /// A user the user wizard adds, as a grid row: its login (also its title), name, password and the group it
    /// joins (0 for none).
    /// </summary>
    public class UserTableItem : ValidatableGridItem
    {
        private int _groupId;

        public UserTableItem(User user)
        {
            User = user;
        }

        public User User { get; }

        public string LoginName
        {
            get => User.LoginName;
            [UsedImplicitly]
            set => SetProperty(() => User.LoginName, v => User.LoginName = User.Title = v, value);
        }

        public string FullName
        {
            get => User.FullName;
            [UsedImplicitly]
            set => SetProperty(() => User.FullName, v => User.FullName = v, value);
        }

        public string Password
        {
            get => User.Password;
            [UsedImplicitly]
            set => SetProperty(() => User.Password, v => User.Password = v, value);
        }

        public int GroupId
        {
            get => _groupId;
            set => SetField2(ref _groupId, value);
        }
    }

    /// <summary>
    /// The users of the user wizard; its delete raises Deleted for the page to remove them.
    /// </summary>
    public class UserTableViewModel : WizardTableViewModel<UserTableItem>
    {
        public UserTableViewModel(BindingList<UserTableItem> itemsSource) : base(itemsSource)
        {
        }
    }
}
