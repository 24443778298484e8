/*
 * Wraps a Device as an editable, validatable row of the multiple-devices wizard grid. The name,
 * host, port, login and password setters write straight into the wrapped Device through
 * SetProperty. The model columns are read from a cached DeviceModelWrapper. Changing ModelId is
 * the only setter with side effects: it swaps the cached model, resets the device's configuration
 * flags, and asks the parent view model to remove or add channels so the device's channel list
 * matches the new model's channel count.
 */
using System;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation.Generic;
using Garvanex.Shell.Helpers;
using Garvanex.Views.Grids;
using Garvanex.Data;
using Garvanex.Data;

namespace Garvanex.Shell.Views.Wizards.MultipleDevices.Grids
{
    public class DevicesValidatableGridItem : ValidatableGridItem, IDeviceConnectionItem
    {
        private readonly MultipleDeviceViewModel ParentViewModel;

        public DevicesValidatableGridItem(Validator<DevicesValidatableGridItem> validator, Device device, MultipleDeviceViewModel parentViewModel) : base(validator)
        {
            ImageType = ResourceType.Device.GetImageType();
            Device = device;
            // Device must be assigned before this line, because ModelId reads Device.ModelId. A
            // model id of 0 leaves DeviceModel null, so the model text columns show empty strings.
            DeviceModel = ModelId != 0 ? Globals.CurrentSession.DataReader.GetCachedDataDirect<DeviceModelWrapper>()[ModelId] : null;
            // Only the ModelId setter uses ParentViewModel, to find, add and remove this device's
            // channels.
            ParentViewModel = parentViewModel;
        }

        public string DeviceName
        {
            get { return Device.Title; }

            [UsedImplicitly]
            set { SetProperty(() => Device.Title, x => Device.Title = x, value); }
        }
        
        public string Vendor
        {
            get
            {
                // Vendor, Model and ModelDisplayTitle return an empty string rather than null
                // while no model is chosen.
                return DeviceModel == null
                    ? "" : DeviceModel.Vendor;
            }
        }

        public string Model
        {
            get
            {
                return DeviceModel != null
                    ? DeviceModel.Title
                    : "";
            }
        }

        public string ModelDisplayTitle
        {
            get
            {
                return DeviceModel == null
                    ? "" : DeviceModel.GetDisplayTitle();
            }
        }

        public string Host
        {
            get { return Device.Host; }

            [UsedImplicitly]
            set { SetProperty(() => Device.Host, x => Device.Host = x, value); }
        }

        public int Port
        {
            get { return Device.Port; }

            [UsedImplicitly]
            set { SetProperty(() => Device.Port, x => Device.Port = x, value); }
        }

        public string Username
        {
            get { return Device.LoginName; }

            [UsedImplicitly]
            set { SetProperty(() => Device.LoginName, x => Device.LoginName = x, value); }
        }

        public string Password
        {
            get { return Device.Password; }

            [UsedImplicitly]
            set { SetProperty(() => Device.Password, x => Device.Password = x, value); }
        }

        public DeviceModelWrapper DeviceModel { get; private set; }

        [UsedImplicitly]
        public int ModelId
        {
            get
            {
                return Device.ModelId;
            }

            set
            {
                // Setting the same model again returns at once, so no channels are touched.
                if (Device.ModelId == value)
                    return;

                // Channels are matched by this device's id and copied into a new list before the
                // model changes, so later removals from the parent do not change this snapshot.
                var channels = ParentViewModel.Channels.Where(x => x.ParentId == Device.Id).ToList();

                Device.ModelId = value;
                DeviceModel = value != 0 ? Globals.CurrentSession.DataReader.GetCachedDataDirect<DeviceModelWrapper>()[ModelId] : null;
                // ConfigFlags takes the new model's capabilities, or 0 when there is no model, so
                // IsNetworkDevice follows the model choice.
                Device.ConfigFlags = DeviceModel == null ? 0 : DeviceModel.Capabilities;
                if (DeviceModel != null)
                {
                    // remove channels whose index doesn't fit in new model
                    ParentViewModel.RemoveChannels(channels.OrderBy(x => x.Index).Skip(DeviceModel.ChannelCount).ToList());
                    // create new necessary channels
                    for (int i = channels.Count; i < DeviceModel.ChannelCount; i++)
                    {
                        // With 4 existing channels and a 2-channel model, the two with the highest
                        // indexes are removed and this loop does not run. With 1 existing channel
                        // and a 4-channel model, nothing is removed and channels with indexes 1, 2
                        // and 3 are created, titled with the one-based numbers 2 to 4.
                        var channel = new DeviceChannel()
                        {
                            Id = Globals.CurrentSession.ObjectFactory.GetNextId(),
                            Index = i,
                            ParentId = Device.Id,
                            Title = CsObjectHelpers.ComposeDeviceChannelTitle(DeviceModel.Title, Device.Title, i+1, DeviceModel.ChannelCount > 1),
                            SourceGuid = Guid.NewGuid()
                        };
                        ParentViewModel.AddChannel(channel);
                    }
                }
                else
                {
                    // remove all channels from device
                    ParentViewModel.RemoveChannels(channels);
                }
                // Raised by hand because DeviceModel was changed outside SetProperty, so columns
                // bound to it and to Vendor and Model refresh.
                OnPropertyChanged(nameof(DeviceModel));
                OnPropertyChanged(nameof(Vendor));
                OnPropertyChanged(nameof(Model));
            }
        }

        public ImageType ImageType { get; set; }

        public Device Device { get; set; }

        public int ServerId
        {
            get { return Device.ParentId; }
            // The server column reads and writes the device's ParentId.
            set { SetProperty(() => Device.ParentId, x => Device.ParentId = x, value); }
        }

        public int ChannelCount
        {
            get { return DeviceModel == null ? 0 : DeviceModel.ChannelCount; }
        }

        public bool IsNetworkDevice
        {
            get { return Device.ConfigFlags.HasFlag(DeviceModelCapabilities.IsNetworkDevice);}
        }
    }
}
