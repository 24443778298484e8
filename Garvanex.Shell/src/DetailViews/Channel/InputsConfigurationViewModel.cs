using System.ComponentModel;
using System.Linq;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Page model for a channel's digital inputs: one row per input, in which the input is
    /// switched on or off.
    /// </summary>
    public class InputsConfigurationViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        /// <summary>
        /// Whether each input was enabled when the page was loaded, in row order.
        /// </summary>
        private bool[] _loadedStates = new bool[0];

        public InputsConfigurationViewModel()
        {
            Items = new BindingList<InputsTableItem>();
            // The rows edit copies of the inputs, so the change state is found by comparing them
            // with what was loaded.
            RegisterGetIsChangedDelegate(() => Items.Count != _loadedStates.Length
                || Items.Where((item, i) => item.IsEnabled != _loadedStates[i]).Any());
        }

        /// <summary>
        /// Shown in the page header.
        /// </summary>
        public string Title { get; set; }

        public BindingList<InputsTableItem> Items { get; }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var channel = (DeviceChannel)resource;

            foreach (var item in Items)
                item.PropertyChanged -= Item_PropertyChanged;
            Items.Clear();
            foreach (var input in channel.DigitalInputs ?? Enumerable.Empty<ChannelDigitalInput>())
            {
                var item = new InputsTableItem(new ChannelDigitalInput { Id = input.Id, Title = input.Title, IsEnabled = input.IsEnabled });
                item.PropertyChanged += Item_PropertyChanged;
                Items.Add(item);
            }
            _loadedStates = Items.Select(x => x.IsEnabled).ToArray();

            ResetChanges();
            UpdateState();
        }

        public void Save(ICSObject resource, UpdateRequest request)
        {
            if (!IsChanged)
                return;

            var channel = (DeviceChannel)resource;
            // Copies, so later edits on the page do not reach the saved channel.
            channel.DigitalInputs = Items.Select(x => new ChannelDigitalInput { Id = x.Input.Id, Title = x.Input.Title, IsEnabled = x.Input.IsEnabled }).ToList();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Refreshes IsChanged and the dialog's save state.
            UpdateState();
        }
    }
}
