/*
 * Row type and table model for servers. The row reads Host and Port from its wrapped resource each
 * time they are asked for. The model registers create, edit and delete and loads every server in
 * one request, one row each.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CentralServer;
using Garvanex.Infrastructure.Annotations;

namespace Garvanex.Shell.Views.TableViews.Configuration.Servers
{
    /// <summary>
    ///     A row of the servers table.
    /// </summary>
    public class ServersTableItem : ResourceTableItem
    {
        public ServersTableItem(CentralServer.Server server)
            : base(server)
        {
        }

        /// <summary>
        /// Casts Resource back to Server; this relies on Resource being the server given to the one
        /// constructor, which accepts nothing else.
        /// </summary>
        public string Host => ((CentralServer.Server)Resource).Host;

        public int Port => ((CentralServer.Server)Resource).Port;
    }

    [Id("{C6CC7A26-62E6-46C5-83D6-9544AE5E92E2}")]
    public class ServersTableViewModel : ConfigurationResourceTableViewModel<ServersTableItem>
    {
        public ServersTableViewModel()
        {
            AddCreateAction<CentralServer.Server>(CSObjectTypes.Server, true);
            AddDefaultEditAction();
            AddDefaultDeleteAction();
        }

        protected override async Task<GetDataResponse> GetResourceData(GetDataOptions options, CancellationToken cancellationToken)
        {
            var data = await GetServerDataAsync(new List<CSObjectTypes> { CSObjectTypes.Server }, cancellationToken);
            // A null fetch result is passed on as a null response, not as an empty table.
            if (data == null)
                return null;

            return new GetDataResponse(data.GetReadOnlyEntityMap<CentralServer.Server>().Select(x => new ServersTableItem(x.Value)).ToList());
        }
    }
}
