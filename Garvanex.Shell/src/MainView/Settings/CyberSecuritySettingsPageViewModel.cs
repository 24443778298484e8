/*
 * View model for a settings page with a single flag, ShowCyberSecurityWarnings. Load copies the
 * flag from the application settings and resets change tracking. Save writes it back to the
 * in-memory settings object.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Views;
using System.Windows.Forms;

namespace Garvanex.Shell.Views.MainView.Settings
{
    [View(typeof(CyberSecuritySettingsPageView))]
    public class CyberSecuritySettingsPageViewModel : PageViewModel
    {
        private bool _showCyberSecurityWarnings;

        public CyberSecuritySettingsPageViewModel(SettingsViewModel parent)
        {
            Parent = parent;
        }

        public SettingsViewModel Parent { get; }

        [TrackChanges]
        public bool ShowCyberSecurityWarnings
        {
            get => _showCyberSecurityWarnings;
            set => SetProperty2(ref _showCyberSecurityWarnings, value, nameof(ShowCyberSecurityWarnings));
        }

        public override void Load()
        {
            ShowCyberSecurityWarnings = Properties.Settings.Default.ShowCyberSecurityWarnings;
            // Makes the loaded value the baseline, so only later edits count as tracked changes.
            ResetChanges();

            Update();
        }

        public override void Save()
        {           
            // Only assigns the setting; no call here persists Settings.Default.
            Properties.Settings.Default.ShowCyberSecurityWarnings = ShowCyberSecurityWarnings;
        }
    }
}
