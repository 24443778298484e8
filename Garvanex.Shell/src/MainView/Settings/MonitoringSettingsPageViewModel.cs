/*
 * View model for the monitoring settings page: a warnings flag, an auto-refresh interval edited in
 * seconds but stored in milliseconds, and a command that resets ignored monitoring warnings. Load
 * converts and loads both values and resets tracking; Save converts them back. The interval is
 * validated against 0 to 3600.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using static Garvanex.Shell.Events;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.Settings
{
    [View(typeof(MonitoringSettingsPageView))]
    public class MonitoringSettingsPageViewModel : PageViewModel
    {
        private bool _showMonitoringWarnings;
        private int _autoRefreshInterval;

        public MonitoringSettingsPageViewModel(SettingsViewModel parent)
        {
            Parent = parent;

            ResetMonitoringWarningsCommand = new HardCommand(ExecuteResetMonitoringWarningsCommand);

            // The error message is formatted with the same bounds, 0 and 3600, that the check
            // uses.
            AddValidationRule(() => AutoRefreshInterval, () => this, x => ValidationHelpers.IsInRange(x.AutoRefreshInterval, 0, 3600),
                x => string.Format(Properties.Resources.GenericValidation_FieldMustBeInRange_ErrorFormat, 0, 3600),
                ValidationSeverity.Error);

        }

        public SettingsViewModel Parent { get; }

        public ICommand ResetMonitoringWarningsCommand { get; }


        [TrackChanges]
        public bool ShowMonitoringWarnings
        {
            get => _showMonitoringWarnings;
            set => SetProperty2(ref _showMonitoringWarnings, value, nameof(ShowMonitoringWarnings));
        }

        [TrackChanges]
        public int AutoRefreshInterval
        {
            get => _autoRefreshInterval;
            set => SetProperty2(ref _autoRefreshInterval, value, nameof(AutoRefreshInterval));
        }

        public override void Load()
        {
            ShowMonitoringWarnings = Properties.Settings.Default.ShowMonitoringWarnings;
            // Integer division truncates: a stored 90500 shows as 90, and a later Save writes
            // 90000.
            AutoRefreshInterval= Properties.Settings.Default.AutoRefreshInterval/1000;

            ResetChanges();

            Update();
        }

        public override void Save()
        {
            Properties.Settings.Default.ShowMonitoringWarnings = ShowMonitoringWarnings;
            // The top of the validated range, 3600, becomes 3600000 ms, well within int range.
            Properties.Settings.Default.AutoRefreshInterval= AutoRefreshInterval*1000;
        }

        private void ExecuteResetMonitoringWarningsCommand()
        {
            // Passes null as the ignored-warnings value and saves the monitoring settings at once,
            // independent of the page's Save.
            Globals.ConsoleApplication.MonitoringSettings.SetIgnoredWarnings(null);
            Globals.ConsoleApplication.MonitoringSettings.Save();

            // Requests a refresh with Reset false so views reflect the change.
            Globals.Events.OnRefreshRequested(new RefreshRequestedEventArgs
            {
                Reset = false
            });

            Garvanex.Infrastructure.Bindings.DialogUtils.ShowInformation(
                Properties.Resources.GeneralSettignsPageViewModel_ResetMonitorWarningSettings,
                Properties.Resources.GeneralSettignsPageViewModel_ResetMonitorWarningSettings_Description,
                Properties.Resources.Dialog_Caption_Information,
                System.Windows.Forms.MessageBoxIcon.Information);

            // Runs after the information dialog is closed.
            Update();
        }
    }
}
