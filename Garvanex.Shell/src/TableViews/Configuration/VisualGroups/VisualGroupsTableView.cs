/*
 * A table view for visual groups that shows the shared resource columns for its rows and supplies
 * a banner with information and limitation panels.
 */
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.UserControls;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Views.Common;
using Garvanex.Shell.Properties;

namespace Garvanex.Shell.Views.TableViews.Configuration.VisualGroups
{
    public class VisualGroupsTableView : TableView<VisualGroupsTableItem, VisualGroupsTableViewModel>
    {
        public VisualGroupsTableView()
            : base()
        {
            // The columns come from the shared resource column set for the item type, not from
            // columns declared here.
            GridViewBinder.AddResourceColumns<VisualGroupsTableItem>();
            
            // Each call of the delegate builds a fresh banner view and view model; both panels use
            // the display name of ViewType.VisualGroups and a resource string passed through ToUi.
            BannerDelegate = () => new TableViewBannerView {
                ViewModel = new TableViewBannerViewModel(
                    new InformationViewModel(ViewType.VisualGroups.GetEnumDisplayName(), Resources.VisualGroupsTableView_TableViewBanner_Infomration_Content.ToUi()),
                    new LimitiationViewModel(ViewType.VisualGroups.GetEnumDisplayName(), Resources.VisualGroupsTableView_TableViewBanner_Limitiation_Content.ToUi())
                )
            };
        }
    }
}
