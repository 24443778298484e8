using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Data;

namespace Garvanex.Shell.Views.DetailViews.ExternalService
{
    /// <summary>
    /// One event or action that takes an external service as its resource.
    /// </summary>
    public class ExternalServiceEventsAndActionsItem
    {
        public ExternalServiceEventsAndActionsItem(IResource item, object type)
        {
            Item = item;
            Type = type;
        }

        /// <summary>
        /// The event or the action.
        /// </summary>
        public IResource Item { get; }

        public string Title => Item.Title;

        /// <summary>
        /// The event type (EventTypes) or the action type (ActionTypes).
        /// </summary>
        public object Type { get; }
    }

    /// <summary>
    /// Page of an external service that lists the events and actions that use it, that is whose
    /// resource parameter is the service. The page only shows them; it changes nothing.
    /// </summary>
    public class ExternalServiceEventsAndActionsPageViewModel : GarvanexPageViewModel, ICSObjectPageViewModel
    {
        public ExternalServiceEventsAndActionsPageViewModel()
        {
            Items = new BindingList<ExternalServiceEventsAndActionsItem>();
        }

        public BindingList<ExternalServiceEventsAndActionsItem> Items { get; }

        public override void FillObjectRequest(ObjectRequestEx request)
        {
            request.RequestObjectType(CSObjectTypes.Event);
            request.RequestObjectType(CSObjectTypes.Action);
        }

        public void Load(ICSObject resource, ObjectResult response)
        {
            var serviceId = resource.Id;
            var events = response?.GetCsObjects<CentralServer.Event>() ?? Globals.CurrentSession.DataReader.GetCache<CentralServer.Event>().Values;
            var actions = response?.GetCsObjects<CentralServer.Action>() ?? Globals.CurrentSession.DataReader.GetCache<CentralServer.Action>().Values;

            Items.RaiseListChangedEvents = false;
            Items.Clear();
            // A new service has no id yet that anything could point at.
            if (!resource.IsNew())
            {
                foreach (var item in events.Where(x => x.ResourceParameterId == serviceId).OrderBy(x => x.Title, UiGlobals.Comparers.DefaultStringComparer))
                {
                    Items.Add(new ExternalServiceEventsAndActionsItem(item, item.EventType));
                }
                foreach (var item in actions.Where(x => x.ResourceParameterId == serviceId).OrderBy(x => x.Title, UiGlobals.Comparers.DefaultStringComparer))
                {
                    Items.Add(new ExternalServiceEventsAndActionsItem(item, item.ActionType));
                }
            }
            Items.RaiseListChangedEvents = true;
            Items.ResetBindings();

            ResetChanges();
            UpdateState();
        }

        /// <summary>
        /// The page shows the events and actions only, so there is nothing to write.
        /// </summary>
        public void Save(ICSObject resource, UpdateRequest request)
        {
        }
    }
}
