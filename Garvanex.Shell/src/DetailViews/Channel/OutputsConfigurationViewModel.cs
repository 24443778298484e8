using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Page model for a channel's digital outputs: one row per output, switched on or off in the
    /// table; the mode, pulse time and idle state of the selected row are edited below it.
    /// </summary>
    public class OutputsConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        /// <summary>
        /// The outputs as they were loaded, in row order, to find the change state.
        /// </summary>
        private List<DeviceDigitalOutput> _loaded = new List<DeviceDigitalOutput>();

        private OutputsTableItem _selectedItem;

        public OutputsConfigurationViewModel()
        {
            Items = new BindingList<OutputsTableItem>();
            RegisterGetIsChangedDelegate(() => Items.Count != _loaded.Count
                || Items.Where((item, i) => !AreEqual(item.Output, _loaded[i])).Any());
            // Every pulse output needs a pulse time, not only the selected one.
            AddValidationRule(() => PulseTime, () => this,
                x => x.Items.All(i => i.Mode != DeviceDigitalOutput.Modes.Pulse || i.PulseTime > 0),
                x => Resources.OutputsConfigurationViewModel_PulseTime_MustBePositive);
        }

        /// <summary>
        /// Shown in the page header.
        /// </summary>
        public string Title { get; set; }

        public BindingList<OutputsTableItem> Items { get; }

        /// <summary>
        /// The row whose mode, pulse time and idle state are shown; null while no row is selected.
        /// </summary>
        public OutputsTableItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (SetField(ref _selectedItem, value))
                {
                    OnPropertyChanged(nameof(IsItemSelected));
                    OnPropertyChanged(nameof(Mode));
                    OnPropertyChanged(nameof(PulseTime));
                    OnPropertyChanged(nameof(IdleState));
                    OnPropertyChanged(nameof(IsPulseTimeEditable));
                }
            }
        }

        public bool IsItemSelected => SelectedItem != null;

        public DeviceDigitalOutput.Modes Mode
        {
            get => SelectedItem?.Mode ?? DeviceDigitalOutput.Modes.Line;
            set
            {
                if (SelectedItem == null || SelectedItem.Mode == value)
                    return;
                SelectedItem.Mode = value;
                OnPropertyChanged(nameof(Mode));
                OnPropertyChanged(nameof(IsPulseTimeEditable));
                UpdateState();
            }
        }

        /// <summary>
        /// Milliseconds.
        /// </summary>
        public int PulseTime
        {
            get => SelectedItem?.PulseTime ?? 0;
            set
            {
                if (SelectedItem == null || SelectedItem.PulseTime == value)
                    return;
                SelectedItem.PulseTime = value;
                OnPropertyChanged(nameof(PulseTime));
                UpdateState();
            }
        }

        public DeviceDigitalOutput.IdleStates IdleState
        {
            get => SelectedItem?.IdleState ?? DeviceDigitalOutput.IdleStates.Open;
            set
            {
                if (SelectedItem == null || SelectedItem.IdleState == value)
                    return;
                SelectedItem.IdleState = value;
                OnPropertyChanged(nameof(IdleState));
                UpdateState();
            }
        }

        /// <summary>
        /// The pulse time counts only in pulse mode.
        /// </summary>
        public bool IsPulseTimeEditable => SelectedItem?.Mode == DeviceDigitalOutput.Modes.Pulse;

        public void Load(ICSObject resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;

            SelectedItem = null;
            foreach (var item in Items)
                item.PropertyChanged -= Item_PropertyChanged;
            Items.Clear();
            _loaded = (channel.DigitalOutputs ?? new List<DeviceDigitalOutput>()).Select(Copy).ToList();
            foreach (var output in _loaded)
            {
                var item = new OutputsTableItem(Copy(output));
                item.PropertyChanged += Item_PropertyChanged;
                Items.Add(item);
            }
            SelectedItem = Items.FirstOrDefault();

            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            if (!IsChanged)
                return;

            var channel = (DeviceChannel)resource;
            // Copies, so later edits on the page do not reach the saved channel.
            channel.DigitalOutputs = Items.Select(x => Copy(x.Output)).ToList();
        }

        private static DeviceDigitalOutput Copy(DeviceDigitalOutput output)
        {
            return new DeviceDigitalOutput
            {
                Id = output.Id,
                InternalId = output.InternalId,
                Title = output.Title,
                IsEnabled = output.IsEnabled,
                Capabilities = output.Capabilities,
                Mode = output.Mode,
                PulseTime = output.PulseTime,
                PulseTimeFloat = output.PulseTimeFloat,
                PulseTimeList = new List<float>(output.PulseTimeList ?? new List<float>()),
                IdleState = output.IdleState,
            };
        }

        /// <summary>
        /// Compares the members this page edits.
        /// </summary>
        private static bool AreEqual(DeviceDigitalOutput a, DeviceDigitalOutput b)
        {
            return a.IsEnabled == b.IsEnabled && a.Mode == b.Mode && a.PulseTime == b.PulseTime && a.IdleState == b.IdleState;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refreshes IsChanged and the dialog's save state.
            UpdateState();
        }
    }
}
