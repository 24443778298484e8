using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Garvanex.Controls.NavBar.NavigationTree;
using Garvanex.Infrastructure.Serialization;
using Garvanex.Shell.ViewServices;

namespace Garvanex.Shell
{
    /// <summary>
    ///     The client's own settings: the login defaults, the navigation tree layouts, remembered dialog answers,
    ///     table layouts and monitoring choices. They are read from one XML file and saved back to it.
    /// </summary>
    [XmlRoot("ConsoleApplication")]
    public class ConsoleApplication
    {
        public const string FileName = "ConsoleApplication.xml";

        [XmlIgnore]
        public string Path { get; private set; }

        public ConsoleApplicationSettings Settings { get; set; } = new ConsoleApplicationSettings();

        public DialogSettings DialogSettings { get; set; } = new DialogSettings();

        public TableSettings TableSettings { get; set; } = new TableSettings();

        public MonitoringSettings MonitoringSettings { get; set; } = new MonitoringSettings();

        public UpdateNotificationSettings UpdateNotificationSettings { get; set; } = new UpdateNotificationSettings();

        /// <summary>
        ///     Loads the user's settings file; the first time, the file shipped beside the program gives the defaults.
        /// </summary>
        public static ConsoleApplication Load(string userFolder)
        {
            var path = System.IO.Path.Combine(userFolder, FileName);
            var source = File.Exists(path) ? path : System.IO.Path.Combine(Application.StartupPath, FileName);
            var application = File.Exists(source)
                ? File.ReadAllText(source).DeserializeXml<ConsoleApplication>()
                : new ConsoleApplication();
            application.Path = path;
            foreach (var section in new SettingsSection[] { application.Settings, application.DialogSettings, application.TableSettings, application.MonitoringSettings, application.UpdateNotificationSettings })
            {
                section.Owner = application;
            }

            return application;
        }

        public void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            File.WriteAllText(Path, this.SerializeXml());
        }
    }

    /// <summary>
    ///     A part of <see cref="ConsoleApplication" />; saving a part saves the whole file.
    /// </summary>
    public abstract class SettingsSection
    {
        [XmlIgnore]
        internal ConsoleApplication Owner { get; set; }

        public void Save() => Owner.Save();
    }

    public class ConsoleApplicationSettings : SettingsSection
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string UserName { get; set; }

        public NavigationTreeConfiguration NavigationTreeConfiguration { get; set; }

        [XmlIgnore]
        public IDictionary<Type, NavigationTreeConfiguration> ViewNavigationTreeConfigurations { get; } = new Dictionary<Type, NavigationTreeConfiguration>();

        /// <summary>
        ///     The per-view layouts as saved, keyed by the view's type name.
        /// </summary>
        public ViewNavigationTreeConfiguration[] ViewConfigurations
        {
            get => ViewNavigationTreeConfigurations.Select(x => new ViewNavigationTreeConfiguration { ViewType = x.Key.AssemblyQualifiedName, Configuration = x.Value }).ToArray();
            set
            {
                ViewNavigationTreeConfigurations.Clear();
                foreach (var item in value ?? new ViewNavigationTreeConfiguration[0])
                {
                    var type = Type.GetType(item.ViewType);
                    if (type != null)
                    {
                        ViewNavigationTreeConfigurations[type] = item.Configuration;
                    }
                }
            }
        }
    }

    public class ViewNavigationTreeConfiguration
    {
        public string ViewType { get; set; }

        public NavigationTreeConfiguration Configuration { get; set; }
    }

    public class DialogSettings : SettingsSection
    {
        public List<DefaultDialogResult> DialogResults { get; set; } = new List<DefaultDialogResult>();

        public void Reset() => DialogResults.Clear();
    }

    /// <summary>
    ///     A remembered answer of a dialog, valid until <see cref="ExpiresOn" /> (UTC) or for ever when null.
    /// </summary>
    public class DefaultDialogResult
    {
        public string Id { get; set; }

        public DateTime? ExpiresOn { get; set; }

        public DialogResult DialogResult { get; set; }
    }

    public class MonitoringSettings : SettingsSection
    {
        public List<string> IgnoredWarnings { get; set; } = new List<string>();

        public void SetIgnoredWarnings(IEnumerable<string> warnings) => IgnoredWarnings = warnings?.ToList() ?? new List<string>();
    }

    public class UpdateNotificationSettings : SettingsSection
    {
        public List<string> DismissedVersions { get; set; } = new List<string>();

        public void Reset() => DismissedVersions.Clear();
    }
}
