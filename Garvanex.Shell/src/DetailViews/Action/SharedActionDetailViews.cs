/*
 * Each class is an empty subclass of DefaultActionDetailView, so it shows the type, title and
 * target editors and binds and unbinds them unchanged. The distinct class names are all that tell
 * these views apart.
 */
namespace Garvanex.Shell.Views.DetailViews.Action
{
    // The pages of the action types whose parameters nothing in the client names: the shared
    // action page under their own names.

    public class UnknownActionDetailView : DefaultActionDetailView { }

    /// <summary>
    /// The base casts the bound view model to ActionDetailViewModel, so any view model given to
    /// this view must derive from it.
    /// </summary>
    public class WriteToApplicationLogActionDetailView : DefaultActionDetailView { }

    public class SendMailActionDetailView : DefaultActionDetailView { }

    public class SendMailAndSnapshotActionDetailView : DefaultActionDetailView { }

    public class SendSmsActionDetailView : DefaultActionDetailView { }

    public class RunProgramActionDetailView : DefaultActionDetailView { }

    public class ActivatePtzTourActionDetailView : DefaultActionDetailView { }

    public class SendHttpRequestActionDetailView : DefaultActionDetailView { }

    public class SnmpTrapActionDetailView : DefaultActionDetailView { }

    public class SendEventToClientActionDetailView : DefaultActionDetailView { }

    public class ExternalServiceActionDetailView : DefaultActionDetailView { }

    public class ExportSnapshotActionDetailView : DefaultActionDetailView { }

    public class StartAudioOutputActionDetailView : DefaultActionDetailView { }

    public class ChannelActionDetailView : DefaultActionDetailView { }

    public class MqttClientActionDetailView : DefaultActionDetailView { }
}
