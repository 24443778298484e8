/*
 * Turns one device found by network auto-discovery into an editable, validatable grid row that
 * wraps a new Device record and its channel rows. The constructor builds the model choices in
 * three categories (autodetected, same vendor, everything else) and picks the highest-priority
 * autodetected model. It then compares the device with the parent view model's devices to flag
 * duplicates and suspicious matches. Setting ModelId is the central step: it copies the model's
 * capabilities, connection settings and automatic title onto the Device and rebuilds the channel
 * rows, which the DeviceTitle setter later renames. Two static validators, one for errors and one
 * for warnings, feed GetPropertyError and GetError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Validation;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Helpers;
using Garvanex.Views.Grids;
using DevExpress.XtraEditors.DXErrorProvider;
using VMSManagedDevices.Serialization;
using Property = Garvanex.Shell.CsPropertyIds.Property;
using PropertyId = Garvanex.Shell.CsPropertyIds.PropertyId;

namespace Garvanex.Shell.Views.Wizards.DeviceAutoDiscovery.Grids {
    /// <summary>
    /// Most properties read and write straight through to the wrapped Device, so edits in the grid
    /// change that record directly and raise change notifications through SetProperty.
    /// </summary>
    public class DeviceGridItem : ValidatableGridItem {
        /// <summary>
        /// Shared by every row and passed to the base class; holds the rules that block the row,
        /// such as a missing model, a bad title or a bad host.
        /// </summary>
        private static readonly Validator<DeviceGridItem> FoundDevicesGridItemValidator;
        /// <summary>
        /// Holds rules that only warn. Its single rule is declared with Error severity, but
        /// GetPropertyError and GetError report its failures as ErrorType.Warning.
        /// </summary>
        private static readonly Validator<DeviceGridItem> FoundDevicesGridItemWarningValidator;
        private readonly IResource _server;
        /// <summary>
        /// Host of the active connection, or a placeholder text when there is none;
        /// ComposeDeviceTitle uses it in titles for models without the NetworkDevice capability.
        /// </summary>
        private readonly string _serverHost;
        private DeviceModelWrapper _deviceModel;
        private bool _isSelected;
        /// <summary>
        /// Becomes true once the user sets a title that differs from the automatic one; while true,
        /// model changes leave the title alone.
        /// </summary>
        private bool _isTitleUpdated;

        static DeviceGridItem() {
            FoundDevicesGridItemValidator = new Validator<DeviceGridItem>();
            FoundDevicesGridItemValidator.AddRule(
                x => x.ModelDisplayTitle,
                x => x.ModelId != 0,
                x => Properties.Resources.DeviceGridItem_ModelField_Error,
                ValidationSeverity.Error);
            // A blank title fails here, and the next rule also checks the same property for
            // uniqueness.
            FoundDevicesGridItemValidator.AddRule(
                x => x.DeviceTitle,
                x => !string.IsNullOrWhiteSpace(x.DeviceTitle),
                x => Properties.Resources.DeviceGridItem_TitleField_Error,
                ValidationSeverity.Error);
            // Passes only when ValueCount finds exactly one device with this title across the
            // persisted and local sets.
            FoundDevicesGridItemValidator.AddRule(
                x => x.DeviceTitle,
                x => x.ParentViewModel.ResourceUniqueStringsManager.ValueCount<Device>(
                    new[] {x.ParentViewModel.PersistedSet, x.ParentViewModel.LocalSet},
                    PropertyId.Title,
                    x.DeviceTitle) == 1,
                x => Properties.Resources.DeviceGridItem_TitleField_Duplicated_Error,
                ValidationSeverity.Error);
            // Host checks apply only when the chosen model has the NetworkDevice capability;
            // attached devices pass both host rules whatever Host holds.
            FoundDevicesGridItemValidator.AddRule(
                x => x.Host,
                x => !x.IsNetworkDevice || !string.IsNullOrWhiteSpace(x.Host),
                x => Properties.Resources.DeviceGridItem_HostField_Empty_Error,
                ValidationSeverity.Error);
            FoundDevicesGridItemValidator.AddRule(
                x => x.Host,
                x => !x.IsNetworkDevice || ValidationHelpers.IsValidHostName(x.Host) || ValidationHelpers.IsValidIpAddress(x.Host),
                x => Properties.Resources.DeviceGridItem_HostField_Invalid_Error,
                ValidationSeverity.Error);
            // Keyed to ImageType, so this error shows on the image column. It applies only to
            // selected rows, and a selected row needs at least one selected channel.
            FoundDevicesGridItemValidator.AddRule(
                x => x.ImageType,
                x => !x.IsSelected || x.Channels.Any(c => c.IsSelected),
                x => Properties.Resources.DeviceGridItem_CannelsCountField_Error,
                ValidationSeverity.Error);
            // additional (warnings)
            FoundDevicesGridItemWarningValidator = new Validator<DeviceGridItem>();
            // Fails when the constructor found devices that match only partly. The message is
            // formatted with the number of such devices.
            FoundDevicesGridItemWarningValidator.AddRule(
                x => x.ImageType,
                x => !x.IsSuspicious,
                x => string.Format(Properties.Resources.DeviceGridItem_DeviceMatching_Error_Format, x.SuspeciousMatch.Count),
                ValidationSeverity.Error);
        }

        /// <summary>
        /// The order of assignments matters. Channels, ParentViewModel, NetworkDevicesSearchDevice,
        /// Host and _serverHost must all be set before ModelId, because the ModelId setter and
        /// ComposeDeviceTitle read them.
        /// </summary>
        public DeviceGridItem(NetworkDevicesSearchDevice networkDevicesSearchDevice, DeviceAutoDiscoveryViewModel parentViewModel)
            : base(FoundDevicesGridItemValidator) {
            Device = new Device {Id = Globals.CurrentSession.IdGenerator.GetNextId()};
            Device.HardwareId = networkDevicesSearchDevice.HardwareId;
            _server = parentViewModel.Server;
            Channels = new UiBindingList<ChannelsGridItem>();
            ImageType = ResourceType.CameraDevice.GetImageType();
            NetworkDevicesSearchDevice = networkDevicesSearchDevice;
            ParentViewModel = parentViewModel;
            Models = new List<CategorizedDeviceModel>();
            Host = networkDevicesSearchDevice.Address;
            _serverHost = ParentViewModel.ActiveConnection != null
                              ? ParentViewModel.ActiveConnection.Host
                              : Properties.Resources.DeviceGridItem_ActiveConnection_UnknownHost;
            // A master-cache model counts as autodetected when its driver matches a reported model
            // and its own ModelName is empty or equals the reported one. It must also pass the
            // data-dictionary filter, and models flagged ExcludedFromWizard are dropped. The list
            // is sorted by descending Priority, so its first entry is the best match.
            var autodetectedModels = networkDevicesSearchDevice.Models
                .SelectMany(
                    sm =>
                        Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Master).Values
                            .Where(
                                mw =>
                                    mw.DriverData == sm.Driver && (string.IsNullOrEmpty(mw.ModelName) || string.Equals(mw.ModelName, sm.ModelName))
                                    && CheckDeviceModelFilter(sm, mw))) //Note: custom filter check
                .OrderByDescending(x => x.Priority)
                .Where(x => !x.Capabilities.HasAnyFlag(DeviceModelCapabilities.ExcludedFromWizard))
                .ToList();
            foreach (DeviceModelWrapper detectedModel in autodetectedModels) {
                Models.Add(new CategorizedDeviceModel(detectedModel, CategorizedDeviceModel.Categories.Autodetected));
            }
            // Adds every model of each reported vendor, except those flagged DoNotAdd,
            // ExcludedFromWizard or ServerAttachedDevice. A model can therefore appear here as
            // well as under Autodetected.
            foreach (DeviceModelWrapper vendorModel in networkDevicesSearchDevice.Vendors
                .SelectMany(
                    vendor => Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Master).Values
                                  .Where(x => x.Vendor == vendor
                                              && !x.Capabilities.HasAnyFlag(DeviceModelCapabilities.DoNotAdd
                                                                            | DeviceModelCapabilities.ExcludedFromWizard
                                                                            | DeviceModelCapabilities.ServerAttachedDevice)))
                .ToList()) {
                Models.Add(new CategorizedDeviceModel(vendorModel, CategorizedDeviceModel.Categories.Vendors));
            }
            // Adds the whole master cache under the same exclusions, so the user can pick any
            // model. Earlier entries are listed again in this category.
            foreach (DeviceModelWrapper other in Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Master).Values
                                                 .Where(
                                                     x => !x.Capabilities.HasAnyFlag(DeviceModelCapabilities.DoNotAdd
                                                                                     | DeviceModelCapabilities.ExcludedFromWizard
                                                                                     | DeviceModelCapabilities.ServerAttachedDevice))
                                                 .ToList()) {
                Models.Add(new CategorizedDeviceModel(other, CategorizedDeviceModel.Categories.None));
            }
            var autodetectedModel = autodetectedModels.FirstOrDefault();
            // Without an autodetected model, ModelId is 0 and the row starts with no model, so the
            // model rule fails.
            ModelId = autodetectedModel != null ? autodetectedModel.Id : 0;

            // IsNetworkDevice and IsAttachedDevice read Device.ConfigFlags, which the ModelId
            // setter just filled from the chosen model. With ModelId 0 the flags stay as the new
            // Device had them.
            List<Device> duplicate = null;
            if (IsNetworkDevice) {
                // Candidates share the host or the hardware id. A true duplicate has the same host
                // plus the same hardware id or this server as parent. For example, a device on
                // another host with the same hardware id ends up in SuspeciousMatch.
                var networks = parentViewModel.Devices.Where(x => x.Host == Host || x.HardwareId == HardwareId).ToList();
                duplicate = networks.Where(x => x.Host == Host && (x.HardwareId == HardwareId || x.ParentId == _server.Id)).ToList();
                SuspeciousMatch = networks.Except(duplicate).ToList();
            }
            if (IsAttachedDevice) {
                // For attached devices only the hardware id counts: a match under this server is a
                // duplicate, and a match under any other server is suspicious.
                var attached = parentViewModel.Devices.Where(x => x.HardwareId == HardwareId).ToList();
                duplicate = attached.Where(x => x.HardwareId == HardwareId && x.ParentId == _server.Id).ToList();
                SuspeciousMatch = attached.Except(duplicate).ToList();
            }
            IsDuplicate = duplicate != null && duplicate.Any();
            IsSuspicious = SuspeciousMatch != null && SuspeciousMatch.Any();
            // Rows start selected only when a model was detected and no duplicate or suspicious
            // match was found.
            IsSelected = ModelId != 0 && !IsDuplicate && !IsSuspicious;
        }

        /// <summary>
        /// Models without a DataDictionary pass; otherwise the reported model name must satisfy the
        /// dictionary's filter.
        /// </summary>
        private static bool CheckDeviceModelFilter(NetworkDevicesSearchDeviceModel sm, DeviceModelWrapper mw) {
            return mw.DataDictionary == null || DeviceModelFeature.CheckDeviceModelFilter(sm.ModelName, mw.DataDictionary);
        }

        /// <summary>
        /// Looks up the reported model with the same driver. If none is found, only the title is
        /// derived, and the credentials and ports come back null, 0 and false.
        /// </summary>
        internal DeviceModelDerivedValues GetModelDerivedValues(DeviceModelWrapper deviceModel) {
            var foundModel = NetworkDevicesSearchDevice.Models.FirstOrDefault(x => x.Driver == deviceModel.DriverData);
            // Null tells the ModelId setter to keep the user's own title.
            string automaticDeviceTitle = _isTitleUpdated ? null : ComposeDeviceTitle(deviceModel);
            if (foundModel == null) {
                return new DeviceModelDerivedValues(null, automaticDeviceTitle, null, null, 0, false);
            }
            var credential = foundModel.Credentials.FirstOrDefault();
            // Secure ports win. For SecurePorts [443] and Ports [80], the result is port 443 with
            // secure true. With no secure ports the first plain port is used, and 0 when Ports is
            // null or empty.
            bool secure = foundModel.SecurePorts != null && foundModel.SecurePorts.Count > 0;
            int port = secure
                           ? foundModel.SecurePorts[0]
                           : foundModel.Ports == null ? 0 : foundModel.Ports.FirstOrDefault();
            // When the reported model lists no credentials, the user name and password become
            // empty strings.
            return new DeviceModelDerivedValues(foundModel, automaticDeviceTitle,
                                                credential != null ? credential.User : "",
                                                credential != null ? credential.Password : "",
                                                port, secure);
        }

        /// <summary>
        /// Devices that share the host or hardware id but are not exact duplicates; stays null when
        /// the device is neither a network nor an attached device.
        /// </summary>
        private List<Device> SuspeciousMatch { get; set; }

        public bool IsDuplicate { get; private set; }

        public bool IsSuspicious { get; private set; }

        public DeviceAutoDiscoveryViewModel ParentViewModel { get; private set; }

        public string ModelDisplayTitle {
            get { return _deviceModel == null ? Properties.Resources.DevicesTableViewModel_Device_Unknown : _deviceModel.GetDisplayTitle(); }
        }

        public int ModelId {
            get { return Device.ModelId; }
            set {
                // Everything below runs only when SetProperty reports a change, so assigning the
                // same id again leaves channels and settings untouched.
                if (SetProperty(() => Device.ModelId, x => Device.ModelId = x, value, Property.ModelId)) {
                    if (Device.ModelId != 0) {
                        _deviceModel = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Master)[Device.ModelId];
                        DeviceModelDerivedValues values = GetModelDerivedValues(_deviceModel);
                        FoundModel = values.FoundModel;
                        // ConfigFlags take the model's capabilities; IsNetworkDevice,
                        // IsAttachedDevice and the host rules depend on this.
                        Device.ConfigFlags = _deviceModel.Capabilities;
                        if (values.AutomaticDeviceTitle != null) {
                            // Writes Device.Title directly instead of through DeviceTitle, so
                            // channels are not renamed here; they are rebuilt with the new title
                            // just below.
                            Device.Title = values.AutomaticDeviceTitle;
                        }
                        var deviceChannels = new List<DeviceChannel>();
                        if (FoundModel != null) {
                            // These are applied only when the discovery result has a matching
                            // driver; otherwise the previous user name, password and port stay.
                            Username = values.Username;
                            Password = values.Password;
                            Port = values.Port;
                            Secure = values.Secure;
                            if (FoundModel.Channels.Count > 0) {
                                // Reported channels are used in index order. Titles use the
                                // 1-based index, and the last argument says whether there is more
                                // than one channel.
                                foreach (NetworkDevicesSearchDeviceChannel channel in FoundModel.Channels.OrderBy(x => x.Index)) {
                                    var dc = new DeviceChannel {
                                        Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                                        Title = CsObjectHelpers.ComposeDeviceChannelTitle(_deviceModel.Title, Device.Title, channel.Index + 1,
                                                                                             FoundModel.Channels.Count > 1),
                                        Index = channel.Index,
                                        IndexData = channel.IndexData,
                                        ParentId = Device.Id,
                                        SourceGuid = Guid.NewGuid(),
                                        RecordingGroupId = SystemId.RecordingConfigContinuousRecording
                                    };
                                    deviceChannels.Add(dc);
                                }
                            }
                        }
                        // Falls back to the model's own ChannelCount when discovery gave no
                        // channels. A model with ChannelCount 0 yields no channel rows.
                        if (deviceChannels.Count == 0) {
                            for (int j = 0; j < _deviceModel.ChannelCount; j++) {
                                var dc = new DeviceChannel {
                                    Id = Globals.CurrentSession.IdGenerator.GetNextId(),
                                    Title = CsObjectHelpers.ComposeDeviceChannelTitle(_deviceModel.Title, Device.Title, j + 1, _deviceModel.ChannelCount > 1),
                                    Index = j,
                                    IndexData = string.Empty,
                                    ParentId = Device.Id,
                                    SourceGuid = Guid.NewGuid(),
                                    RecordingGroupId = SystemId.RecordingConfigContinuousRecording
                                };
                                deviceChannels.Add(dc);
                            }
                        }
                        // Replaces the old rows, so any channel selections made earlier are lost
                        // when the model changes.
                        Channels.Clear();
                        foreach (DeviceChannel deviceChannel in deviceChannels) {
                            Channels.Add(new ChannelsGridItem(this, deviceChannel));
                        }
                    }
                    else {
                        // Clearing the model also clears ConfigFlags, so the row is no longer
                        // treated as a network or attached device.
                        Device.ConfigFlags = 0;
                        _deviceModel = null;
                        // The channels go first: the title setter renames them through the model.
                        Channels.Clear();
                        if (!_isTitleUpdated) {
                            DeviceTitle = ComposeDeviceTitle(_deviceModel);
                        }
                    }
                }
            }
        }

        public NetworkDevicesSearchDevice NetworkDevicesSearchDevice { get; private set; }

        public ImageType ImageType { get; private set; }

        public string Host {
            get { return Device.Host; }
            [UsedImplicitly]
            set { SetProperty(() => Device.Host, x => Device.Host = x, value, Property.Host); }
        }

        public int Port {
            get { return Device.Port; }
            [UsedImplicitly]
            set { SetProperty(() => Device.Port, x => Device.Port = x, value, Property.Port); }
        }

        public bool Secure {
            get { return Device.Secure; }
            [UsedImplicitly]
            set { SetProperty(() => Device.Secure, x => Device.Secure = x, value, Property.Secure); }
        }

        public string Username {
            get { return Device.LoginName; }
            [UsedImplicitly]
            set { SetProperty(() => Device.LoginName, x => Device.LoginName = x, value, Property.Username); }
        }

        public string Password {
            get { return Device.Password; }
            [UsedImplicitly]
            set { SetProperty(() => Device.Password, x => Device.Password = x, value, Property.Password); }
        }

        public bool IsSelected {
            get { return _isSelected; }
            [UsedImplicitly]
            set { this.SetField(ref _isSelected, value); }
        }

        public string ServerName {
            get { return Server == null ? Properties.Resources.None : Server.Title; }
        }

        /// <summary>
        /// Changing the parent id reloads the Server from the master cache, and 0 means no server.
        /// Notifications are raised for Server and ServerName because both derive from this id.
        /// </summary>
        public int ServerId {
            get { return Device.ParentId; }
            set {
                if (Device.ParentId != value) {
                    Device.ParentId = value;
                    Server = value == 0 ? null : Globals.CurrentSession.DataReader.GetCachedItem<Server>(value, DatabaseType.Master);
                    OnPropertyChanged("Server");
                    OnPropertyChanged("ServerName");
                }
            }
        }

        public Server Server { get; private set; }

        public NetworkDevicesSearchDeviceModel FoundModel { get; private set; }

        /// <summary>
        /// Derived from the channel rows, so it changes whenever the ModelId setter rebuilds them.
        /// </summary>
        public int ChannelCount {
            get { return Channels.Count; }
        }

        public int SelectedChannelsCount {
            get { return Channels.Count(x => x.IsSelected); }
        }

        public string HardwareId {
            get { return Device.HardwareId; }
        }

        public string DeviceTitle {
            get { return Device.Title; }
            [UsedImplicitly]
            set {
                // An empty string falls back to the automatic title, but a whitespace-only value
                // is stored as typed and fails the blank-title rule.
                string automaticDeviceTitle = ComposeDeviceTitle(_deviceModel);
                value = value == string.Empty ? automaticDeviceTitle : value;
                if (SetProperty(() => Device.Title, x => Device.Title = x, value, Property.DeviceTitle)) {
                    // Typing the automatic title back resets the flag, so later model changes
                    // again update the title.
                    _isTitleUpdated = value != automaticDeviceTitle;
                    // Renames every channel after the new device title. This reads
                    // _deviceModel.Title, which is why the ModelId setter clears the channels
                    // before setting the title when the model is removed.
                    foreach (ChannelsGridItem channel in Channels) {
                        channel.ChannelName = CsObjectHelpers.ComposeDeviceChannelTitle(_deviceModel.Title, Device.Title, channel.DeviceChannel.Index + 1,
                                                                                           Channels.Count > 1);
                    }
                    OnPropertyChanged("DeviceTitle");
                }
            }
        }

        public List<CategorizedDeviceModel> Models { get; private set; }

        public UiBindingList<ChannelsGridItem> Channels { get; private set; }

        public Device Device { get; private set; }

        public bool IsNetworkDevice {
            get { return Device.ConfigFlags.HasFlag(DeviceModelCapabilities.NetworkDevice); }
        }

        public bool IsAttachedDevice {
            get { return Device.ConfigFlags.HasFlag(DeviceModelCapabilities.ServerAttachedDevice); }
        }

        /// <summary>
        /// Reports one cell. Errors win: only the first error message is shown, as Critical, and
        /// warnings are checked only when there are no errors, with all warning messages joined.
        /// </summary>
        public override void GetPropertyError(string propertyName, ErrorInfo info) {
            ValidationResult result = FoundDevicesGridItemValidator.Validate(this, propertyName);
            if (!result.IsValid) {
                info.ErrorText = result.ValidationErrors[0].Message;
                info.ErrorType = ErrorType.Critical;
                return;
            }
            ValidationResult warningsResult = FoundDevicesGridItemWarningValidator.Validate(this, propertyName);
            if (!warningsResult.IsValid) {
                info.ErrorText = string.Join(Environment.NewLine, warningsResult.ValidationErrors.Select(x => x.Message));
                info.ErrorType = ErrorType.Warning;
            }
        }

        /// <summary>
        /// Reports the whole row with all error and warning messages. Critical outranks Warning,
        /// and None is used only when both validators pass.
        /// </summary>
        public override void GetError(ErrorInfo info) {
            ValidationResult result = FoundDevicesGridItemValidator.Validate(this);
            var errorMessage = string.Join(Environment.NewLine, result.ValidationErrors.Select(x => x.Message));
            ValidationResult warningsResult = FoundDevicesGridItemWarningValidator.Validate(this);
            var warningMessage = string.Join(Environment.NewLine, warningsResult.ValidationErrors.Select(x => x.Message));
            // The error block and the warning block are always joined with a newline, even when
            // one of them is empty.
            info.ErrorText = string.Join(Environment.NewLine, errorMessage, warningMessage);
            if (!result.IsValid) {
                info.ErrorType = ErrorType.Critical;
            }
            else if (!warningsResult.IsValid) {
                info.ErrorType = ErrorType.Warning;
            }
            else {
                info.ErrorType = ErrorType.None;
            }
        }

        /// <summary>
        /// Builds the automatic title from the same format string in all three cases. With no model
        /// it uses the unknown-device text and Host. For a network model it uses the model's
        /// display title and Host, and otherwise the discovered description and _serverHost.
        /// </summary>
        private string ComposeDeviceTitle(DeviceModelWrapper deviceModel) {
            string displayTitle = deviceModel == null
                                      ? string.Format(Properties.Resources.DeviceGridItem_ComposeDeviceTitle_Network_Format,
                                                      Properties.Resources.DevicesTableViewModel_Device_Unknown, Host)
                                      : deviceModel.Capabilities.HasFlag(DeviceModelCapabilities.NetworkDevice)
                                            ? string.Format(Properties.Resources.DeviceGridItem_ComposeDeviceTitle_Network_Format,
                                                            deviceModel.GetDisplayTitle(), Host)
                                            : string.Format(Properties.Resources.DeviceGridItem_ComposeDeviceTitle_Network_Format,
                                                            NetworkDevicesSearchDevice.Description, _serverHost);

            // When the current title already equals the composed one, it is kept as is. Otherwise
            // the unique-strings manager adjusts it against the local and persisted sets, so the
            // automatic title does not collide with another device.
            return string.Equals(DeviceTitle, displayTitle)
                       ? displayTitle
                       : ParentViewModel.ResourceUniqueStringsManager.GetUniqueValue<Device, string>(
                           new[] {ParentViewModel.LocalSet, ParentViewModel.PersistedSet},
                           PropertyId.Title, displayTitle, ParentViewModel.ResourceUniqueStringsManager.ResourceTitleUniquenssStrategy);
        }
    }
}
