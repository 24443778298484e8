/*
 * Lists every organization as a table row and offers create, switch-to, delete and edit actions on
 * them. Rows come from an asynchronous read of the session data reader. The whole view model is
 * enabled only when the multiple-organizations feature is present. The switch action awaits the
 * session override while a private flag holds its CanExecute at false. The refresh runs only after
 * that flag has been cleared again.
 */
using System.Collections.Generic;
using System.Linq;
using Garvanex.Infrastructure.Annotations;
using Garvanex.Infrastructure.Bindings;
using Garvanex.Infrastructure.Bindings.Commands;
using Garvanex.Shell.Data;
using Garvanex.Shell.Properties;
using CentralServer;
using System.Threading.Tasks;
using System.Threading;
using Garvanex.Data;

namespace Garvanex.Shell.Views.TableViews.Configuration.Organizations
{
  public class OrganizationsTableItem : ResourceTableItem
  {
    #region Constructor

    /// <summary>
    /// Wraps one organization entity; all row behaviour comes from the base resource item.
    /// </summary>
    public OrganizationsTableItem(Organization organization) : base(organization)
    {
    }

    #endregion
  }

  [Id("{61E19468-E2D4-434D-AB4C-AFEB8C242693}")]
  public class OrganizationsTableViewModel : ConfigurationResourceTableViewModel<OrganizationsTableItem>
  {
    #region Private fields

    /// <summary>
    /// True only while a switch awaits the session, so a second switch cannot start during it.
    /// </summary>
    private bool _isSwitchingOrganization;

    #endregion

    #region Constructors

    public OrganizationsTableViewModel()
    {
      // The create action passes no CanExecute delegate and is the default action, titled from the
      // organization object info. It is limited by an object-type restriction for organizations.
      Actions.Add(new UserAction(ExecuteCreateOrganizationCommand, null)
      {
        Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.Organization).NewItemCommandTitle,
        ActionType = UserActionType.Create,
        IsDefault = true,
        Restrictions = { new ObjectTypesRestriction(CSObjectTypes.Organization) }
      });
      Actions.Add(new UserAction(ExecuteSwitchToOrganizationCommand, CanExecuteSwitchToOrganizationCommand)
      {
        Text = Resources.OrganizationsTableViewModel_Actions_SwitchToOrganization_Text,
        ActionType = UserActionType.Other
      });
      AddDefaultDeleteAction();
      AddDefaultEditAction();
      // The enabled state is read once at construction from the feature set.
      IsEnabled = Globals.Features.Contains(Feature.MultipleOrganizations);
    }

    #endregion

    #region Protected Methods

    protected async void ExecuteSwitchToOrganizationCommand()
    {
      // Single throws unless exactly one selected row is an organization; CanExecute demands that
      // same count of one.
      var item = GetSelectedItems().Single(x => x.ItemType == ResourceType.Organization);
      _isSwitchingOrganization = true;
      try
      {
        // The flag is reset in finally, so a failing override cannot leave the action disabled.
        await Globals.CurrentSession.OverrideOrganizationId(item.Id);
      }
      finally
      {
        _isSwitchingOrganization = false;
      }
      // Runs after the flag is cleared, so the refresh sees the action as available again.
      Update();
    }

    protected bool CanExecuteSwitchToOrganizationCommand()
    {
      if (_isSwitchingOrganization)
        return false;
      // With two organizations selected the count is 2, so the action is disabled.
      return GetSelectedItems().Where(x => x.ItemType == ResourceType.Organization).Count() == 1;
    }

    protected void ExecuteCreateOrganizationCommand()
    {
      var result = Views.Common.Utils.CreateResource<Organization>();
      ProcessResult(result);
    }

    #endregion

    #region Protected Overrides

    /// <summary>
    /// Both organizations and demo limitations are requested, but only the organization map becomes
    /// rows. A null data set yields a null response rather than an empty list.
    /// </summary>
    protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
    {
      var dataSet = await Globals.CurrentSession.DataReader.GetDataAsync(new List<CSObjectTypes>
      {
        CSObjectTypes.Organization,
        CSObjectTypes.DemoLimitation
      }, cancellationToken);
      if (dataSet == null)
        return null;

      var organizations = dataSet.GetReadOnlyEntityMap<Organization>();

      var itemsToAdd = new List<OrganizationsTableItem>();
      // One row per entry of the read-only entity map.
      itemsToAdd.AddRange(organizations.Select(x => new OrganizationsTableItem(x.Value)));
      return new GetDataResponse(itemsToAdd);
    }

    #endregion
  }
}
