/*
 * Holds four page settings: three booleans taken from application settings, and the preferred
 * culture as an LCID. The constructor fills Locales from the available cultures and registers two
 * reset commands. Load copies the stored values in, clears change tracking, then raises Loaded.
 * Save writes the booleans back, and writes the culture only when Lcid has changed, which is also
 * what IsRestartRequired reports. Each reset command resets and saves global settings, shows an
 * information dialog, then calls Update.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.MainView.Settings
{
    /// <summary>
    /// View model for the general settings page.
    /// </summary>
    [View(typeof(GeneralSettignsPageView))]
    public class GeneralSettignsPageViewModel : PageViewModel
    {
        #region Fields

        private bool _showIds;
        private bool _showRestrictedFeatures;
        private int _lcid;
        /// <summary>
        /// Filled once in the constructor and exposed through Locales; this same instance is what
        /// the view binds its language lookup to.
        /// </summary>
        private readonly System.ComponentModel.BindingList<ILookupEntry> _locales = new System.ComponentModel.BindingList<ILookupEntry>();
        private bool _showMonitoringWarnings;

        #endregion

        #region Constructor

        public GeneralSettignsPageViewModel(SettingsViewModel parent)
        {
            Parent = parent;

            var cultureInfoList = CultureInfoConfiguration.GetAvailableCultureInfos();
            // Sorting by display name makes the lookup list cultures alphabetically; each entry
            // pairs the LCID, the value bound to Lcid, with the name shown.
            foreach (var culture in cultureInfoList.OrderBy(x => x.DisplayName))
            {
                var entry = new LookupEntry<int>(culture.LCID, culture.DisplayName);
                _locales.Add(entry);
            }
            
            // Each command is stored in its property and registered in one expression; the view
            // binds its reset buttons to these properties.
            RegisterCommand(ResetNeverShowAgainCommand = new HardCommand(ExecuteResetNeverShowAgainCommand));
            RegisterCommand(ResetMonitoringWarningsCommand = new HardCommand(ExecuteResetMonitoringWarningsCommand));
        }
        private void ExecuteResetNeverShowAgainCommand()
        {
            // Both settings objects are reset before either is saved, and the information dialog
            // is shown only after both saves.
            Globals.ConsoleApplication.DialogSettings.Reset();
            Globals.ConsoleApplication.UpdateNotificationSettings.Reset();
            Globals.ConsoleApplication.DialogSettings.Save();
            Globals.ConsoleApplication.UpdateNotificationSettings.Save();
            DialogUtils.ShowInformation(Properties.Resources.GeneralSettignsPageViewModel_ResetDialogSettings, Properties.Resources.GeneralSettignsPageViewModel_ResetDialogSettings_Description, Properties.Resources.Dialog_Caption_Information, MessageBoxIcon.Asterisk, null);
            Update();
        }
        #endregion

        #region Properties

        public SettingsViewModel Parent { get; private set; }

        [TrackChanges]
        public bool ShowRestrictedFeatures
        {
            get { return _showRestrictedFeatures; }
            set { SetProperty2(ref _showRestrictedFeatures, value, "ShowRestrictedFeatures"); }
        }

        [TrackChanges]
        public bool ShowIds
        {
            get { return _showIds; }
            set { SetProperty2(ref _showIds, value, "ShowIds"); }
        }

        public ICommand ResetNeverShowAgainCommand { get; private set; }

        public ICommand ResetMonitoringWarningsCommand { get; private set; }
        [TrackChanges]
        public bool ShowMonitoringWarnings
        {
            get { return _showMonitoringWarnings; }
            set { SetProperty2(ref _showMonitoringWarnings, value, "ShowMonitoringWarnings"); }
        }

        [TrackChanges]
        public int Lcid
        {
            get { return _lcid; }
            set { SetProperty2(ref _lcid, value, "Lcid"); }
        }

        public System.ComponentModel.BindingList<ILookupEntry> Locales
        {
            get { return _locales; }
        }

        #endregion

        #region Methods

        public override void Load()
        {
            ShowRestrictedFeatures = Properties.Settings.Default.ShowRestrictedFeatures;
            ShowIds = Properties.Settings.Default.ShowIds;
            ShowMonitoringWarnings = Properties.Settings.Default.ShowMonitoringWarnings;
            // The language comes from the preferred culture configuration, not from
            // Properties.Settings, and Save writes it back through the same configuration.
            Lcid = CultureInfoConfiguration.GetPreferredCultureInfo().LCID;            

            // Clearing changes after the assignments above keeps the loaded values from counting
            // as edits, so Save and IsRestartRequired see only changes made after Load.
            ResetChanges();
            Update();

            // Raised last, once values and change state are both settled.
            OnLoaded();
        }

        public override void Save()
        {
            Properties.Settings.Default.ShowRestrictedFeatures = ShowRestrictedFeatures;
            Properties.Settings.Default.ShowIds = ShowIds;
            Properties.Settings.Default.ShowMonitoringWarnings = ShowMonitoringWarnings;
            // Unlike the booleans, which are assigned every time, the culture is stored only when
            // Lcid differs from its loaded value.
            if (IsPropertyChanged(((() => Lcid))))
            {
                CultureInfoConfiguration.SetPreferredCultureInfo(_lcid);
            }            
        }

        public bool IsRestartRequired()
        {
            // True whenever the language changed since Load, the same condition under which Save
            // stores a new culture.
            return IsPropertyChanged(((() => Lcid)));           
        }
        #endregion
        #region Events

        public event EventHandler Loaded;

        protected virtual void OnLoaded()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null reference.
            var handler = Loaded;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion
        private void ExecuteResetMonitoringWarningsCommand()
        {
            // Ignored warnings are set to null and saved, then a refresh is requested before the
            // dialog is shown.
            Globals.ConsoleApplication.MonitoringSettings.SetIgnoredWarnings(null);
            Globals.ConsoleApplication.MonitoringSettings.Save();
            Globals.Events.OnRefreshRequested();
            DialogUtils.ShowInformation(Properties.Resources.GeneralSettignsPageViewModel_ResetMonitorWarningSettings, Properties.Resources.GeneralSettignsPageViewModel_ResetMonitorWarningSettings_Description, Properties.Resources.Dialog_Caption_Information, MessageBoxIcon.Asterisk, null);
            Update();
        }
    }
}
