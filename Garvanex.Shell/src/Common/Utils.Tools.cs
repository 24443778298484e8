using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.MainView.CloudConnector;
using Garvanex.Shell.Views.MainView.CyberSecurity;
using Garvanex.Shell.Views.MainView.SystemUpgrade;

namespace Garvanex.Shell.Views.Common
{
    /// <summary>
    /// The main window's tool dialogs of the application menu.
    /// </summary>
    public static partial class Utils
    {
        /// <summary>
        /// The cloud connector, its pages loaded from the server's settings.
        /// </summary>
        public static void ShowCloudConnector()
        {
            var model = new CloudConnectorViewModel();
            model.Load();
            using (var view = new CloudConnectorView { ViewModel = new CloudConnectorDialogViewModel { MultiPageViewModel = model } })
            {
                DialogUtils.ShowDialogView(view);
            }
        }

        /// <summary>
        /// The system upgrade: the upgrade and hotfix tasks of the servers (under a Standard licence) and the
        /// installation packages.
        /// </summary>
        public static void ShowSystemUpgrade()
        {
            var model = new SystemUpgradeViewModel();
            model.Load();
            model.RefreshData();
            using (var view = new MultiPageDialogView { ViewModel = new MultiPageDialogViewModel { Caption = Resources.UpgradeSettingsViewModel_Caption, MultiPageViewModel = model } })
            {
                DialogUtils.ShowDialogView(view);
            }
        }

        /// <summary>
        /// The cyber-security report of the configuration the server holds now.
        /// </summary>
        public static void ShowCyberSecurityReport()
        {
            var report = new CyberSecurityReportDetailViewModel(CyberSecurityTreeItem.CreateReport());
            using (var view = new CyberSecurityReportDetailView { ViewModel = new CyberSecurityReportDetailDialogViewModel(report) })
            {
                DialogUtils.ShowDialogView(view);
            }
        }
    }
}
