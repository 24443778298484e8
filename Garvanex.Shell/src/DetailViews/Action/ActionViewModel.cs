/*
 * Maps each ActionTypes value to the detail page that edits it and hands that map to
 * TypedResourceViewModel, which owns the current type and the switching between pages. The
 * constructor also tells the base the fallback and default pages, the name of the type property,
 * and how to read and write the type on a CentralServer.Action. ActionType is the tracked face of
 * the base's CurrentType. The static GetPageViewType lets other code query the same map without an
 * instance.
 */
using System.Collections.Generic;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Dialog over one action. It holds one detail page per action type (see ActionView); only the
    /// page of the current ActionType is shown, loaded and saved. A new action starts on the default
    /// page until a type is chosen.
    /// </summary>
    public class ActionViewModel : TypedResourceViewModel<CentralServer.Action, ActionTypes>
    {
        /// <summary>
        /// Each key may appear only once. The collection initializer calls Dictionary.Add, so a
        /// duplicate key would throw when the class is first initialized. Only the types listed
        /// here get a page of their own.
        /// </summary>
        private static readonly Dictionary<ActionTypes, PageViewType> PageTypes = new Dictionary<ActionTypes, PageViewType>
        {
            { ActionTypes.None, PageViewType.DefaultAction },
            { ActionTypes.AccessControl, PageViewType.AccessControlAction },
            { ActionTypes.ActivateRecordingProfile, PageViewType.ActivateRecordingProfileAction },
            { ActionTypes.ActivateSubstreamRecordingProfile, PageViewType.ActivateSubstreamRecordingProfileAction },
            { ActionTypes.BolidOrionAction, PageViewType.BolidOrionAction },
            { ActionTypes.ControlDigitalOutput, PageViewType.ControlDigitalOutputAction },
            { ActionTypes.CreateBookmark, PageViewType.CreateBookmarkAction },
            { ActionTypes.HighlightOnMap, PageViewType.HighlightOnMapAction },
            { ActionTypes.ManageAccessControlDoor, PageViewType.ManageAccessControlDoorAction },
            { ActionTypes.ModbusClient, PageViewType.ModbusClientAction },
            { ActionTypes.OpcClient, PageViewType.OpcClientAction },
            { ActionTypes.PopupObject, PageViewType.PopupObjectAction },
            { ActionTypes.RecorderPTZPresetAction, PageViewType.ActivatePtzPresetAction },
            { ActionTypes.WriteToAuditLog, PageViewType.WriteToAuditLogAction },
            { ActionTypes.WriteToApplicationLog, PageViewType.WriteToApplicationLogAction },
            { ActionTypes.SendMail, PageViewType.SendMailAction },
            { ActionTypes.SendMailAndSnapshot, PageViewType.SendMailAndSnapshotAction },
            { ActionTypes.SendSms, PageViewType.SendSmsAction },
            { ActionTypes.RunProgram, PageViewType.RunProgramAction },
            { ActionTypes.ActivatePtzTour, PageViewType.ActivatePtzTourAction },
            { ActionTypes.SendHttpRequest, PageViewType.SendHttpRequestAction },
            { ActionTypes.SnmpTrap, PageViewType.SnmpTrapAction },
            { ActionTypes.SendEventToClient, PageViewType.SendEventToClientAction },
            { ActionTypes.ExternalService, PageViewType.ExternalServiceAction },
            { ActionTypes.ExportSnapshot, PageViewType.ExportSnapshotAction },
            { ActionTypes.StartAudioOutput, PageViewType.StartAudioOutputAction },
            { ActionTypes.StopAudioOutput, PageViewType.StopAudioOutputAction },
            { ActionTypes.Channel, PageViewType.ChannelAction },
            { ActionTypes.MqttClient, PageViewType.MqttClientAction },
            { ActionTypes.ManageAccessControlPartition, PageViewType.ManageAccessControlPartitionAction },
            { ActionTypes.ManageAccessControlZone, PageViewType.ManageAccessControlZoneAction },
            { ActionTypes.ManageAccessControlOutput, PageViewType.ManageAccessControlOutputAction },
        };

        /// <summary>
        /// Arguments in order: the map, the page for an unmapped type, the default page, the
        /// property name raised on change, the getter and setter of the action's type, and the
        /// caption, supplied lazily through a lambda.
        /// </summary>
        public ActionViewModel()
            : base(PageTypes, PageViewType.UnknownAction, PageViewType.DefaultAction, nameof(ActionType),
                x => x.ActionType, (x, type) => x.ActionType = type, () => Resources.ActionView_Str_Details)
        {
        }

        [NotifyPropertyChanged(false)]
        public ICommand SelectActionTypeCommand => SelectTypeCommand;

        /// <summary>
        /// Get and set both go through CurrentType, so the base decides what a change of type does
        /// to the pages.
        /// </summary>
        [TrackChanges]
        public ActionTypes ActionType
        {
            get => CurrentType;
            set => CurrentType = value;
        }

        /// <summary>
        /// The page of an action type; a type without a page of its own shows the unknown-action page.
        /// </summary>
        public static PageViewType GetPageViewType(ActionTypes actionType)
        {
            // For example, ActionTypes.SendSms gives SendSmsAction, and a value absent from
            // PageTypes gives UnknownAction.
            return GetPageViewType(PageTypes, actionType, PageViewType.UnknownAction);
        }
    }
}
