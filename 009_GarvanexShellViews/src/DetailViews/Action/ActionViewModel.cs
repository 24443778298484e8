using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Data.Localization;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Action
{
    /// <summary>
    /// Dialog over one action. It holds one detail page per action type (see ActionView); only the
    /// page of the current ActionType is shown, loaded and saved. A new action starts on the default
    /// page until a type is chosen.
    /// </summary>
    public class ActionViewModel : ResourceViewModel<CentralServer.Action>
    {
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
        };

        private ActionTypes _actionType;

        public ActionViewModel()
        {
            // ActionView has a page for every action view type, so every one of them is registered;
            // each is visible, loaded and saved only while it is the page of the current type.
            for (var type = PageViewType.UnknownAction; type <= PageViewType.DefaultAction; type++)
            {
                var pageType = type;
                PageViewModelInfos.Register(new PageViewModelInfo(pageType)
                {
                    IsVisibleDelegate = () => GetPageViewType(ActionType) == pageType,
                    IsLoadableDelegate = () => GetPageViewType(ActionType) == pageType,
                    IsSaveableDelegate = () => GetPageViewType(ActionType) == pageType && pageType != PageViewType.DefaultAction,
                });
            }

            SelectActionTypeCommand = new HardCommand(ExecuteSelectActionTypeCommand);
        }

        [NotifyPropertyChanged(false)]
        public ICommand SelectActionTypeCommand { get; }

        [TrackChanges]
        public ActionTypes ActionType
        {
            get => _actionType;
            set
            {
                if (!SetField(ref _actionType, value))
                    return;

                UpdateModelInfos();
                ActiveViewType = GetPageViewType(value);
            }
        }

        /// <summary>
        /// The page of an action type; a type without a page of its own shows the unknown-action page.
        /// </summary>
        public static PageViewType GetPageViewType(ActionTypes actionType)
        {
            return PageTypes.TryGetValue(actionType, out var pageViewType) ? pageViewType : PageViewType.UnknownAction;
        }

        protected override void Load(CentralServer.Action resource, ObjectResult response)
        {
            _actionType = resource.ActionType;
            ActiveViewType = GetPageViewType(resource.ActionType);
        }

        protected override void FinalizeSave(CentralServer.Action resource, UpdateRequest request)
        {
            resource.ActionType = ActionType;
        }

        private void ExecuteSelectActionTypeCommand()
        {
            var entries = Enum.GetValues(typeof(ActionTypes)).Cast<ActionTypes>()
                .Where(x => x != ActionTypes.None)
                .Select(x => (ILookupEntry)new LookupEntry<ActionTypes>(x, x.GetDisplayName()))
                .OrderBy(x => x.DisplayText)
                .ToList();

            var model = new SingleItemSelectorViewModel<ILookupEntry>(entries)
            {
                Caption = Resources.ActionView_Str_Details
            };
            model.Current = entries.FirstOrDefault(x => Equals(x.Value, ActionType));

            using (var view = new ViewWrapper { View = new LookupEntrySelectorView { ViewModel = model, TableCaption = Resources.ActionView_Str_Details } })
            {
                if ((bool)DialogUtils.ShowDialogView(view) && model.Current != null)
                {
                    ActionType = (ActionTypes)model.Current.Value;
                }
            }
        }
    }
}
