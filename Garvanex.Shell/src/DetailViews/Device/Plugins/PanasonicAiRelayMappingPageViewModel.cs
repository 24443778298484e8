using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Bindings;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Device.Plugins
{
    /// <summary>
    /// One channel of the device on the AI relay mapping page and the relay mapped to it (0 for
    /// none).
    /// </summary>
    public class PanasonicAiRelayMappingRow : INotifyPropertyChanged
    {
        private int _relayNumber;

        public PanasonicAiRelayMappingRow(int channelNumber, int relayNumber)
        {
            ChannelNumber = channelNumber;
            _relayNumber = relayNumber;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int ChannelNumber { get; }

        public int RelayNumber
        {
            get => _relayNumber;
            set
            {
                if (_relayNumber == value)
                {
                    return;
                }
                _relayNumber = value;
                OnPropertyChanged();
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// AI relay mapping page of a device: for each channel of the device's model, the relay whose
    /// switching raises that channel's event. Kept in the device configuration under
    /// DeviceModelFeature.DevicePanasonicAiRelayMapping; channels without a relay are left out.
    /// </summary>
    public class PanasonicAiRelayMappingPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        private Dictionary<int, int> _original = new Dictionary<int, int>();

        public PanasonicAiRelayMappingPageViewModel()
        {
            Items = new BindingList<PanasonicAiRelayMappingRow>();
            // Each edit of a row arrives as a list change, so the page state follows the grid.
            Items.ListChanged += (s, e) => UpdateState();
            RegisterGetIsChangedDelegate(() => Items.Any(x => _original.TryGetValue(x.ChannelNumber, out var relay) ? relay != x.RelayNumber : x.RelayNumber != 0));
            AddValidationRule(() => this, x => x.Items.All(i => i.RelayNumber >= 0),
                x => Resources.GenericValidation_Field_NotValid_ErrorFormat);
        }

        public BindingList<PanasonicAiRelayMappingRow> Items { get; }

        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            configuration[DeviceModelFeature.DevicePanasonicAiRelayMapping] = new PanasonicAiRelayMappingConfiguration
            {
                Items = Items.Where(x => x.RelayNumber > 0)
                    .Select(x => new PanasonicAiRelayMappingItem { ChannelNumber = x.ChannelNumber, RelayNumber = x.RelayNumber })
                    .ToList()
            };
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var device = (CentralServer.Device)resource;
            var configuration = ConfigSerializer.Default.GetElement<PanasonicAiRelayMappingConfiguration>(device.Configuration, DeviceModelFeature.DevicePanasonicAiRelayMapping);
            _original = (configuration?.Items ?? new List<PanasonicAiRelayMappingItem>())
                .GroupBy(x => x.ChannelNumber)
                .ToDictionary(x => x.Key, x => x.Last().RelayNumber);

            // One row per channel of the model; a stored entry for a channel the model does not
            // have still gets its row, so it is not dropped unseen.
            var channelCount = Globals.CurrentSession.DataReader.GetCache<DeviceModelWrapper>(DatabaseType.Config).TryGetValue(device.ModelId, out var model)
                ? Math.Max(1, model.ChannelCount)
                : 1;
            var channelNumbers = Enumerable.Range(1, channelCount).Union(_original.Keys).OrderBy(x => x);

            Items.RaiseListChangedEvents = false;
            Items.Clear();
            foreach (var channelNumber in channelNumbers)
            {
                Items.Add(new PanasonicAiRelayMappingRow(channelNumber, _original.TryGetValue(channelNumber, out var relay) ? relay : 0));
            }
            Items.RaiseListChangedEvents = true;
            Items.ResetBindings();

            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// Nothing is written here; the mapping leaves this page through IConfigurationMapUpdater.Update.
        /// </summary>
        public void Save(ICSObject resource, UpdateRequest request)
        {
        }
    }
}
