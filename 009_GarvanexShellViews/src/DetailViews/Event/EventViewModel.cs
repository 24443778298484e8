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
using Garvanex.Shell.Views.DetailViews.Action;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Dialog over one event. It holds one detail page per event type (see EventView); only the
    /// page of the current EventType is shown, loaded and saved. A new event starts on the default
    /// page until a type is chosen.
    /// </summary>
    public class EventViewModel : ResourceViewModel<CentralServer.Event>
    {
        private static readonly Dictionary<EventTypes, PageViewType> PageTypes = new Dictionary<EventTypes, PageViewType>
        {
            { EventTypes.None, PageViewType.DefaultEvent },
            { EventTypes.Scheduled, PageViewType.ScheduledEvent },
            { EventTypes.ModbusClientEvent, PageViewType.ModbusClientEvent },
            { EventTypes.OpcClient, PageViewType.OpcClientEvent },
            { EventTypes.VcaRuleTriggered, PageViewType.VcaEvent },
        };

        private EventTypes _eventType;

        public EventViewModel()
        {
            // EventView has a page for every event view type, so every one of them is registered;
            // each is visible, loaded and saved only while it is the page of the current type.
            for (var type = PageViewType.UnknownEvent; type <= PageViewType.DefaultEvent; type++)
            {
                var pageType = type;
                PageViewModelInfos.Register(new PageViewModelInfo(pageType)
                {
                    IsVisibleDelegate = () => GetPageViewType(EventType) == pageType,
                    IsLoadableDelegate = () => GetPageViewType(EventType) == pageType,
                    IsSaveableDelegate = () => GetPageViewType(EventType) == pageType && pageType != PageViewType.DefaultEvent,
                });
            }

            SelectEventTypeCommand = new HardCommand(ExecuteSelectEventTypeCommand);
        }

        [NotifyPropertyChanged(false)]
        public ICommand SelectEventTypeCommand { get; }

        [TrackChanges]
        public EventTypes EventType
        {
            get => _eventType;
            set
            {
                if (!SetField(ref _eventType, value))
                    return;

                UpdateModelInfos();
                ActiveViewType = GetPageViewType(value);
            }
        }

        /// <summary>
        /// The page of an event type; a type without a page of its own shows the unknown-event page.
        /// </summary>
        public static PageViewType GetPageViewType(EventTypes eventType)
        {
            return PageTypes.TryGetValue(eventType, out var pageViewType) ? pageViewType : PageViewType.UnknownEvent;
        }

        protected override void Load(CentralServer.Event resource, ObjectResult response)
        {
            _eventType = resource.EventType;
            ActiveViewType = GetPageViewType(resource.EventType);
        }

        protected override void FinalizeSave(CentralServer.Event resource, UpdateRequest request)
        {
            resource.EventType = EventType;
        }

        private void ExecuteSelectEventTypeCommand()
        {
            var entries = Enum.GetValues(typeof(EventTypes)).Cast<EventTypes>()
                .Where(x => x != EventTypes.None)
                .Select(x => (ILookupEntry)new LookupEntry<EventTypes>(x, x.GetDisplayName()))
                .OrderBy(x => x.DisplayText)
                .ToList();

            var model = new SingleItemSelectorViewModel<ILookupEntry>(entries)
            {
                Caption = Resources.EventView_Caption
            };
            model.Current = entries.FirstOrDefault(x => Equals(x.Value, EventType));

            using (var view = new ViewWrapper { View = new LookupEntrySelectorView { ViewModel = model, TableCaption = Resources.EventView_Caption } })
            {
                if ((bool)DialogUtils.ShowDialogView(view) && model.Current != null)
                {
                    EventType = (EventTypes)model.Current.Value;
                }
            }
        }
    }
}
