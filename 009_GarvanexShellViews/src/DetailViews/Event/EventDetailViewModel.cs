using System.Collections.Generic;
using System.Linq;
using CentralServer;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;
using Garvanex.Shell.Views.Common;
using Garvanex.Views;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// Base of the detail page of one event type: the title, the source (the resource the event
    /// comes from, kept as the event's parent) and the type; the pages add the event's parameters.
    /// A page only loads an event of its own type or a new one.
    /// </summary>
    public abstract class EventDetailViewModel : TitleProviderResourcePageViewModel, ICSObjectPageViewModel
    {
        private int _sourceId;

        protected EventDetailViewModel(EventTypes eventType, UseOption sourceUse = UseOption.Required)
        {
            MyEventType = eventType;
            SourceUse = sourceUse;
            IsAutoTitle = true;

            ChangeSourceCommand = new HardCommand(ExecuteChangeSourceCommand);

            if (sourceUse == UseOption.Required)
            {
                AddValidationRule(() => SourceId, () => this, x => x.SourceId != 0,
                    x => Resources.GenericValidation_FieldValueIsNotSelected_ErrorFormat);
            }
        }

        public EventTypes MyEventType { get; }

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
            get => _sourceId;
            set
            {
                if (!SetField(ref _sourceId, value))
                    return;
                OnSourceChanged();
                Update();
            }
        }

        public IResource GetSource()
        {
            return SourceId == 0 ? null : Globals.CurrentSession.DataReader.GetCachedItem<Resource>(SourceId);
        }

        public virtual void Load(ICSObject resource, ObjectResult response)
        {
            var @event = (CentralServer.Event)resource;

            // The stored source is taken over without OnSourceChanged: that runs for changes the user
            // makes, and each page loads what depends on the source itself.
            _sourceId = @event.ParentId;
            OnPropertyChanged(nameof(SourceId));

            // A stored title is kept as it is; a new event takes the title generated from its
            // target and parameters until the user types one.
            IsAutoTitle = string.IsNullOrEmpty(@event.Title);
            ViewTitle = @event.Title;
        }

        public virtual void Save(ICSObject resource, UpdateRequest request)
        {
            var @event = (CentralServer.Event)resource;

            @event.EventType = MyEventType;
            @event.ParentId = SourceId;
            @event.Title = Title;
        }

        /// <summary>
        /// Runs when the user (or a load) points the event at another resource.
        /// </summary>
        protected virtual void OnSourceChanged()
        {
        }

        /// <summary>
        /// Resources the event can come from.
        /// </summary>
        protected virtual IEnumerable<IResource> GetSourceCandidates()
        {
            Globals.CurrentSession.DataReader.Refresh(CSObjectTypes.Resource);
            return Globals.CurrentSession.DataReader.GetData<Resource>().Values
                .Where(x => x.Type != ResourceType.Component && x.Type != ResourceType.VCASecondaryMappings)
                .OrderBy(x => x.Title)
                .Cast<IResource>();
        }

        private void ExecuteChangeSourceCommand()
        {
            var model = new SingleItemSelectorViewModel<IResource>(GetSourceCandidates().ToList())
            {
                Caption = Resources.Utils_SelectResource_Caption
            };
            model.Current = model.Items.FirstOrDefault(x => x.Id == SourceId);

            using (var view = new ViewWrapper { View = new ResourceView { ViewModel = model, TableCaption = Resources.Utils_SelectResource_TableCaption } })
            {
                if ((bool)DialogUtils.ShowDialogView(view) && model.Current != null)
                {
                    SourceId = model.Current.Id;
                }
            }
        }
    }
}
