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

        /// <summary>
        /// Folder of the installation packages, each file named Kind-Version-Architecture.ext
        /// (Server-5.2.0-x64.pkg); null when the packages come from the data file.
        /// </summary>
        public string PackageFolder { get; set; }

        private void LoadDiscoveryAndPackages(JObject root, string dataFolder)
        {
            foreach (JObject item in (JArray)root["discoverableDevices"] ?? new JArray())
                _discoverableDevices.Add(item.ToObject<NetworkDevicesSearchDevice>(JsonSerializer.CreateDefault()));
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
