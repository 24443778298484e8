using System;

namespace CentralServer
{
    /// <summary>
    /// System-wide configuration switches kept in the server's policy object.
    /// </summary>
    [Flags]
    public enum SystemConfigurationFlags
    {
        None = 0,
        /// <summary>Resources can be sorted into folders with their own access rights.</summary>
        EnableFolders = 1,
    }

    /// <summary>
    /// The system part of the server's policy object.
    /// </summary>
    [Serializable]
    public class SystemPolicies
    {
        public SystemConfigurationFlags SystemConfigurationFlags { get; set; }
    }

    public static class PoliciesExtensions
    {
        /// <summary>
        /// A copy of the system policies (a policy object is cloned shallowly, so the copy keeps a cached
        /// object unchanged); a new, empty set when the policy object holds none.
        /// </summary>
        public static SystemPolicies GetSystemPolicies(this Policies policies)
        {
            var systemPolicies = policies.SystemPolicies;
            return new SystemPolicies { SystemConfigurationFlags = systemPolicies?.SystemConfigurationFlags ?? SystemConfigurationFlags.None };
        }

        public static void SetSystemPolicies(this Policies policies, SystemPolicies systemPolicies)
        {
            policies.SystemPolicies = systemPolicies;
        }
    }
}
