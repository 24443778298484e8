using CentralServer;
using Garvanex.Data.Localization;
using Garvanex.Infrastructure.Validation;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.DetailViews.Event
{
    /// <summary>
    /// The detail page every event type shares: the title and an optional source. As the page of a
    /// new event it has no type yet; the pages of the event types whose parameters the client does
    /// not edit are this page with their own type.
    /// </summary>
    public class DefaultEventDetailViewModel : EventDetailViewModel
    {
        public DefaultEventDetailViewModel()
            : this(EventTypes.None)
        {
        }

        protected DefaultEventDetailViewModel(EventTypes eventType)
            : base(eventType, UseOption.Optional)
        {
        }

        protected override string GenerateTitle()
        {
            return string.Format(Resources.DataSourceEventDetailViewModel_GenerateTitle_Format, GetSource()?.Title, MyEventType.GetDisplayName());
        }
    }
}
