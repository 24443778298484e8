/*
 * Declares one view model for each action type that the client edits only through the shared
 * fields. Each is an empty subclass of DefaultActionDetailViewModel whose constructor passes its
 * ActionTypes value to the base and adds nothing else. Their title, target, checks and saving all
 * come from the base; the only difference between them is the type they pass.
 */
using CentralServer;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    // The pages of the action types whose parameters nothing in the client names: the shared
    // action page with their own type. The unknown-action page shows an action whose type has no
    // page of its own and keeps the type it has.

    public class UnknownActionDetailViewModel : DefaultActionDetailViewModel { public UnknownActionDetailViewModel() : base(ActionTypes.None) { } }

    /// <summary>
    /// Like the rest, this class overrides nothing, so a change to DefaultActionDetailViewModel
    /// changes every view model declared here at once.
    /// </summary>
    public class WriteToApplicationLogActionDetailViewModel : DefaultActionDetailViewModel { public WriteToApplicationLogActionDetailViewModel() : base(ActionTypes.WriteToApplicationLog) { } }

    public class SendMailActionDetailViewModel : DefaultActionDetailViewModel { public SendMailActionDetailViewModel() : base(ActionTypes.SendMail) { } }

    public class SendMailAndSnapshotDetailViewModel : DefaultActionDetailViewModel { public SendMailAndSnapshotDetailViewModel() : base(ActionTypes.SendMailAndSnapshot) { } }

    public class SendSmsActionDetailViewModel : DefaultActionDetailViewModel { public SendSmsActionDetailViewModel() : base(ActionTypes.SendSms) { } }

    public class RunProgramActionDetailViewModel : DefaultActionDetailViewModel { public RunProgramActionDetailViewModel() : base(ActionTypes.RunProgram) { } }

    public class ActivatePtzTourActionDetailViewModel : DefaultActionDetailViewModel { public ActivatePtzTourActionDetailViewModel() : base(ActionTypes.ActivatePtzTour) { } }

    public class SendHttpRequestActionDetailViewModel : DefaultActionDetailViewModel { public SendHttpRequestActionDetailViewModel() : base(ActionTypes.SendHttpRequest) { } }

    public class SnmpTrapActionDetailViewModel : DefaultActionDetailViewModel { public SnmpTrapActionDetailViewModel() : base(ActionTypes.SnmpTrap) { } }

    public class SendEventToClientActionDetailViewModel : DefaultActionDetailViewModel { public SendEventToClientActionDetailViewModel() : base(ActionTypes.SendEventToClient) { } }

    public class ExternalServiceActionDetailViewModel : DefaultActionDetailViewModel { public ExternalServiceActionDetailViewModel() : base(ActionTypes.ExternalService) { } }

    public class ExportSnapshotActionDetailViewModel : DefaultActionDetailViewModel { public ExportSnapshotActionDetailViewModel() : base(ActionTypes.ExportSnapshot) { } }

    public class StartAudioOutputActionDetailViewModel : DefaultActionDetailViewModel { public StartAudioOutputActionDetailViewModel() : base(ActionTypes.StartAudioOutput) { } }

    public class StopAudioOutputActionDetailViewModel : DefaultActionDetailViewModel { public StopAudioOutputActionDetailViewModel() : base(ActionTypes.StopAudioOutput) { } }

    public class ChannelActionDetailViewModel : DefaultActionDetailViewModel { public ChannelActionDetailViewModel() : base(ActionTypes.Channel) { } }

    public class MqttClientActionDetailViewModel : DefaultActionDetailViewModel { public MqttClientActionDetailViewModel() : base(ActionTypes.MqttClient) { } }
}
