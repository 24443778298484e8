/*
 * Every class here is an empty subclass of DefaultEventDetailView, so each event type gets its own
 * view class but they all show the same page. A change to DefaultEventDetailView reaches every
 * class in this list.
 */
namespace Garvanex.Shell.Views.DetailViews.Event
{
    // The pages of the event types whose parameters nothing in the client names: the shared event
    // page under their own names.

    public class UnknownEventDetailView : DefaultEventDetailView { }

    /// <summary>
    /// To show fields that belong to one event type only, that type needs its own view in place of
    /// this empty subclass.
    /// </summary>
    public class DigitalInputEventDetailView : DefaultEventDetailView { }

    public class DeviceChannelEventDetailView : DefaultEventDetailView { }

    public class ConditionEventDetailView : DefaultEventDetailView { }

    public class CounterConditionEventDetailView : DefaultEventDetailView { }

    public class BolidOrionCameraEventDetailView : DefaultEventDetailView { }

    public class BolidOrionEventDetailView : DefaultEventDetailView { }

    public class AccessControlDoorEventDetailView : DefaultEventDetailView { }

    public class AccessControlSecurityItemEventDetailView : DefaultEventDetailView { }

    public class AccessControlEventDetailView : DefaultEventDetailView { }

    public class ExternalEventDetailView : DefaultEventDetailView { }

    public class VideoWallEventDetailView : DefaultEventDetailView { }

    public class DataSourceEventDetailView : DefaultEventDetailView { }

    public class RecordingServerConnectionEventDetailView : DefaultEventDetailView { }

    public class VariableConditionEventDetailView : DefaultEventDetailView { }

    public class TagsMatchedEventDetailView : DefaultEventDetailView { }

    public class MqttClientEventDetailView : DefaultEventDetailView { }

    public class SmsMessageReceivedEventDetailView : DefaultEventDetailView { }

    public class BookmarkEscalationRuleEventDetailView : DefaultEventDetailView { }
}
