/*
 * Load copies a configuration into the fields while updates are suspended, builds the settings
 * view model for its system type and has it read that configuration, then resets change tracking
 * so the page opens unchanged. Changing SystemType afterwards swaps in a fresh settings view model
 * that reads the configuration held by the last Load, and asks the parent to refresh. Save writes
 * title, description, type and settings into the configuration it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.AccessControlConfig.InnerRangeIntegriti;

namespace Garvanex.Shell.Views.DetailViews.AccessControlConfig
{
    /// <summary>
    /// Details page of an access control configuration: its title, description and system, and the
    /// connection settings of that system (edited by the view model of its kind, when it has one).
    /// The system is chosen while the configuration is new.
    /// </summary>
    public class AccessControlConfigDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, ITitleProvider
    {
        private string _title;
        private string _description;
        private AccessControlSystemType _systemType;
        private IAccessControlConfigViewModel _configViewModel;
        private CentralServer.AccessControlConfig _accessControl;

        public AccessControlConfigDetailViewModel()
        {
            // A getter rather than a value, since ConfigViewModel is replaced whenever the system
            // type changes.
            RegisterSubModel(() => ConfigViewModel);
            AddValidationRule(() => Title, () => this, x => !string.IsNullOrWhiteSpace(x.Title),
                x => Resources.GenericValidation_FieldCannotBeEmptyOrSpaces_ErrorFormat);
        }

        [TrackChanges]
        public string Title
        {
            get => _title;
            [UsedImplicitly]
            set => SetProperty2(ref _title, value, nameof(Title));
        }

        [TrackChanges]
        public string Description
        {
            get => _description;
            [UsedImplicitly]
            set => SetProperty2(ref _description, value, nameof(Description));
        }

        [TrackChanges]
        public AccessControlSystemType SystemType
        {
            get => _systemType;
            set
            {
                // Choosing the type already set keeps the current settings view model and its
                // edits.
                if (!SetProperty2(ref _systemType, value, nameof(SystemType)))
                    return;

                // Settings of one system mean nothing to another: the new kind starts from the saved ones.
                ConfigViewModel = CreateConfigViewModel(value);
                ConfigViewModel?.ReadConfig(_accessControl);
                (ParentViewModel as ViewModel)?.Update();
            }
        }

        public bool IsNew { get; private set; }

        public IEnumerable<AccessControlSystemType> SystemTypes { get; } = Enum.GetValues(typeof(AccessControlSystemType)).Cast<AccessControlSystemType>().ToList();

        /// <summary>
        /// The connection settings of the chosen system; null for a system without any here.
        /// </summary>
        public IAccessControlConfigViewModel ConfigViewModel
        {
            get => _configViewModel;
            private set => SetProperty2(ref _configViewModel, value, nameof(ConfigViewModel));
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            _accessControl = (CentralServer.AccessControlConfig)resource;

            SuspendUpdates();
            // Fields are set directly, bypassing the setters, so loading neither builds a settings
            // view model through SystemType nor asks the parent to refresh.
            _title = _accessControl.Title;
            _description = _accessControl.Description;
            _systemType = _accessControl.SystemType;
            IsNew = _accessControl.IsNew();
            ConfigViewModel = CreateConfigViewModel(_systemType);
            ConfigViewModel?.ReadConfig(_accessControl);
            // Reset after the loaded values and settings are in place, so they form the baseline
            // rather than counting as edits.
            ResetChanges();
            ResumeUpdates(true);
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            var accessControl = (CentralServer.AccessControlConfig)resource;
            accessControl.Title = Title;
            accessControl.Description = Description;
            accessControl.SystemType = SystemType;
            // With no settings view model, this method leaves the configuration's connection
            // settings as it finds them.
            ConfigViewModel?.SaveConfig(accessControl);
        }

        private static IAccessControlConfigViewModel CreateConfigViewModel(AccessControlSystemType systemType)
        {
            // Only InnerRangeIntegriti gets a settings view model; every other type, Gallagher
            // included, gets null.
            return systemType == AccessControlSystemType.InnerRangeIntegriti ? new InnerRangeIntegritiConfigViewModel() : null;
        }
    }
}
