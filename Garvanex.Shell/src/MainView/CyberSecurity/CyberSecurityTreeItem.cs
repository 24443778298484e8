using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data.CyberSecurity;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.MainView.CyberSecurity
{
    /// <summary>
    /// A finding of the report: the object it is about (null for the whole system) and what is wrong.
    /// </summary>
    public class CyberSecurityWarning
    {
        public CyberSecurityWarning(ICSObject relatedObject, string message)
        {
            RelatedObject = relatedObject;
            Message = message;
        }

        public ICSObject RelatedObject { get; }

        public string Message { get; }
    }

    /// <summary>
    /// A cyber-security rule the report checks, named by its category.
    /// </summary>
    public class CyberSecurityItem
    {
        public CyberSecurityItem(CyberSecurityId id)
        {
            Id = id;
            Category = new CyberSecurityCategory(id.GetEnumDisplayName());
        }

        public CyberSecurityId Id { get; }

        public CyberSecurityCategory Category { get; }
    }

    public class CyberSecurityCategory
    {
        public CyberSecurityCategory(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    /// <summary>
    /// A rule of the report with the warnings the configuration gives under it; the report lists the
    /// warnings of the selected items.
    /// </summary>
    public class CyberSecurityTreeItem
    {
        public CyberSecurityTreeItem(CyberSecurityItem item, List<CyberSecurityWarning> warnings)
        {
            Item = item;
            CyberSecurityWarnings = warnings;
        }

        public CyberSecurityItem Item { get; }

        public bool IsSelected { get; set; } = true;

        public List<CyberSecurityWarning> CyberSecurityWarnings { get; }

        /// <summary>
        /// Checks the session's configuration (read again from the server) against each rule, whether or not the server
        /// enforces it: every device whose password the device password check refuses under strong
        /// passwords (a device without one has an empty password).
        /// </summary>
        public static List<CyberSecurityTreeItem> CreateReport()
        {
            var strong = new CyberSecuritySettings(new[] { CyberSecurityId.StrongDevicePasswords });
            var deviceWarnings = new List<CyberSecurityWarning>();
            foreach (var device in Globals.CurrentSession.DataReader.GetData<Device>().Values.OrderBy(x => x.Title))
            {
                var validator = new DevicePasswordValidator(device, nameof(Device.Password), () => device.Password ?? string.Empty) { CyberSecuritySettings = strong };
                var error = validator.GetError();
                if (error != null)
                    deviceWarnings.Add(new CyberSecurityWarning(device, error));
            }

            return new List<CyberSecurityTreeItem>
            {
                new CyberSecurityTreeItem(new CyberSecurityItem(CyberSecurityId.StrongDevicePasswords), deviceWarnings)
            };
        }
    }
}
