/*
 * Keeps six per-user Shell preferences in the framework's application settings store: four flags
 * that start off, two warning flags that start on, and an interval whose default is 30000. Each
 * property reads and writes through the base class indexer under its own name, so the property
 * name is also the storage key. A renamed property no longer finds values stored under the old
 * name. All callers share the one Default instance.
 */
using System.Configuration;

namespace Garvanex.Shell.Properties
{
    /// <summary>
    ///     The Shell's user settings, kept per user by the settings provider of the framework.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so calls to its indexer from several threads are
        /// serialized; code reads and writes settings through this one shared object.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ShowIds
        {
            // The indexer returns object, so this unboxing cast only works while the stored value
            // keeps the declared bool type.
            get => (bool)this[nameof(ShowIds)];
            set => this[nameof(ShowIds)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ShowRestrictedFeatures
        {
            get => (bool)this[nameof(ShowRestrictedFeatures)];
            set => this[nameof(ShowRestrictedFeatures)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool EnableServerSwitch
        {
            get => (bool)this[nameof(EnableServerSwitch)];
            set => this[nameof(EnableServerSwitch)] = value;
        }

        /// <summary>
        /// The default is written as text; the settings framework converts it to the property's int
        /// type when no stored value exists.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("30000")]
        public int AutoRefreshInterval
        {
            get => (int)this[nameof(AutoRefreshInterval)];
            set => this[nameof(AutoRefreshInterval)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowMonitoringWarnings
        {
            get => (bool)this[nameof(ShowMonitoringWarnings)];
            set => this[nameof(ShowMonitoringWarnings)] = value;
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool ShowCyberSecurityWarnings
        {
            get => (bool)this[nameof(ShowCyberSecurityWarnings)];
            set => this[nameof(ShowCyberSecurityWarnings)] = value;
        }
    }
}
