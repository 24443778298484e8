using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The User Management tab of the plug-in setup: the watchlist permissions of each user, as
    /// the host handed them to DraroDexFactory. Save hands the edited list back to the factory
    /// and tells the host to store it; Cancel shows the stored list again.
    /// </summary>
    public class UserManagementViewModel : ViewModelBase
    {
        private ObservableCollection<UserMng> _Users = new ObservableCollection<UserMng>();
        private UserMng _SelectedUser;

        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public UserManagementViewModel()
        {
            SaveCommand = new RelayCommand<object>(param => true, param => SaveUsers());
            CancelCommand = new RelayCommand<object>(param => true, param => LoadUsers());
            LoadUsers();
        }

        public ObservableCollection<UserMng> Users
        {
            get { return _Users; }
            set
            {
                _Users = value;
                OnPropertyChanged("Users");
            }
        }

        public UserMng SelectedUser
        {
            get { return _SelectedUser; }
            set
            {
                _SelectedUser = value;
                OnPropertyChanged("SelectedUser");
            }
        }

        /// <summary>Edits are made on copies, so the factory's list changes only on Save.</summary>
        public void LoadUsers()
        {
            var users = DraroDexFactory.GetUserMngConfig();
            Users = users == null
                ? new ObservableCollection<UserMng>()
                : new ObservableCollection<UserMng>(users.Select(x => (UserMng)Utilities.DeepCopy(x)));
        }

        public void SaveUsers()
        {
            try
            {
                DraroDexFactory.SetUserMngConfig(Users.ToList());
                DraroDexFactory.SaveUserMngConfigCB();
                LoadUsers();
            }
            catch (Exception ex)
            {
                Utilities.WriteLogException(ex.ToString(), MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
