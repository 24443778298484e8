/*
 * Declares one page model for each event type that has no editors of its own. Each one is a
 * DefaultEventDetailViewModel fixed to one EventTypes value through the base constructor. The
 * unknown-event model passes None, the same value EventViewModel maps to the default page. The
 * security-item models are nested in an abstract base that only passes their type on, so outside
 * code reaches them through that base's name.
 */
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    // The pages of the event types whose parameters nothing in the client names: the shared event
    // page with their own type. The unknown-event page shows an event whose type has no page of
    // its own and keeps the type it has.

    public class UnknownEventDetailViewModel : DefaultEventDetailViewModel { public UnknownEventDetailViewModel() : base(EventTypes.None) { } }

    /// <summary>
    /// Each class differs only in the EventTypes value it passes. Another type without parameters
    /// of its own is added the same way: a subclass that passes its value.
    /// </summary>
    public class DigitalInputEventDetailViewModel : DefaultEventDetailViewModel { public DigitalInputEventDetailViewModel() : base(EventTypes.DigitalInput) { } }

    public class DeviceChannelEventDetailViewModel : DefaultEventDetailViewModel { public DeviceChannelEventDetailViewModel() : base(EventTypes.DeviceChannel) { } }

    /// <summary>
    /// Despite its name, this model is fixed to ChannelCondition.
    /// </summary>
    public class ConditionEventDetailViewModel : DefaultEventDetailViewModel { public ConditionEventDetailViewModel() : base(EventTypes.ChannelCondition) { } }

    /// <summary>
    /// Fixed to CounterCondition; it shares nothing with the channel-condition model above except
    /// the base.
    /// </summary>
    public class CounterConditionEventDetailViewModel : DefaultEventDetailViewModel { public CounterConditionEventDetailViewModel() : base(EventTypes.CounterCondition) { } }

    public class BolidOrionCameraEventDetailViewModel : DefaultEventDetailViewModel { public BolidOrionCameraEventDetailViewModel() : base(EventTypes.BolidOrionCamera) { } }

    public class BolidOrionEventDetailViewModel : DefaultEventDetailViewModel { public BolidOrionEventDetailViewModel() : base(EventTypes.BolidOrion) { } }

    public class AccessControlDoorEventDetailViewModel : DefaultEventDetailViewModel { public AccessControlDoorEventDetailViewModel() : base(EventTypes.AccessControlDoor) { } }

    public class AccessControlEventDetailViewModel : DefaultEventDetailViewModel { public AccessControlEventDetailViewModel() : base(EventTypes.AccessControl) { } }

    public class ExternalEventDetailViewModel : DefaultEventDetailViewModel { public ExternalEventDetailViewModel() : base(EventTypes.External) { } }

    public class VideoWallEventDetailViewModel : DefaultEventDetailViewModel { public VideoWallEventDetailViewModel() : base(EventTypes.VideoWall) { } }

    /// <summary>
    /// Fixed to DataSource. It is a separate class from ExternalServiceEventDetailViewModel, which
    /// edits external-service events with its own fields.
    /// </summary>
    public class DataSourceEventDetailViewModel : DefaultEventDetailViewModel { public DataSourceEventDetailViewModel() : base(EventTypes.DataSource) { } }

    public class RecordingServerConnectionEventDetailViewModel : DefaultEventDetailViewModel { public RecordingServerConnectionEventDetailViewModel() : base(EventTypes.RecordingServerConnection) { } }

    public class VariableConditionEventDetailViewModel : DefaultEventDetailViewModel { public VariableConditionEventDetailViewModel() : base(EventTypes.VariableCondition) { } }

    public class TagsMatchedEventDetailViewModel : DefaultEventDetailViewModel { public TagsMatchedEventDetailViewModel() : base(EventTypes.TagsMatched) { } }

    public class MqttClientEventDetailViewModel : DefaultEventDetailViewModel { public MqttClientEventDetailViewModel() : base(EventTypes.MqttClient) { } }

    public class SmsMessageReceivedEventDetailViewModel : DefaultEventDetailViewModel { public SmsMessageReceivedEventDetailViewModel() : base(EventTypes.SmsMessageReceived) { } }

    /// <summary>
    /// The last plain model in the file; everything after it goes through the security-item base.
    /// </summary>
    public class BookmarkEscalationRuleEventDetailViewModel : DefaultEventDetailViewModel { public BookmarkEscalationRuleEventDetailViewModel() : base(EventTypes.BookmarkEscalationRule) { } }

    /// <summary>
    /// An event of a security item (zone, partition or output) of an access control system; the
    /// item is the event's source.
    /// </summary>
    public abstract class AccessControlSecurityItemEventDetailViewModel : DefaultEventDetailViewModel
    {
        /// <summary>
        /// Protected, so only the nested subclasses below construct it, each with its own
        /// security-item type.
        /// </summary>
        protected AccessControlSecurityItemEventDetailViewModel(EventTypes eventType) : base(eventType) { }

        /// <summary>
        /// Nested inside the base, so outside code names it as
        /// AccessControlSecurityItemEventDetailViewModel.AccessControlSecurityZoneEventDetailViewModel.
        /// </summary>
        public class AccessControlSecurityZoneEventDetailViewModel : AccessControlSecurityItemEventDetailViewModel { public AccessControlSecurityZoneEventDetailViewModel() : base(EventTypes.AccessControlSecurityZone) { } }

        /// <summary>
        /// Like the zone model, but fixed to AccessControlSecurityPartition.
        /// </summary>
        public class AccessControlSecurityPartitionEventDetailViewModel : AccessControlSecurityItemEventDetailViewModel { public AccessControlSecurityPartitionEventDetailViewModel() : base(EventTypes.AccessControlSecurityPartition) { } }

        /// <summary>
        /// Like the zone model, but fixed to AccessControlSecurityOutput.
        /// </summary>
        public class AccessControlSecurityOutputEventDetailViewModel : AccessControlSecurityItemEventDetailViewModel { public AccessControlSecurityOutputEventDetailViewModel() : base(EventTypes.AccessControlSecurityOutput) { } }
    }
}
