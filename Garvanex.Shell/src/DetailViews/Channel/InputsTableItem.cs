/*
 * Wraps one ChannelDigitalInput as a row of the inputs table and reads its values straight from
 * that input. Setting IsEnabled writes through to the input and raises a change notification only
 * when the value actually differs. State is a plain property that raises no notification.
 */
using System;

using Garvanex.Infrastructure.Bindings;

using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    public class InputsTableItem : PropertyChangedNotifier
    {
        public InputsTableItem(ChannelDigitalInput input)
        {
            Input = input;
        }

        public ChannelDigitalInput Input { get; private set; }

        /// <summary>
        /// The input's name, for the title column of the inputs table.
        /// </summary>
        public string Title => Input.Title;

        public bool IsEnabled
        {
            get => Input.IsEnabled;
            set
            {
                if (Object.Equals(Input.IsEnabled, value))
                    return;

                Input.IsEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public DeviceDigitalState.States State { get; set; }
    }
}
