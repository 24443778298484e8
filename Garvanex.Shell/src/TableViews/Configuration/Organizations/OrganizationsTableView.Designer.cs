using Garvanex.Controls;
using Garvanex.Shell.Properties;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Infrastructure.Utililities.Controls;
using Garvanex.Shell.Views.Common;

namespace Garvanex.Shell.Views.TableViews.Configuration.Organizations
{
  public class OrganizationsTableView : TableView<OrganizationsTableItem, OrganizationsTableViewModel>
  {
    #region Constructor

    public OrganizationsTableView()
    {
      GridViewBinder.AddResourceColumns();
      BannerDelegate = () => new TableViewBannerView
      {
        ViewModel = 
          new TableViewBannerViewModel(new InformationViewModel(ViewType.Organizations.GetEnumDisplayName(), Resources.OrganizationsTableView_TableViewBanner_Infomration_Content.ToUi()),
                                       new LimitiationViewModel(ViewType.Organizations.GetEnumDisplayName(), Resources.OrganizationsTableView_TableViewBanner_Limitiation_Content.ToUi()))
      };
    }

    #endregion
  }
}
