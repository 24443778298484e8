using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Data;
using Garvanex.Shell.Data;

namespace Garvanex.Shell.Views.TableViews.Configuration.ExternalServices
{
    /// <summary>
    ///     The external services of the system and their groups, with create, edit and delete.
    /// </summary>
    public class ExternalServicesTableViewModel : ConfigurationResourceTableViewModel<ExternalServicesTableItem>
    {
        public ExternalServicesTableViewModel() : base(true, true)
        {
            Actions.Add(new UserAction(ExecuteCreateExternalServiceCommand)
            {
                Text = ServerModelHelpers.GetCsObjectInfo(CSObjectTypes.ExternalService).NewItemCommandTitle,
                ActionType = UserActionType.Create,
                IsDefault = true,
                Restrictions = { new ObjectTypesRestriction(CSObjectTypes.ExternalService) }
            });
            AddDefaultCopyAction();
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.ExternalService, CSObjectTypes.ExternalServiceGroup }, cancellationToken);
            if (data == null)
                return null;

            var items = data.GetReadOnlyEntityMap<ExternalService>().Select(x => new ExternalServicesTableItem(x.Value))
                .Concat(data.GetReadOnlyEntityMap<ExternalServiceGroup>().Select(x => new ExternalServicesTableItem(x.Value)))
                .ToList();
            return new GetDataResponse(items);
        }

        private void ExecuteCreateExternalServiceCommand()
        {
            var result = Common.Utils.CreateResource<ExternalService>(new ResourceContext { ParentGroup = Context.ParentGroup });
            ProcessResult(result);
        }
    }
}
