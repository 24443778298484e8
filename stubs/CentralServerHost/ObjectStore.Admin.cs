// Stand-in for the central server: the administration calls beyond object reads and writes, each
// answered from the store, from this machine (the stand-in is the recording server too) or refused
// when it needs hardware or a licence the stand-in does not have.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using BindingFoundation;
using CentralServer;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        private const string CloudServiceUrlSetting = "CloudServiceUrl";

        /// <summary>
        /// Groups of the external user directory, from the data file.
        /// </summary>
        private readonly List<string> _externalUserGroups = new List<string>();

        private readonly Dictionary<InstallationPackages, InstallationPackageData> _installationPackages = new Dictionary<InstallationPackages, InstallationPackageData>();

        /// <summary>
        /// What the driver of a device model offers, per model id: options of the device and of each
        /// channel, each a JSON object keyed by feature (as ConfigSerializer writes them).
        /// </summary>
        private readonly Dictionary<int, (string Device, string Channel)> _driverOptions = new Dictionary<int, (string Device, string Channel)>();

        private T Require<T>(int id) where T : CsObject
        {
            return Find<T>(id) ?? throw new CSException(CSException.ObjectNotFound);
        }

        private static bool IsLicensed(Feature feature)
        {
            return StandInLicense().Features.Contains(feature);
        }

        /// <summary>
        /// The fixed disks of this machine.
        /// </summary>
        public List<RecordingDiskInformation> GetRecordingDiskInformation()
        {
            const long mb = 1024L * 1024L;
            return DriveInfo.GetDrives()
                .Where(x => x.DriveType == DriveType.Fixed && x.IsReady && x.TotalSize > 0)
                .Select(x => new RecordingDiskInformation
                {
                    Path = x.RootDirectory.FullName,
                    FreeSpaceMB = x.AvailableFreeSpace / mb,
                    TotalSpaceMB = x.TotalSize / mb,
                    WritingModes = new List<StorageDirectoryWritingMode> { StorageDirectoryWritingMode.Overwrite, StorageDirectoryWritingMode.StopWhenFull },
                })
                .ToList();
        }

        /// <summary>
        /// Checks a directory on this machine. A directory the store already records into with
        /// encryption holds an encrypted archive: it asks for the password of its newest key, which
        /// is checked against the key's PBKDF2 hash.
        /// </summary>
        public DirectoryInfoResult GetDirectoryInfo(StorageDirectory storageDirectory, string password)
        {
            var directory = storageDirectory?.Path;
            var result = new DirectoryInfoResult { Path = directory };
            if (string.IsNullOrWhiteSpace(directory) || directory.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathRooted(directory))
            {
                result.Result = Result.InvalidPath;
                return result;
            }
            try
            {
                result.Exists = Directory.Exists(directory);
                result.Result = Result.Succeed;
            }
            catch (UnauthorizedAccessException)
            {
                result.Result = Result.AccessDenied;
                return result;
            }
            DirectoryKey key;
            lock (_lock)
            {
                key = All.OfType<StorageDirectory>()
                    .Where(x => x.Id != storageDirectory.Id && x.Path == directory && x.IsEncryptionEnabled)
                    .Select(x => x.Keys?.LastOrDefault())
                    .FirstOrDefault(x => x != null);
            }
            if (key != null && !IsKeyPassword(key, password))
            {
                result.IsPasswordReqired = true;
                result.Hint = key.Hint;
            }
            return result;
        }

        private static bool IsKeyPassword(DirectoryKey key, string password)
        {
            if (password == null || key.Salt == null || key.PasswordHash == null)
                return false;
            using (var derive = new System.Security.Cryptography.Rfc2898DeriveBytes(password, Convert.FromBase64String(key.Salt), 10000))
                return Convert.ToBase64String(derive.GetBytes(32)) == key.PasswordHash;
        }

        /// <summary>
        /// Sends a test mail through the mail server's host and port.
        /// </summary>
        public TestMailServerResponse TestMailServer(TestMailServerRequest request)
        {
            MailServer mailServer;
            lock (_lock)
            {
                mailServer = Find<MailServer>(request.MailServerId);
            }
            if (mailServer == null)
                return new TestMailServerResponse { Error = ErrorCodeEnum.ObjectNotFound, ErrorText = CSException.GetErrorMessage(CSException.ObjectNotFound) };
            if (string.IsNullOrWhiteSpace(mailServer.Host) || string.IsNullOrWhiteSpace(mailServer.Sender) || string.IsNullOrWhiteSpace(request.Email))
                return new TestMailServerResponse { Error = ErrorCodeEnum.InvalidAddress, ErrorText = "The mail server host, the sender or the recipient is missing" };
            try
            {
                using (var client = new SmtpClient(mailServer.Host, mailServer.Port > 0 ? mailServer.Port : 25) { Timeout = 10000 })
                using (var message = new MailMessage(mailServer.Sender, request.Email, request.Subject ?? string.Empty, request.Body ?? string.Empty))
                {
                    client.Send(message);
                }
                return new TestMailServerResponse { Error = ErrorCodeEnum.NoError };
            }
            catch (FormatException ex)
            {
                return new TestMailServerResponse { Error = ErrorCodeEnum.InvalidAddress, ErrorText = ex.Message };
            }
            catch (SmtpException ex)
            {
                return new TestMailServerResponse { Error = ErrorCodeEnum.ConnectionFailed, ErrorText = ex.InnerException?.Message ?? ex.Message };
            }
        }

        /// <summary>
        /// OPC servers are COM servers of the Windows host they run on, which the stand-in cannot
        /// reach: a known, enabled configuration succeeds when the data file holds its server's
        /// namespace, else it is answered with <see cref="CSException.NotSupported"/>.
        /// </summary>
        public int TestOpcClient(int opcClientConfigId)
        {
            lock (_lock)
            {
                var config = Find<OpcClientConfig>(opcClientConfigId);
                if (config == null)
                    return CSException.ObjectNotFound;
                if (!config.IsEnabled)
                    return CSException.Failed;
                return _opcNamespaces.ContainsKey(opcClientConfigId) ? CSException.NoError : CSException.NotSupported;
            }
        }

        /// <summary>
        /// The actions the access control system last reported for the configuration (none before
        /// it reported any), by token.
        /// </summary>
        public List<TitleIdPair> GetAccessControlActions(int accessControlConfigId)
        {
            lock (_lock)
            {
                return (Require<AccessControlConfig>(accessControlConfigId).ActionDefinitions ?? new List<SecurityAction>())
                    .Select(x => new TitleIdPair { Id = x.Token, Title = x.Title })
                    .ToList();
            }
        }

        /// <summary>
        /// The driver options of the device's model (from the data file's driverOptions), for the device and, when asked, for each of
        /// its channels.
        /// </summary>
        public DeviceConfigurationDefinitions GetDeviceConfigurationDefinitions(int deviceId, DeviceConfigurationDefinitions.DefinitionFlags flags)
        {
            lock (_lock)
            {
                var device = Require<Device>(deviceId);
                if (!_driverOptions.TryGetValue(device.ModelId, out var options))
                    throw new CSException(CSException.NotSupported, "No driver for the device model " + device.ModelId);
                var result = new DeviceConfigurationDefinitions { DeviceId = device.Id, Configuration = options.Device };
                if ((flags & DeviceConfigurationDefinitions.DefinitionFlags.Channels) != 0)
                {
                    foreach (var channel in All.OfType<DeviceChannel>().Where(x => x.ParentId == device.Id).OrderBy(x => x.ChannelNumber))
                        result.Channels.Add(new ChannelConfigurationDefinitions { ChannelId = channel.Id, Configuration = options.Channel });
                }
                return result;
            }
        }

        /// <summary>
        /// Video analytics need a licensed feature this stand-in never grants.
        /// </summary>
        public int GetAvailableVideoAnalyticsConfigurations(string siteDomain, out string configurations)
        {
            configurations = null;
            return IsLicensed(Feature.VideoContentAnalytics) ? CSException.NotSupported : CSException.NotEnoughLicenses;
        }

        public List<VcaRuleDef> GetVcaRules(DeviceChannel channel)
        {
            lock (_lock)
            {
                Require<DeviceChannel>(channel?.Id ?? 0);
            }
            if (!IsLicensed(Feature.VideoContentAnalytics))
                throw new CSException(CSException.NotEnoughLicenses);
            throw new CSException(CSException.NotSupported);
        }

        /// <summary>
        /// Presets live in the camera, which the stand-in does not reach.
        /// </summary>
        public List<TitleIdPair> GetPTZPresets(DeviceChannel channel)
        {
            lock (_lock)
            {
                Require<DeviceChannel>(channel?.Id ?? 0);
            }
            throw new CSException(CSException.NotSupported, "The camera of channel " + channel.Id + " cannot be reached");
        }

        /// <summary>
        /// The counters (analytics and software counters) placed under channels.
        /// </summary>
        public List<Counter> GetCounters()
        {
            lock (_lock)
            {
                var channels = new HashSet<int>(All.OfType<DeviceChannel>().Select(x => x.Id));
                return All.OfType<Resource>()
                    .Where(x => (x is VcaCounter || x is SoftwareCounter) && channels.Contains(x.ParentId))
                    .Select(x => new Counter { ChannelId = x.ParentId, DeviceCounterId = x.Id, Name = x.Title })
                    .ToList();
            }
        }

        /// <summary>
        /// Directory groups not yet bound to a user group.
        /// </summary>
        public List<ExternalUserGroup> GetExternalUserGroups()
        {
            lock (_lock)
            {
                var bound = new HashSet<string>(All.OfType<UserGroupLdap>().Select(x => x.Title), StringComparer.OrdinalIgnoreCase);
                return _externalUserGroups.Where(x => !bound.Contains(x)).Select(x => new ExternalUserGroup { FullName = x }).ToList();
            }
        }

        /// <summary>
        /// The installation packages of the package folder, else those the data file lists.
        /// </summary>
        public Dictionary<InstallationPackages, InstallationPackageData> GetInstallationPackages()
        {
            if (PackageFolder != null)
                return ScanPackageFolder();
            lock (_lock)
            {
                return _installationPackages.ToDictionary(x => x.Key, x => x.Value);
            }
        }

        /// <summary>
        /// One idle row per server, at the version of this program; its target is the server
        /// package when that is another version.
        /// </summary>
        public InstallationStatus GetInstallationStatus()
        {
            var version = typeof(ObjectStore).Assembly.GetName().Version.ToString();
            GetInstallationPackages().TryGetValue(InstallationPackages.Server, out var serverPackage);
            var targetVersion = serverPackage != null && serverPackage.Version != version ? serverPackage.Version : null;
            var architecture = Environment.Is64BitProcess ? "x64" : "x86";
            lock (_lock)
            {
                var status = new InstallationStatus();
                foreach (var server in All.OfType<Server>().OrderBy(x => x.Id))
                {
                    var serverStatus = new ServerInstallationStatus
                    {
                        ObjectId = server.Id,
                        ProductVersion = version,
                        ProductArchitecture = architecture,
                        TargetVersion = targetVersion,
                        State = InstallationState.Idle,
                    };
                    ApplyInstallationTask(serverStatus);
                    status.ServerStatuses.Add(serverStatus);
                }
                return status;
            }
        }

        /// <summary>
        /// The server setting that links it to a cloud service; null when it has none.
        /// </summary>
        public string GetCloudServiceUrl()
        {
            lock (_lock)
            {
                return All.OfType<Setting>().FirstOrDefault(x => x.Name == CloudServiceUrlSetting)?.Value;
            }
        }
    }
}
