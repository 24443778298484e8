// Stand-in for the central server: what its recording server finds on the network (the devices the
// data file lists as discoverable) and the installation packages it can hand out (the files of a
// package folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CentralServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        private readonly List<NetworkDevicesSearchDevice> _discoverableDevices = new List<NetworkDevicesSearchDevice>();
        private readonly List<NetworkServersSearchServer> _discoverableServers = new List<NetworkServersSearchServer>();

        /// <summary>
        /// Folder of the installation packages, each file named Kind-Version-Architecture.ext
        /// (Server-5.2.0-x64.pkg); null when the packages come from the data file.
        /// </summary>
        public string PackageFolder { get; set; }

        private void LoadDiscoveryAndPackages(JObject root, string dataFolder)
        {
            foreach (JObject item in (JArray)root["discoverableDevices"] ?? new JArray())
                _discoverableDevices.Add(item.ToObject<NetworkDevicesSearchDevice>(JsonSerializer.CreateDefault()));
            foreach (JObject item in (JArray)root["discoverableServers"] ?? new JArray())
                _discoverableServers.Add(item.ToObject<NetworkServersSearchServer>(JsonSerializer.CreateDefault()));
            var packageFolder = (string)root["packageFolder"];
            if (packageFolder != null)
                PackageFolder = Path.Combine(dataFolder, packageFolder);
        }

        /// <summary>
        /// The devices the server's network search finds.
        /// </summary>
        public List<NetworkDevicesSearchDevice> SearchNetworkDevices(int serverId)
        {
            lock (_lock)
            {
                Require<Server>(serverId);
                return _discoverableDevices.ToList();
            }
        }

        /// <summary>
        /// The upgrade task asked of each server, by server id. The stand-in drives no server's
        /// installer: a task stays as it was asked until it is cancelled or cleared.
        /// </summary>
        private readonly Dictionary<int, ServerInstallationStatus> _installationTasks = new Dictionary<int, ServerInstallationStatus>();

        public InstallationStatus RequestInstallation(InstallationTaskRequest request)
        {
            InstallationPackageData package = null;
            if (request.Action == InstallationTaskAction.Upload || request.Action == InstallationTaskAction.Install)
            {
                if (!GetInstallationPackages().TryGetValue(request.Package, out package))
                    throw new CSException(CSException.ObjectNotFound, "No " + request.Package + " installation package");
            }

            lock (_lock)
            {
                foreach (var serverId in request.ServerIds)
                {
                    Require<Server>(serverId);
                    switch (request.Action)
                    {
                        case InstallationTaskAction.Upload:
                        case InstallationTaskAction.Install:
                            var kind = request.IsHotFix ? "Hotfix " : "Upgrade ";
                            _installationTasks[serverId] = new ServerInstallationStatus
                            {
                                ObjectId = serverId,
                                State = InstallationState.Pending,
                                TargetVersion = package.Version,
                                Message = kind + package.Version + (request.Action == InstallationTaskAction.Install ? " installation requested" : " upload requested"),
                            };
                            break;
                        case InstallationTaskAction.Cancel:
                            if (_installationTasks.TryGetValue(serverId, out var task) && (task.State == InstallationState.Pending || task.State == InstallationState.Running))
                            {
                                task.State = InstallationState.Idle;
                                task.Message = "Cancelled";
                            }
                            break;
                        default:
                            _installationTasks.Remove(serverId);
                            break;
                    }
                }
            }
            return GetInstallationStatus();
        }

        /// <summary>
        /// The state of the task asked of the server, over its installed version.
        /// </summary>
        private void ApplyInstallationTask(ServerInstallationStatus status)
        {
            if (!_installationTasks.TryGetValue(status.ObjectId, out var task))
                return;
            status.State = task.State;
            status.TargetVersion = task.TargetVersion;
            status.Message = task.Message;
        }

        /// <summary>
        /// The newest package of each kind in the package folder.
        /// </summary>
        private Dictionary<InstallationPackages, InstallationPackageData> ScanPackageFolder()
        {
            var result = new Dictionary<InstallationPackages, InstallationPackageData>();
            if (!Directory.Exists(PackageFolder))
                return result;
            foreach (var file in new DirectoryInfo(PackageFolder).GetFiles())
            {
                var parts = Path.GetFileNameWithoutExtension(file.Name).Split('-');
                if (parts.Length != 3 || !Enum.TryParse(parts[0], out InstallationPackages kind) || !Version.TryParse(parts[1], out var version))
                    continue;
                if (result.TryGetValue(kind, out var known) && Version.Parse(known.Version) >= version)
                    continue;
                result[kind] = new InstallationPackageData { Version = parts[1], Architecture = parts[2], Size = file.Length };
            }
            return result;
        }
    }
}
