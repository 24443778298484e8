using DraroDex.Plugins.OSS.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DraroDex.Plugins.OSS.Views
{
    /// <summary>
    /// Window with one tab per watchlist the user may set up; the owner puts the watchlist
    /// controls into the Layout*Control panels. It opens over the plug-in's area.
    /// </summary>
    public partial class WatchlistSetupWindow : Window
    {
        public WatchlistSetupWindow(bool hasFaceWatchlistPermission, bool hasPeoplewatchlistPermission, bool hasVehiclewatchlistPermission,
            bool hasLPRWatchlistPermission, bool hasOCRWatchlistPermission, bool hasContainerWatchlistPermission,
            Rect pluginRect, Constants.PluginWorkspaceType workspaceType)
        {
            InitializeComponent();
            WorkspaceType = workspaceType;
            if (pluginRect.Width > 0 && pluginRect.Height > 0)
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = pluginRect.Left;
                Top = pluginRect.Top;
                Width = pluginRect.Width;
                Height = pluginRect.Height;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            var permissions = new[] { hasFaceWatchlistPermission, hasPeoplewatchlistPermission, hasVehiclewatchlistPermission,
                hasLPRWatchlistPermission, hasOCRWatchlistPermission, hasContainerWatchlistPermission };
            var first = permissions.ToList().IndexOf(true);
            WatchlistTabs.SelectedIndex = first;
        }

        /// <summary>The screen the window was opened from.</summary>
        public Constants.PluginWorkspaceType WorkspaceType { get; }

        private void WindowHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                DragMove();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
