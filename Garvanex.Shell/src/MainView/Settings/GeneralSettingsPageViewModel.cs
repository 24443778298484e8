/*
 * Settings page for language, ID display, restricted features, server switching and the
 * server-side folders flag. Load fills the properties from user settings, the culture
 * configuration and the server policies, then resets change tracking. RequestSave runs before
 * Save: it warns about a language change and, when folders were switched off, tries to disable
 * them on the server at once. For a known folder-access error it offers a prompt, granting access
 * and retrying. _enableFoldersUpdateCompleted tells Save that this server write already succeeded.
 * Two commands reset the stored navigation tree and the dialog "never show again" choices.
 */
namespace Garvanex.Shell.Views.MainView.Settings
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    using CentralServer;

    using Garvanex.Data;
    using Garvanex.Infrastructure.Bindings;
    using Garvanex.Infrastructure.Bindings.Commands;
    using Garvanex.Infrastructure.Extensions;
    using Garvanex.Infrastructure.Utililities;
    using Garvanex.Shell.Helpers;
    using Garvanex.Shell.Properties;
    using Garvanex.Shell.Views.Common;
    using Garvanex.Views;

    [View(typeof(GeneralSettingsPageView))]
    public class GeneralSettingsPageViewModel : PageViewModel
    {
        private bool _enableFolders;
        /// <summary>
        /// Set only by DisableFolders after a successful write. Save then only refreshes the
        /// session instead of writing again, and clears the flag.
        /// </summary>
        private bool _enableFoldersUpdateCompleted;
        private bool _enableServerSwitch;
        private int _lcid;
        private bool _showEnableFolders;
        private bool _showIds;
        private bool _showRestrictedFeatures;

        /// <summary>
        ///     Initializes a new instance of the <see cref="GeneralSettingsPageViewModel" /> class.
        /// </summary>
        /// <param name="parent">Parent view model.</param>
        public GeneralSettingsPageViewModel(SettingsViewModel parent)
        {
            this.Parent = parent;

            // Each entry pairs an LCID with its display name, sorted by name, so Lcid selects one
            // of these entries.
            foreach (var info in CultureInfoConfiguration.GetUserAvailableCultureInfos().OrderBy(x => x.DisplayName))
            {
                var entry = new LookupEntry<int>(info.LCID, info.DisplayName);
                this.Locales.Add(entry);
            }

            this.ResetNeverShowAgainCommand = new HardCommand(this.ExecuteResetNeverShowAgainCommand);
            this.ResetNavigationTreeCommand = new HardCommand(this.ExecuteResetNavigationTreeCommand);
        }

        public SettingsViewModel Parent { get; }

        public ICommand ResetNeverShowAgainCommand { get; }

        public ICommand ResetNavigationTreeCommand { get; }

        public BindingList<ILookupEntry> Locales { get; } = new BindingList<ILookupEntry>();

        [TrackChanges]
        public bool EnableServerSwitch
        {
            get => _enableServerSwitch;
            set => this.SetProperty2(ref _enableServerSwitch, value, nameof(this.EnableServerSwitch));
        }

        [TrackChanges]
        public bool ShowRestrictedFeatures
        {
            get => _showRestrictedFeatures;
            set => this.SetProperty2(ref _showRestrictedFeatures, value, nameof(this.ShowRestrictedFeatures));
        }

        [TrackChanges]
        public bool ShowIds
        {
            get => _showIds;
            set => this.SetProperty2(ref _showIds, value, nameof(this.ShowIds));
        }

        [TrackChanges]
        public int Lcid
        {
            get => _lcid;
            set => this.SetProperty2(ref _lcid, value, nameof(this.Lcid));
        }

        [TrackChanges]
        public bool EnableFolders
        {
            get => _enableFolders;
            set => this.SetProperty2(ref _enableFolders, value, nameof(this.EnableFolders));
        }

        [TrackChanges]
        public bool ShowEnableFolders
        {
            get => _showEnableFolders;
            set => this.SetProperty2(ref _showEnableFolders, value, nameof(this.ShowEnableFolders));
        }

        public override void Load()
        {
            this.ShowRestrictedFeatures = Settings.Default.ShowRestrictedFeatures;
            this.ShowIds = Settings.Default.ShowIds;
            this.Lcid = CultureInfoConfiguration.GetUserPreferredCultureInfo().LCID;
            this.EnableFolders = this.ReadEnableFolders();
            // The option stays visible when folders are already on, even without the Tasks license
            // flag, so they can still be switched off.
            this.ShowEnableFolders = this.EnableFolders || Globals.License.FeatureFlags.HasFlag(LicenseFeatures.Tasks);
            this.EnableServerSwitch = Settings.Default.EnableServerSwitch;
            // Marks the loaded values as the baseline, so IsPropertyChanged in RequestSave and
            // Save reports only edits made after Load.
            this.ResetChanges();
            this.Update();
        }

        public override bool RequestSave()
        {
            // The language warning does not block saving; the new culture is stored in Save.
            if (this.IsPropertyChanged(nameof(this.Lcid)))
            {
                DialogUtils.ShowWarning(
                    Resources.SettingsViewModel_Validate_Language_has_been_changed,
                    Resources.SettingsViewModel_Validate_Application_restart_is_reqired_to_apply_the_changes,
                    Resources.Dialog_Caption_Warning);
            }

            // Only switching folders off is written here. If that write fails, the checkbox goes
            // back to on and saving is refused. Switching on is left to Save.
            if (this.IsPropertyChanged(nameof(this.EnableFolders)) && !this.EnableFolders && !this.DisableFolders())
            {
                this.EnableFolders = true;
                return false;
            }

            return true;
        }

        public override void Save()
        {
            if (this.IsPropertyChanged(nameof(this.EnableFolders)))
            {
                // The disable was already written in RequestSave, so only the session is
                // refreshed.
                if (_enableFoldersUpdateCompleted)
                {
                    _enableFoldersUpdateCompleted = false;
                    Globals.CurrentSession.RefreshAsync();
                }
                else if (!this.SaveEnableFolders())
                {
                    // A failed folders write returns before any other setting, including the
                    // language, is saved.
                    return;
                }
            }

            Settings.Default.ShowRestrictedFeatures = this.ShowRestrictedFeatures;
            Settings.Default.ShowIds = this.ShowIds;
            // Also updates the global flag, so the running application uses the new value as well
            // as the stored setting.
            Globals.ShowIds = this.ShowIds;
            Settings.Default.EnableServerSwitch = this.EnableServerSwitch;

            if (this.IsPropertyChanged(nameof(this.Lcid)))
            {
                CultureInfoConfiguration.SetUserPreferredCultureInfo(_lcid);
            }
        }

        private void ExecuteResetNavigationTreeCommand()
        {
            // Clears both the main and the per-view navigation tree layouts and saves them before
            // requesting a refresh.
            Globals.ConsoleApplication.Settings.NavigationTreeConfiguration = null;
            Globals.ConsoleApplication.Settings.ViewNavigationTreeConfigurations.Clear();
            Globals.ConsoleApplication.Settings.Save();
            Globals.Events.OnRefreshRequested(new Events.RefreshRequestedEventArgs { Reset = false });
            DialogUtils.ShowInformation(
                Resources.GeneralSettignsPageViewModel_ResetNavigationTree,
                Resources.GeneralSettignsPageViewModel_ResetNavigationTree_Description);
            this.Update();
        }

        private void ExecuteResetNeverShowAgainCommand()
        {
            // Both stores are reset before either is saved.
            Globals.ConsoleApplication.DialogSettings.Reset();
            Globals.ConsoleApplication.UpdateNotificationSettings.Reset();
            Globals.ConsoleApplication.DialogSettings.Save();
            Globals.ConsoleApplication.UpdateNotificationSettings.Save();

            DialogUtils.ShowInformation(
                Resources.GeneralSettignsPageViewModel_ResetDialogSettings,
                Resources.GeneralSettignsPageViewModel_ResetDialogSettings_Description);
            this.Update();
        }

        private bool ReadEnableFolders()
        {
            // Reads the single Policies entry (SingleOrDefault throws if there are several). If
            // there are no policies, no system policies or no flag value, the result is false.
            return Globals.CurrentSession.DataReader
                .GetData(new List<CSObjectTypes> { CSObjectTypes.Policies })
                .GetReadOnlyEntityMap<Policies>()
                .Values
                .SingleOrDefault()
                ?.CloneEx()
                .GetSystemPolicies()
                ?.SystemConfigurationFlags.HasFlag(SystemConfigurationFlags.EnableFolders)
                ?? false;
        }

        private UpdateResult WriteEnableFolders(bool value)
        {
            return this.WriteEnableFolders(value, false);
        }

        private UpdateResult WriteEnableFolders(bool value, bool handleFolderAccessError)
        {
            // Changes are made on the result of CloneEx, not on the entry returned by the
            // read-only map.
            var policies = Globals.CurrentSession.DataReader
                .GetData(new List<CSObjectTypes> { CSObjectTypes.Policies })
                .GetReadOnlyEntityMap<Policies>()
                .Values
                .SingleOrDefault()
                ?.CloneEx();

            if (policies == null)
            {
                // Null means nothing was sent; callers treat it like a failed response.
                return null;
            }

            var systemPolicies = policies.GetSystemPolicies();
            if (systemPolicies == null)
            {
                return null;
            }

            systemPolicies.SystemConfigurationFlags = systemPolicies.SystemConfigurationFlags.SetFlag(SystemConfigurationFlags.EnableFolders, value);
            policies.SetSystemPolicies(systemPolicies);

            return Common.Utils.UpdateObjects(
                new UpdateRequest
                {
                    UpdateRequestObjects = { policies.ToUpdateRequestObject() },
                },
                isErrorHandled: !handleFolderAccessError
                    ? null
                    : (_, response) => SystemFolderAccessRecoveryHelper.IsFoldersCannotBeDisabledError(response));
        }

        private bool SaveEnableFolders()
        {
            var response = this.WriteEnableFolders(this.EnableFolders);
            // This pattern treats both a null response and a nonzero error code as failure.
            if (response is not { ErrorCode: 0 })
            {
                return false;
            }

            Globals.CurrentSession.RefreshAsync();
            return true;
        }

        private bool DisableFolders()
        {
            // Each pass tries to disable folders. Success sets the flag, while any other error, or
            // the user cancelling the prompt, ends with false. Otherwise the missing access is
            // granted and the write is retried. Example: the first write fails with the folder
            // error, the user chooses Proceed and the grant succeeds, so the second pass writes
            // again.
            do
            {
                var response = this.WriteEnableFolders(false, true);
                if (response is { ErrorCode: 0 })
                {
                    _enableFoldersUpdateCompleted = true;
                    return true;
                }

                if (!SystemFolderAccessRecoveryHelper.IsFoldersCannotBeDisabledError(response))
                {
                    return false;
                }

                if (!this.ShowFolderAccessRecoveryPrompt())
                {
                    return false;
                }
            }
            while (this.GrantSystemFolderAccess());

            return false;
        }

        private bool ShowFolderAccessRecoveryPrompt()
        {
            var result = DialogUtils.ShowMessageBox(
                Resources.Dialog_Caption_Warning,
                Resources.GeneralSettingsPageViewModel_FolderDisableAccess_Caption,
                Resources.GeneralSettingsPageViewModel_FolderDisableAccess_Message,
                MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button2,
                customButtonText: new Dictionary<DialogResult, string>
                {
                    { DialogResult.Yes, Resources.GeneralSettingsPageViewModel_FolderDisableAccess_DisplayObjects },
                    { DialogResult.No, Resources.GeneralSettingsPageViewModel_FolderDisableAccess_Proceed },
                });

            // No is the Proceed button and retries directly. Yes first shows the missing objects,
            // and Cancel gives false.
            if (result == DialogResult.No)
            {
                return true;
            }

            return result == DialogResult.Yes && this.ShowMissingSystemFolderAccessObjects();
        }

        private bool ShowMissingSystemFolderAccessObjects()
        {
            var missingObjects = SystemFolderAccessRecoveryHelper.ReadMissingSystemFolderAccessObjects();
            var viewModel = new SingleItemSelectorViewModel<IResource>(() => missingObjects)
            {
                Caption = Resources.GeneralSettingsPageViewModel_MissingSystemFolderAccessObjects_Caption,
            };

            // Preselects the first missing object, if any, so the list opens with a current row.
            viewModel.Current = viewModel.Items.FirstOrDefault();

            using var wrapper = new ViewWrapper
            {
                View = new ResourceView
                {
                    ViewModel = viewModel,
                    TableCaption = Resources.GeneralSettingsPageViewModel_MissingSystemFolderAccessObjects_Caption,
                },
                Caption = Resources.GeneralSettingsPageViewModel_MissingSystemFolderAccessObjects_Caption,
                ViewHeaderControlMode = Garvanex.Controls.UserControls.GarvanexViewHeaderControl.ViewHeaderControlMode.Table,
            };

            // The dialog result decides whether DisableFolders goes on to grant access and retry.
            return (bool)DialogUtils.ShowDialogView(wrapper);
        }

        private bool GrantSystemFolderAccess()
        {
            var request = SystemFolderAccessRecoveryHelper.CreateGrantSystemFolderAccessRequest(
                SystemFolderAccessRecoveryHelper.ReadMissingSystemFolderAccessObjects(),
                Globals.CurrentSession.IdGenerator.GetNextId);
            // With nothing missing, no request is sent and true is returned, so DisableFolders
            // retries the write directly.
            if (request.UpdateRequestObjects.Count == 0)
            {
                return true;
            }

            var response = Common.Utils.UpdateObjects(request);
            return response is { ErrorCode: 0 };
        }
    }
}
