using System.Windows;
using System.Windows.Controls;

namespace DraroDex.Plugins.OSS.Views.UserControls
{
    /// <summary>
    /// Interaction logic for UserManagementControl.xaml
    /// </summary>
    public partial class UserManagementControl : UserControl
    {
        /// <summary>
        /// Loads the XAML layout: the users' watchlist permissions with Save and Cancel.
        /// </summary>
        public UserManagementControl()
        {
            InitializeComponent();
        }

        private void OpenFilterPopup(object sender, RoutedEventArgs e)
        {

        }
    }
}
