/*
 * Code-behind that creates both view models, gives each to its part of the view as DataContext,
 * and keeps the password box and the connection view model's Password in step by hand in both
 * directions.
 */
using System.Windows;
using System.Windows.Controls;
using DraroDex.Plugins.OSS.ViewModels;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Interaction logic for PluginSetupView.xaml
    /// </summary>
    public partial class PluginSetupView : UserControl
    {        
        public UserManagementViewModel _UserManagementVM { get; set; }

        public AIServerConnectionViewModel _ConnectionVM { get; set; }

        public PluginSetupView()
        {
            InitializeComponent();            
            _UserManagementVM = new UserManagementViewModel();
            userManagementView.DataContext = _UserManagementVM;
            _ConnectionVM = new AIServerConnectionViewModel();
            _ConnectionVM.PropertyChanged += ConnectionVM_PropertyChanged;
            ConnectionGrid.DataContext = _ConnectionVM;
            // Seeds the box once, because the handler below only reacts to later changes of
            // SelectedConnection; a null password shows as empty.
            pwBox.Password = _ConnectionVM.Password ?? string.Empty;
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Also runs when code sets the box, so those copies echo back into the view model.
            _ConnectionVM.Password = pwBox.Password;
        }

        /// <summary>The PasswordBox cannot be bound, so a newly selected server's password is copied in.</summary>
        private void ConnectionVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only rewrites the box when the text differs, so an unchanged password raises no
            // extra PasswordChanged echo.
            if (e.PropertyName == "SelectedConnection" && pwBox.Password != (_ConnectionVM.Password ?? string.Empty))
            {
                pwBox.Password = _ConnectionVM.Password ?? string.Empty;
            }
        }        
    }
}
