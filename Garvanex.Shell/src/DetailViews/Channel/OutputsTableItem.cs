/*
 * Each setter compares the new value with the output's current one and returns early when they are
 * equal, so PropertyChanged fires only on a real change. Title has no setter and never raises a
 * change notice.
 */
using System;
using Garvanex.Infrastructure.Bindings;
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Table row wrapping a DeviceDigitalOutput. The setters write straight through to the output.
    /// </summary>
    public class OutputsTableItem : PropertyChangedNotifier
    {
        public OutputsTableItem(DeviceDigitalOutput output)
        {
            Output = output;
        }

        /// <summary>
        /// The wrapped output is the row's only state and nothing is cached, so changes made to it
        /// elsewhere show on the next read but raise no notification.
        /// </summary>
        public DeviceDigitalOutput Output { get; }

        public string Title => Output.Title;

        public bool IsEnabled
        {
            get => Output.IsEnabled;
            set
            {
                // Object.Equals boxes both values and compares them; for example, setting true
                // over true returns without writing or notifying.
                if (Object.Equals(Output.IsEnabled, value))
                    return;

                Output.IsEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public DeviceDigitalOutput.Modes Mode
        {
            get => Output.Mode;
            set
            {
                if (Object.Equals(Output.Mode, value))
                    return;

                Output.Mode = value;
                OnPropertyChanged(nameof(Mode));
            }
        }

        /// <summary>
        /// Milliseconds; used only in <see cref="DeviceDigitalOutput.Modes.Pulse"/> mode.
        /// </summary>
        public int PulseTime
        {
            get => Output.PulseTime;
            set
            {
                if (Object.Equals(Output.PulseTime, value))
                    return;

                Output.PulseTime = value;
                OnPropertyChanged(nameof(PulseTime));
            }
        }

        public DeviceDigitalOutput.IdleStates IdleState
        {
            get => Output.IdleState;
            set
            {
                if (Object.Equals(Output.IdleState, value))
                    return;

                Output.IdleState = value;
                OnPropertyChanged(nameof(IdleState));
            }
        }
    }
}
