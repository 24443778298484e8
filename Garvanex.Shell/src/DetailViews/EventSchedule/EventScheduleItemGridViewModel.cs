using System.ComponentModel;
using System.Linq;
using CentralServer;
using Garvanex.Views.Grids;

namespace Garvanex.Shell.Views.DetailViews.EventSchedule
{
    /// <summary>
    /// The rows of an event schedule's ranges, one per item of the details page, in its order; the
    /// rows follow the page's list.
    /// </summary>
    public class EventScheduleItemGridViewModel : BaseGridViewModel<EventScheduleGridItemViewModel>
    {
        public EventScheduleItemGridViewModel(EventScheduleDetailViewModel owner)
            : base(new BindingList<EventScheduleGridItemViewModel>())
        {
            owner.Items.ListChanged += (sender, e) => Fill(owner.Items);
        }

        private void Fill(BindingList<EventScheduleItem> items)
        {
            Garvanex.Infrastructure.Bindings.Helpers.Reset(Items, items.Select(x => new EventScheduleGridItemViewModel(x)));
        }
    }
}
