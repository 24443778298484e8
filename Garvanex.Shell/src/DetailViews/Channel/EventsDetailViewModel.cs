using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using VMSManagedDevices.Serialization;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Events page of a channel: the message handlers that turn the device's messages into
    /// events, kept in the channel's configuration data under DeviceModelFeature.ChannelEvents.
    /// The handlers are listed as stored and written back on save, so the entry is kept when the
    /// channel's configuration is rebuilt from its pages.
    /// </summary>
    public class EventsDetailViewModel : GarvanexPageViewModel, ICSObjectPageViewModel, IConfigurationMapUpdater
    {
        public EventsDetailViewModel()
        {
            Items = new BindingList<MessageHandler>();
        }

        /// <summary>
        /// The channel's message handlers in stored order.
        /// </summary>
        public BindingList<MessageHandler> Items { get; }

        void IConfigurationMapUpdater.Update(IDictionary<string, object> configuration)
        {
            configuration[DeviceModelFeature.ChannelEvents] = new EventsConfiguration
            {
                MessageHandlers = Items.ToList()
            };
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            // Throws InvalidCastException if the resource is not a DeviceChannel.
            var channel = (DeviceChannel)resource;
            var configuration = ConfigSerializer.Default.GetElement<EventsConfiguration>(channel.ConfigurationData, DeviceModelFeature.ChannelEvents);

            Items.RaiseListChangedEvents = false;
            Items.Clear();
            foreach (var handler in configuration?.MessageHandlers ?? new List<MessageHandler>())
            {
                Items.Add(handler);
            }
            Items.RaiseListChangedEvents = true;
            Items.ResetBindings();

            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// Nothing is written here; the handlers leave this page through IConfigurationMapUpdater.Update.
        /// </summary>
        public void Save(ICSObject resource, UpdateRequest request)
        {
        }
    }
}
