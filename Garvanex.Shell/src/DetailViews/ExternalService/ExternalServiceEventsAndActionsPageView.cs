/*
 * Defines the page entirely through the base constructor: the page name, two grid columns and the
 * selector x.Items, which gives the rows.
 */
using Garvanex.Shell.Properties;
using Garvanex.Controls.Grids.Helpers;

namespace Garvanex.Shell.Views.DetailViews.ExternalService
{
    /// <summary>
    /// Lists the events and actions that use an external service, by title and type.
    /// </summary>
    public class ExternalServiceEventsAndActionsPageView : ListDetailPageView<ExternalServiceEventsAndActionsPageViewModel>
    {
        public ExternalServiceEventsAndActionsPageView()
            : base("ExternalServiceEventsAndActionsPageView", b => b
                    .AddColumn(c => c.NewColumn<ExternalServiceEventsAndActionsItem, string>(Resources.ExternalServiceEventsAndActionsPageView_TitleColumn, 250, x => x.Title))
                    .AddColumn(c => c.NewColumn<ExternalServiceEventsAndActionsItem, object>(Resources.ExternalServiceEventsAndActionsPageView_TypeColumn, 200, x => x.Type).FormatWith(Globals.Formatters.EnumDisplayNameFormatter)),
                x => x.Items)
        {
        }
    }
}
