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

        public PluginSetupView()
        {
            // Creates userManagementView, which must exist before the DataContext assignment
            // below.
            InitializeComponent();            
            _UserManagementVM = new UserManagementViewModel();
            // Set on the child itself, so it overrides any DataContext inherited from this view.
            userManagementView.DataContext = _UserManagementVM;
        }        
    }
}
