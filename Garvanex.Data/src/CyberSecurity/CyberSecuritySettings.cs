using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;

namespace Garvanex.Data.CyberSecurity
{
    /// <summary>
    /// A cyber-security rule the system can enforce.
    /// </summary>
    public enum CyberSecurityId
    {
        /// <summary>
        /// Recording directories must be fully encrypted.
        /// </summary>
        [Description("Encrypted recording directories")]
        DirectoryFullEncryption,

        /// <summary>
        /// Device passwords must be strong: long enough and mixing letters and digits.
        /// </summary>
        [Description("Strong device passwords")]
        StrongDevicePasswords
    }

    /// <summary>
    /// The cyber-security rules in force, as read from the server's <see cref="Policies"/>. Two settings are
    /// equal when they enforce the same rules.
    /// </summary>
    public class CyberSecuritySettings : IEquatable<CyberSecuritySettings>
    {
        public CyberSecuritySettings()
        {
        }

        public CyberSecuritySettings(IEnumerable<CyberSecurityId> items)
        {
            Items.UnionWith(items);
        }

        public ISet<CyberSecurityId> Items { get; } = new HashSet<CyberSecurityId>();

        public bool Equals(CyberSecuritySettings other) => other != null && Items.SetEquals(other.Items);

        public override bool Equals(object obj) => Equals(obj as CyberSecuritySettings);

        public override int GetHashCode() => Items.Aggregate(0, (hash, item) => hash ^ item.GetHashCode());
    }

    public static class CyberSecurityPoliciesExtensions
    {
        /// <summary>
        /// The rules named in the policies; names this client does not know are skipped.
        /// </summary>
        public static CyberSecuritySettings GetCyberSecuritySettings(this Policies policies)
        {
            var items = (policies.CyberSecurityItems ?? new List<string>())
                .Select(name => Enum.TryParse(name, out CyberSecurityId id) ? id : (CyberSecurityId?)null)
                .Where(id => id.HasValue)
                .Select(id => id.Value);
            return new CyberSecuritySettings(items);
        }
    }
}
