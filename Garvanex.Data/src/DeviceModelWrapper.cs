/*
 * Exposes a device model as a cached object. Its values are either copied from a DeviceModel or
 * given directly, and helper methods read driver settings from the model's data dictionary. The
 * members for data access, serialization and parent lookup throw, so the wrapper cannot go through
 * those paths. IsSystemObject and IsDeleted are always false.
 */
using System;
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Utililities;

namespace Garvanex.Data
{
    public class DeviceModelWrapper : ICSObject, ICloneable
    {
        /// <summary>
        /// Leaves DataDictionary, DeviceModel, ModelName, LicenseChannelCount, Priority and
        /// LicenseId at their defaults, so GetDefaultPort gives 80 and GetNoLoginName gives false
        /// for such a wrapper.
        /// </summary>
        public DeviceModelWrapper(int id, string title, string driverData, string vendor, int channelCount,
            DeviceModelCapabilities capabilities)
        {
            Id = id;
            Title = title;
            DriverData = driverData;
            Vendor = vendor;
            ChannelCount = channelCount;
            Capabilities = capabilities;
            DatabaseType = default(DatabaseType);
        }

        /// <summary>
        /// Only Id is set; every other property keeps its default, meaning null strings and zero
        /// numbers.
        /// </summary>
        public DeviceModelWrapper(int id)
        {
            Id = id;
        }

        /// <summary>
        /// Keeps the source model in DeviceModel as well as copying its fields.
        /// </summary>
        public DeviceModelWrapper(DeviceModel model)
        {
            DeviceModel = model;
            Id = model.Id;
            Title = model.Title;
            DriverData = model.DriverData;
            Vendor = model.Vendor;
            ChannelCount = model.ChannelCount;
            LicenseChannelCount = model.LicenseChannelCount;
            Capabilities = model.Capabilities;
            DataDictionary = model.DataDict;
            ModelName = model.ModelName;
            Priority = model.Priority;
            LicenseId = model.LicenseId;
            DatabaseType = default(DatabaseType);
        }

        public DeviceModelCapabilities Capabilities { get; private set; }

        public int ChannelCount { get; private set; }

        public int LicenseChannelCount { get; private set; }

        public IReadOnlyDictionary<string, string> DataDictionary { get; private set; }

        public DeviceModel DeviceModel { get; private set; }

        public string DriverData { get; private set; }

        public string ModelName { get; private set; }

        public int Priority { get; private set; }

        public string Title { get; private set; }

        public string Vendor { get; private set; }

        public int LicenseId { get; private set; }

        /// <summary>
        /// Shallow copy: the clone shares its DeviceModel and DataDictionary references with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public void AccessToData(IObjectDataAccessor DataAccessor)
        {
            throw new InvalidOperationException();
        }

        public byte[] SerializeToByteArray()
        {
            throw new NotSupportedException();
        }

        public int GetParentResourceId()
        {
            throw new NotSupportedException();
        }

        public bool IsSystemObject => false;

        public bool IsDeleted => false;

        public DatabaseType DatabaseType { get; set; }

        public ObjectId ObjectId => new ObjectId(ObjectType, Id);

        public int Id { get; set; }

        public CSObjectTypes ObjectType => CSObjectTypes.DeviceModelWrapper;

        /// <summary>
        /// Uses the Device_Port entry when it parses as an integer, otherwise 80. For example,
        /// "8080" gives 8080, while "abc" or a missing entry gives 80.
        /// </summary>
        public int GetDefaultPort()
        {
            var dataDictionary = DataDictionary;
            var portString = dataDictionary?.GetValueOrDefault(DeviceModelFeature.DevicePort);
            if (!string.IsNullOrEmpty(portString) && int.TryParse(portString, out int port))
            {
                return port;
            }

            return 80;
        }

        /// <summary>
        /// Only the presence of the key matters; its value is ignored.
        /// </summary>
        public bool GetNoLoginName()
        {
            return DataDictionary?.ContainsKey(DeviceModelFeature.DeviceNoLoginName) == true;
        }

        /// <summary>
        /// True for driver paths under the ManagedDevices\ prefix, such as ManagedDevices\Onvif; a
        /// null DriverData throws.
        /// </summary>
        public bool IsManagedDevice()
        {
            return DriverData.StartsWith(@"ManagedDevices\");
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the whole driver path.
        /// </summary>
        public bool IsNewOnvif()
        {
            return DriverData == @"ManagedDevices\Onvif";
        }

        /// <summary>
        /// Casts the stored integer straight to the enum, so a number with no named member passes
        /// through unchecked.
        /// </summary>
        public ModelLicenses GetModelLicenses()
        {
            return (ModelLicenses)LicenseId;
        }
    }
}
