/*
 * Maps each event type to the detail page that edits it and hands the map to
 * TypedResourceViewModel. The base keeps the current type and the type-selection command.
 * EventType is this dialog's tracked name for that current type. SelectEventTypeCommand exposes
 * the base command under the name the shared event page binds to. The static GetPageViewType lets
 * other code find a type's page without an instance.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.DetailViews.Action;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Dialog over one event. It holds one detail page per event type (see EventView); only the
    /// page of the current EventType is shown, loaded and saved. A new event starts on the default
    /// page until a type is chosen.
    /// </summary>
    public class EventViewModel : TypedResourceViewModel<CentralServer.Event, EventTypes>
    {
        /// <summary>
        /// None maps to the default page, the page a new event is shown on before a type is chosen.
        /// Any type missing here falls back to the unknown-event page.
        /// </summary>
        private static readonly Dictionary<EventTypes, PageViewType> PageTypes = new Dictionary<EventTypes, PageViewType>
        {
            { EventTypes.None, PageViewType.DefaultEvent },
            { EventTypes.Scheduled, PageViewType.ScheduledEvent },
            { EventTypes.ModbusClientEvent, PageViewType.ModbusClientEvent },
            { EventTypes.OpcClient, PageViewType.OpcClientEvent },
            { EventTypes.VcaRuleTriggered, PageViewType.VcaEvent },
            { EventTypes.DigitalInput, PageViewType.DigitalInputEvent },
            { EventTypes.DeviceChannel, PageViewType.DeviceChannelEvent },
            { EventTypes.ExternalService, PageViewType.ExternalServiceEvent },
            { EventTypes.ChannelCondition, PageViewType.ChannelConditionEvent },
            { EventTypes.CounterCondition, PageViewType.CounterConditionEvent },
            { EventTypes.BolidOrionCamera, PageViewType.BolidOrionCameraEvent },
            { EventTypes.BolidOrion, PageViewType.BolidOrionEvent },
            { EventTypes.AccessControlDoor, PageViewType.AccessControlDoorEvent },
            { EventTypes.AccessControlSecurityZone, PageViewType.AccessControlSecurityZoneEvent },
            { EventTypes.AccessControlSecurityPartition, PageViewType.AccessControlSecurityPartitionEvent },
            { EventTypes.AccessControlSecurityOutput, PageViewType.AccessControlSecurityOutputEvent },
            { EventTypes.AccessControl, PageViewType.AccessControlEvent },
            { EventTypes.External, PageViewType.ExternalEvent },
            { EventTypes.VideoWall, PageViewType.VideoWallEvent },
            { EventTypes.DataSource, PageViewType.DataSourceEvent },
            { EventTypes.RecordingServerConnection, PageViewType.RecordingServerConnectionEvent },
            { EventTypes.VariableCondition, PageViewType.VariableConditionEvent },
            { EventTypes.TagsMatched, PageViewType.TagsMatchedEvent },
            { EventTypes.MqttClient, PageViewType.MqttClientEvent },
            { EventTypes.SmsMessageReceived, PageViewType.SmsMessageReceivedEvent },
            { EventTypes.BookmarkEscalationRule, PageViewType.BookmarkEscalationRuleEvent },
        };

        /// <summary>
        /// Passes the map, the unknown-event page for types outside it, the default page, the name
        /// of the type property, how to read and write the type on the server event, and the dialog
        /// caption.
        /// </summary>
        public EventViewModel()
            : base(PageTypes, PageViewType.UnknownEvent, PageViewType.DefaultEvent, nameof(EventType),
                x => x.EventType, (x, type) => x.EventType = type, () => Resources.EventView_Caption)
        {
        }

        /// <summary>
        /// An alias of the base's selection command, which the shared event page binds its type
        /// button to.
        /// </summary>
        [NotifyPropertyChanged(false)]
        public ICommand SelectEventTypeCommand => SelectTypeCommand;

        [TrackChanges]
        public EventTypes EventType
        {
            // Reading and writing go straight to the base's CurrentType, which decides the page
            // that is shown, loaded and saved.
            get => CurrentType;
            set => CurrentType = value;
        }

        /// <summary>
        /// The page of an event type; a type without a page of its own shows the unknown-event page.
        /// </summary>
        public static PageViewType GetPageViewType(EventTypes eventType)
        {
            // For example, VcaRuleTriggered gives VcaEvent, and any type that is not in PageTypes
            // gives UnknownEvent.
            return GetPageViewType(PageTypes, eventType, PageViewType.UnknownEvent);
        }
    }
}
