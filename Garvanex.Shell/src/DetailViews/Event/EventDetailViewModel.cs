using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Base of the detail page of one event type: the title, the source (the resource the event
    /// comes from, kept as the event's parent) and the type; the pages add the event's parameters.
    /// A page only loads an event of its own type or a new one.
    /// </summary>
    public abstract class EventDetailViewModel : TypedResourceDetailViewModel<CentralServer.Event, EventTypes>
    {
        protected EventDetailViewModel(EventTypes eventType, UseOption sourceUse = UseOption.Required)
            : base(eventType, nameof(SourceId), (x, type) => x.EventType = type)
        {
            SourceUse = sourceUse;

            ChangeSourceCommand = new HardCommand(ExecuteChangeParentResourceCommand);

            if (sourceUse == UseOption.Required)
            {
                AddValidationRule(() => SourceId, () => this, x => x.SourceId != 0,
                    x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
            }
        }

        public EventTypes MyEventType => MyType;

        public UseOption SourceUse { get; }

        /// <summary>
        /// The event dialog this page belongs to.
        /// </summary>
        public new EventViewModel ParentViewModel => (EventViewModel)base.ParentViewModel;

        [NotifyPropertyChanged(false)]
        public ICommand ChangeSourceCommand { get; }

        [TrackChanges]
        [NotifyPropertyChanged(false)]
        public int SourceId
        {
            get => ParentResourceId;
            set => ParentResourceId = value;
        }

        public IResource GetSource() => GetParentResource();

        protected sealed override void OnParentResourceChanged() => OnSourceChanged();

        /// <summary>
        /// Runs when the user (or a load) points the event at another resource.
        /// </summary>
        protected virtual void OnSourceChanged()
        {
        }
    }
}
