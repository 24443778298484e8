/*
 * Shows a channel's message handlers as a list page. The base view builds three grid columns from
 * the builder lambda (name, handler type and enabled state) and fills them from the view model's
 * Items.
 */
using Garvanex.Shell.Properties;
using Garvanex.Controls.Grids.Helpers;
using VMSManagedDevices.Serialization.Data;

namespace Garvanex.Shell.Views.DetailViews.Channel
{
    /// <summary>
    /// Events page of a channel: its message handlers by name, kind and state.
    /// </summary>
    public class EventsDetailView : ListDetailPageView<EventsDetailViewModel>
    {
        /// <summary>
        /// Type values pass through the enum display-name formatter, so each MessageHandlerType
        /// shows its display name rather than its identifier.
        /// </summary>
        public EventsDetailView()
            : base("EventsDetailView", b => b
                    .AddColumn(c => c.NewColumn<MessageHandler, string>(Resources.EventsDetailView_NameColumn, 250, x => x.Name))
                    .AddColumn(c => c.NewColumn<MessageHandler, MessageHandlerType>(Resources.EventsDetailView_TypeColumn, 150, x => x.Type).FormatWith(Globals.Formatters.EnumDisplayNameFormatter))
                    .AddColumn(c => c.NewColumn<MessageHandler, bool>(Resources.EventsDetailView_EnabledColumn, 80, x => x.IsEnabled)),
                x => x.Items)
        {
        }
    }
}
