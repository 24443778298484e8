using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Controls.NavBar;
using Garvanex.Data;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews;
using Garvanex.Views;
using Utils = Garvanex.Shell.Views.Common.Utils;

namespace Garvanex.Shell.Views.BulkEdit.Device
{
    /// <summary>
    /// The pages of the device bulk editor. <see cref="BulkData"/> holds the values the edited
    /// devices share, <see cref="SaveBulkData"/> the values the pages changed; Apply writes the
    /// changed values into every device and sends them to the server.
    /// </summary>
    public class DeviceViewModel : MultiPageViewModel
    {
        public DeviceViewModel()
        {
            Groups.Add(new NavBarGroup
            {
                ImageType = ImageType.Device,
                Text = Resources.BulkEditDeviceViewModel_Group_Text
            });
            Items.Add(new NavBarItem
            {
                Text = Resources.GarvanexObjectView_GetDefaultViewInfo_Network,
                ImageType = ImageType.Cable643_32x32,
                Group = Groups[0],
                Value = (int)PageViewType.DeviceNetwork
            });
            Pages.Add(new NetworkPageDetailViewModel(this) { NavBarItem = Items[0] });

            foreach (var page in Pages)
                RegisterSubModel(page.NavBarItem.Value.ToString(), page);
        }

        /// <summary>
        /// The devices being edited.
        /// </summary>
        public IList<CentralServer.Device> Devices { get; private set; } = new List<CentralServer.Device>();

        /// <summary>
        /// The values all edited devices share; null where they differ.
        /// </summary>
        public DeviceBulkData BulkData { get; private set; } = new DeviceBulkData();

        /// <summary>
        /// The values the pages changed; null where a value stays as it is.
        /// </summary>
        public DeviceBulkData SaveBulkData { get; private set; } = new DeviceBulkData();

        /// <summary>
        /// Loads the pages from the given devices. The network page is shown only when the model of
        /// every device is an IP model.
        /// </summary>
        public void Load(IList<CentralServer.Device> devices)
        {
            Devices = devices ?? throw new ArgumentNullException(nameof(devices));
            BulkData = new DeviceBulkData
            {
                Host = GetCommonValue(devices, x => x.Host),
                Port = GetCommonValue(devices, x => (int?)x.Port),
                SecureConnection = GetCommonValue(devices, x => (bool?)x.Secure),
                Username = GetCommonValue(devices, x => x.LoginName)
            };
            SaveBulkData = new DeviceBulkData();

            var models = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.ServerDatabase);
            Items[0].IsVisible = devices.Count > 0
                && devices.All(x => models.GetValueOrDefault(x.ModelId)?.Capabilities.HasFlag(DeviceModelCapabilities.Ip) == true);

            Load();
        }

        /// <summary>
        /// Writes the changed values into a copy of each device and sends the copies to the server;
        /// false keeps the dialog open.
        /// </summary>
        public override bool Apply()
        {
            if (!base.Apply())
                return false;

            var request = new UpdateRequest();
            foreach (var device in Devices)
            {
                var copy = (CentralServer.Device)device.Clone();
                if (SaveBulkData.Port.HasValue)
                    copy.Port = SaveBulkData.Port.Value;
                if (SaveBulkData.SecureConnection.HasValue)
                    copy.Secure = SaveBulkData.SecureConnection.Value;
                if (SaveBulkData.Username != null)
                    copy.LoginName = SaveBulkData.Username;
                if (SaveBulkData.Password != null)
                    copy.Password = SaveBulkData.Password;
                request.UpdateRequestObjects.Add(copy.ToUpdateRequestObject());
            }

            if (request.UpdateRequestObjects.Count == 0)
                return true;

            var result = Utils.UpdateObjects(request);
            return result != null && result.ErrorCode == ErrorCode.Success;
        }

        /// <summary>
        /// The value every device has; the default (null) when they differ or there are none.
        /// </summary>
        private static T GetCommonValue<T>(IList<CentralServer.Device> devices, Func<CentralServer.Device, T> getValue)
        {
            if (devices.Count == 0)
                return default;

            var first = getValue(devices[0]);
            return devices.Skip(1).All(x => EqualityComparer<T>.Default.Equals(getValue(x), first)) ? first : default;
        }
    }
}
