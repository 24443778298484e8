using System;
using System.Collections.Generic;

namespace CentralServer
{
    // The definitions an access control system reports to the server (its actions, their
    // parameters and its statuses), with the settings the administrator adds to each.

    public enum AccessControlSeverities
    {
        Normal = 0,
        Warning = 1,
        Alarm = 2,
    }

    [Flags]
    public enum SecurityActionFlags
    {
        None = 0,
        VisibleInMonitor = 1,
    }

    [Flags]
    public enum SecurityActionParameterFlags
    {
        None = 0,
        Required = 1,
    }

    public enum SecurityActionParameterTypes
    {
        Text = 0,
        Number = 1,
        Password = 2,
    }

    /// <summary>
    /// An action the access control system offers for resources of <see cref="Type"/>.
    /// </summary>
    [Serializable]
    public class SecurityAction
    {
        public ResourceType Type { get; set; }

        public string Token { get; set; }

        /// <summary>
        /// The system's own id of the action, the key of its localized title.
        /// </summary>
        public string InternalId { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// The title the administrator gave; null or empty keeps <see cref="Title"/>.
        /// </summary>
        public string CustomTitle { get; set; }

        public SecurityActionFlags Flags { get; set; }

        /// <summary>
        /// Tokens of the parameters the action takes, in order.
        /// </summary>
        public List<string> Params { get; set; } = new List<string>();
    }

    [Serializable]
    public class SecurityActionParameter
    {
        public string Token { get; set; }

        public string Title { get; set; }

        public string CustomTitle { get; set; }

        public SecurityActionParameterTypes Type { get; set; }

        public SecurityActionParameterFlags Flags { get; set; }
    }

    /// <summary>
    /// The value the administrator set for a parameter.
    /// </summary>
    [Serializable]
    public class SecurityActionParameterValue
    {
        public string Token { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A status the access control system reports for resources of <see cref="Type"/>.
    /// </summary>
    [Serializable]
    public class SecurityStatus
    {
        public ResourceType Type { get; set; }

        public string Token { get; set; }

        public string InternalId { get; set; }

        public string Title { get; set; }

        public string CustomTitle { get; set; }

        public AccessControlSeverities Severity { get; set; }

        public SecurityStatusFlags Flags { get; set; }
    }
}
