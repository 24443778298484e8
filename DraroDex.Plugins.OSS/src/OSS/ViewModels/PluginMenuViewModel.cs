using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Properties;
using System.Linq;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.ViewModels
{
    /// <summary>
    /// The settings menu of a result area. "Attribute settings" asks the host to open its
    /// attribute-setting window; when the settings file changed afterwards, the plug-in reloads
    /// them and asks the screen (OnHandleDisplayAlertWorkspace) to tell the user to reopen it.
    /// </summary>
    public class PluginMenuViewModel : ViewModelBase
    {
        private bool _IsOpenMenu;

        public delegate void OnHandleDisplayAlertWorkspaceEventHandler(bool isAlertSuccess, string message);

        /// <summary>Asks the screen to show (or hide) its alert line.</summary>
        public event OnHandleDisplayAlertWorkspaceEventHandler OnHandleDisplayAlertWorkspace;

        public PluginMenuViewModel()
        {
            OpenMenuCommand = new RelayCommand<object>(param => true, param => IsOpenMenu = !IsOpenMenu);
            OpenAttributeSettingCommand = new RelayCommand<object>(param => true, param => OpenAttributeSetting());
        }

        public ICommand OpenMenuCommand { get; set; }
        public ICommand OpenAttributeSettingCommand { get; set; }

        public bool IsOpenMenu
        {
            get => _IsOpenMenu;
            set { _IsOpenMenu = value; OnPropertyChanged(); }
        }

        public void OpenAttributeSetting()
        {
            IsOpenMenu = false;
            var before = Utilities.ReadAttbWithXMLFile();
            DraroDexFactory.OpenAttributeSettingWindow();
            var after = Utilities.ReadAttbWithXMLFile();
            var changed = before.Count != after.Count
                          || before.Zip(after, (a, b) => a.Name != b.Name || a.Type != b.Type || a.IsChecked != b.IsChecked).Any(c => c);
            if (changed)
            {
                AIPluginViewModel.OldAttributeSettings = AIPluginViewModel.AttributeSettings;
                AIPluginViewModel.AttributeSettings = after;
                OnHandleDisplayAlertWorkspace?.Invoke(true, Resources.ReopenEventMonitorMessage);
            }
        }
    }
}
