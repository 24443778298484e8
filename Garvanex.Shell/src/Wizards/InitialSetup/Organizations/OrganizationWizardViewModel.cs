/*
 * Wizard content with one navigation group, one item and one organization detail page. Its
 * Organizations binding list is kept in step with the data set's organization rows through a
 * started synchronizer.
 */
using System.ComponentModel;
using CentralServer;
using Garvanex.Controls;
using Garvanex.Controls.NavBar;
using Garvanex.Data.Local;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Helpers;
using Garvanex.Shell.Properties;
using Garvanex.Views;

namespace Garvanex.Shell.Views.Wizards.InitialSetup.Organizations
{
  public class OrganizationWizardViewModel : MultiPageViewModel
  {
    #region Constructor

    public OrganizationWizardViewModel(CsObjectDataSet dataSet = null)
    {
      // A caller may share an existing data set; otherwise an empty one is created.
      DataSet = dataSet ?? new CsObjectDataSet();
      Organizations = new BindingList<OrganizationTableItem>();
      // The synchronizer is started here and not kept in a field.
      new ObservableCollectionBindingListSynchronizer<ICsObjectRow<Organization>, OrganizationTableItem>(DataSet.Organizations, Organizations).Start();
      Groups.Add(new NavBarGroup
      {
        ImageType = ImageType.Organizations,
        Text = Resources.OrganizationWizardViewModel_Caption
      });
      Items.Add(new NavBarItem
      {
        Text = Resources.OrganizationDetailPageViewModel_Text,
        ImageType = ImageType.Organization,
        Group = Groups[0],
        Value = 0
      });
      // The page is tied to the only nav item, whose Value is 0.
      Pages.Add(new OrganizationDetailPageViewModel(this) {NavBarItem = Items[0]});
      // The registered delegate always returns true for the changed check.
      RegisterGetIsChangedDelegate(() => true);
    }

    #endregion

    #region Public Properties

    public CsObjectDataSet DataSet { get; private set; }

    public BindingList<OrganizationTableItem> Organizations { get; private set; }
    #endregion
  }
}
