/*
 * Edits an external-service event. GroupId picks the service, which is stored in the event's
 * ResourceParameterId. Events lists that service's TargetEvents, and EventId picks one of them,
 * with EventTitle kept from the entry's display text. Changing GroupId refills Events, and
 * changing EventId looks up the title and calls Update. Load writes the backing fields directly
 * and then resets change tracking, so loading never counts as an edit. Save writes the service id
 * and encodes the event id and title into the event's data.
 */
using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Data;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Utililities;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Page of an event of an external service: the shared event fields, the service (kept as the
    /// event's resource parameter) and which of the events the service raises it is.
    /// </summary>
    public class ExternalServiceEventDetailViewModel : EventDetailViewModel
    {
        /// <summary>
        /// Zero means no service is chosen, and validation rejects it.
        /// </summary>
        private int _groupId;
        private string _eventId;

        public ExternalServiceEventDetailViewModel()
            : base(EventTypes.ExternalService, UseOption.Optional)
        {
            // Events has no setter and is only refilled in place, so anything bound to it keeps
            // the same list.
            Events = new BindingList<ILookupEntry>();
            ChangeGroupCommand = new HardCommand(ExecuteChangeGroupCommand);
            // Both rules use the not-selected message. GroupId fails at 0, and EventId fails on
            // null or empty.
            AddValidationRule(() => GroupId, () => this, x => x.GroupId != 0, x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
            AddValidationRule(() => EventId, () => this, x => !string.IsNullOrEmpty(x.EventId), x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
        }

        [NotifyPropertyChanged(false)]
        public ICommand ChangeGroupCommand { get; }

        /// <summary>
        /// The external service the event comes from.
        /// </summary>
        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int GroupId
        {
            get => _groupId;
            set
            {
                // When SetField2 reports no change, the event list is not rebuilt.
                if (!SetField2(ref _groupId, value))
                    return;
                // The event list follows the service, so choosing another service offers that
                // service's events.
                FillEvents();
            }
        }

        /// <summary>
        /// A service can be chosen once there are services to choose from.
        /// </summary>
        public bool IsGroupEnabled => Globals.CurrentSession.DataReader.GetCache<CentralServer.ExternalService>().Count > 0;

        public BindingList<ILookupEntry> Events { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public string EventId
        {
            get => _eventId;
            set
            {
                if (!SetField2(ref _eventId, value))
                    return;
                // The title is taken only when the id is in the current Events. An id that is not
                // listed leaves the previous EventTitle in place.
                var entry = Events.FirstOrDefault(x => Equals(x.Value, value));
                if (entry != null)
                    EventTitle = entry.DisplayText;
                Update();
            }
        }

        [NotifyPropertyChanged(false)]
        public string EventTitle { get; private set; }

        public override void Load(ICSObject resource, ObjectResult response)
        {
            var @event = (CentralServer.Event)resource;
            // An existing event of another type is ignored. A new event is loaded whatever its
            // type.
            if (!resource.IsNew() && @event.EventType != MyEventType)
                return;

            base.Load(resource, response);

            // A new event that still has another type starts from empty data instead of decoding
            // data meant for a different type.
            var data = @event.EventType == MyEventType ? @event.DecodeAsExternalServiceEventData() : new ExternalServiceEventData();
            EventTitle = data.EventTitle;
            // Set through the field, so no change is recorded and the setter's refill does not
            // run. FillEvents is called explicitly after this assignment because it reads GroupId.
            _groupId = @event.ResourceParameterId;
            FillEvents();
            _eventId = data.EventId;

            // Marks the loaded values as unchanged, so only later edits count.
            ResetChanges();
            Update();
        }

        public override void Save(ICSObject resource, UpdateRequest request)
        {
            base.Save(resource, request);

            var @event = (CentralServer.Event)resource;
            // The service id goes into the resource parameter, and the chosen event's id and title
            // go into the encoded event data.
            @event.ResourceParameterId = GroupId;
            new ExternalServiceEventData { EventId = EventId, EventTitle = EventTitle }.Encode(@event);
        }

        protected override string GenerateTitle()
        {
            // Falls back to the event type's display name while no event title is known, for
            // example on a new event before one is chosen.
            return string.Format(Resources.DataSourceEventDetailViewModel_GenerateTitle_Format, GetSource()?.Title, EventTitle ?? MyEventType.GetDisplayName());
        }

        /// <summary>
        /// The events the chosen service raises.
        /// </summary>
        private void FillEvents()
        {
            // With GroupId 0 there is no service, and a missing TargetEvents list gives an empty
            // one, so Events is simply emptied.
            var service = GroupId == 0 ? null : Globals.CurrentSession.DataReader.GetCachedItem<CentralServer.ExternalService>(GroupId);
            // Each entry's value is the event id, and its text is the title, or the id when the
            // title is null.
            var events = (service?.TargetEvents ?? new System.Collections.Generic.List<TitleIdPair>())
                .Select(x => (ILookupEntry)new LookupEntry<string>(x.Id, x.Title ?? x.Id));
            Garvanex.Infrastructure.Bindings.Helpers.Reset(Events, events);
        }

        private void ExecuteChangeGroupCommand()
        {
            // Refreshes the cached services before listing them by title.
            Globals.CurrentSession.DataReader.Refresh(CSObjectTypes.ExternalService);
            var services = Globals.CurrentSession.DataReader.GetCache<CentralServer.ExternalService>().Values.OrderBy(x => x.Title).Cast<IResource>().ToList();
            var model = new SingleItemSelectorViewModel<IResource>(services) { Caption = Resources.Utils_SelectResource_Caption };
            // Preselects the current service; nothing is selected when GroupId is 0 or not in the
            // list.
            model.Current = services.FirstOrDefault(x => x.Id == GroupId);
            using (var view = new ViewWrapper { View = new ResourceView { ViewModel = model, TableCaption = Resources.Utils_SelectResource_TableCaption } })
            {
                // GroupId changes only when the dialog returns true and a service is selected.
                // Setting it goes through the setter, which refills Events.
                if ((bool)DialogUtils.ShowDialogView(view) && model.Current != null)
                    GroupId = model.Current.Id;
            }
        }
    }
}
