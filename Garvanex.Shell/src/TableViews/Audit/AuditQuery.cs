using System.Threading;
using System.Threading.Tasks;
using CentralServer;

namespace Garvanex.Shell.Views.TableViews.Audit
{
    /// <summary>
    /// A read of a server's audit journal: the database, the server and the filter.
    /// </summary>
    public class AuditQuery
    {
        public AuditData.SourceDatabase Database { get; set; }

        public int ServerId { get; set; }

        public AuditData.AuditRecordsFilter Filter { get; set; } = new AuditData.AuditRecordsFilter();

        /// <summary>
        /// Asks the server for the records the query selects.
        /// </summary>
        public Task<AuditData.AuditRecordsResult> GetAuditRecordsResultAsync(CancellationToken cancellationToken = default)
        {
            var database = Database;
            var serverId = ServerId;
            var filter = Filter;
            return Globals.CurrentSession.DataManager.DoAsync(x => x.GetAuditRecords(database, serverId, filter), cancellationToken);
        }
    }
}
