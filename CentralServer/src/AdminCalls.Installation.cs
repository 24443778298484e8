using System;
using System.Collections.Generic;

namespace CentralServer
{
    /// <summary>
    /// What an upgrade task asks of servers (see AdminSession.RequestInstallation).
    /// </summary>
    public enum InstallationTaskAction
    {
        /// <summary>Hand the package to the servers without installing it.</summary>
        Upload = 0,
        /// <summary>Hand the package to the servers and install it.</summary>
        Install = 1,
        /// <summary>Stop the running task.</summary>
        Cancel = 2,
        /// <summary>Forget the task and its outcome.</summary>
        ResetConfiguration = 3,
    }

    [Serializable]
    public class InstallationTaskRequest
    {
        public List<int> ServerIds { get; set; } = new List<int>();

        public InstallationTaskAction Action { get; set; }

        /// <summary>
        /// A hotfix of the installed version rather than an upgrade to another one.
        /// </summary>
        public bool IsHotFix { get; set; }

        public InstallationPackages Package { get; set; }
    }
}
