// Stand-in for the central server: its audit journal. Every login (and refused login), logout and
// applied change becomes a record in memory; GetAuditRecords reads them back through the filter.
using System;
using System.Collections.Generic;
using System.Linq;
using CentralServer;
using CentralServer.Audit;

namespace CentralServerHost
{
    public partial class ObjectStore
    {
        private readonly List<AuditRecord> _auditRecords = new List<AuditRecord>();
        private long _lastConnectionId;

        private void AddAuditRecord(AuditRecord record)
        {
            lock (_auditRecords)
            {
                record.Id = _auditRecords.Count + 1;
                record.Time = DateTime.UtcNow;
                record.ServerId = _serverId;
                _auditRecords.Add(record);
            }
        }

        private string GetLoginName(int userId)
        {
            lock (_lock)
            {
                return Find<User>(userId)?.LoginName;
            }
        }

        /// <summary>
        /// Records the login of the user; returns the connection id its logout names.
        /// </summary>
        public long AuditLogin(int userId)
        {
            var connectionId = System.Threading.Interlocked.Increment(ref _lastConnectionId);
            AddAuditRecord(new AuditRecord
            {
                EventType = EventType.UserLogin,
                ObjectId = userId,
                ObjectName = GetLoginName(userId),
                Number1 = (long)UserConnectionTypes.Administration,
                Number2 = connectionId,
            });
            return connectionId;
        }

        public void AuditUnsuccessfulLogin(string loginName)
        {
            AddAuditRecord(new AuditRecord { EventType = EventType.UserUnsuccessfulLogin, ObjectName = loginName });
        }

        public void AuditLogout(int userId, long connectionId, DateTime loginTime)
        {
            AddAuditRecord(new AuditRecord
            {
                EventType = EventType.UserLogout,
                ObjectId = userId,
                ObjectName = GetLoginName(userId),
                Number1 = (long)UserConnectionTypes.Administration,
                Number2 = connectionId,
                Date1 = loginTime,
            });
        }

        /// <summary>
        /// Records an applied change: each device or channel the user changed, then the new
        /// configuration version.
        /// </summary>
        public void AuditChange(int userId, UpdateRequest request, UpdateResult result)
        {
            var loginName = GetLoginName(userId);
            foreach (var item in request.TempUpdateRequestObjects.Concat(request.UpdateRequestObjects))
            {
                if (!(item.CSObject is Device) && !(item.CSObject is DeviceChannel))
                    continue;
                var id = item.CSObject.Id;
                if (id < 0 && result.Map != null && result.Map.TryGetValue(id, out var realId))
                    id = realId;
                AddAuditRecord(new AuditRecord
                {
                    EventType = EventType.UserAdministerDevice,
                    ObjectId = userId,
                    ObjectName = loginName,
                    TargetId = id,
                    TargetName = ((Resource)item.CSObject).Title,
                    Text2 = item.OperationType.ToString(),
                });
            }

            int version;
            lock (_lock)
            {
                version = _counter;
            }
            AddAuditRecord(new AuditRecord { EventType = EventType.UpdatedConfigurationSaved, ObjectId = _serverId, Number1 = version });
        }

        private static AuditData.AuditObjectClass GetAuditObjectClass(EventType eventType)
        {
            switch (eventType)
            {
                case EventType.UserLogin:
                case EventType.UserLogout:
                case EventType.UserUnsuccessfulLogin:
                    return AuditData.AuditObjectClass.User;
                case EventType.UserAdministerDevice:
                case EventType.UserNavigateDevice:
                case EventType.UserReceiveDataFromDevice:
                    return AuditData.AuditObjectClass.Resource;
                default:
                    return AuditData.AuditObjectClass.Server;
            }
        }

        private static bool IsOpenBound(double oleDate)
        {
            return oleDate == 0 || double.IsNaN(oleDate) || oleDate <= -657435.0 || oleDate >= 2958466.0;
        }

        /// <summary>
        /// The records of the current journal of this server that the filter lets through. The
        /// stand-in keeps no archive: it has no records.
        /// </summary>
        public AuditData.AuditRecordsResult GetAuditRecords(AuditData.SourceDatabase database, int serverId, AuditData.AuditRecordsFilter filter)
        {
            var result = new AuditData.AuditRecordsResult();
            if (database != AuditData.SourceDatabase.Current || serverId != 0 && serverId != _serverId)
                return result;

            filter = filter ?? new AuditData.AuditRecordsFilter();
            var from = IsOpenBound(filter.DateFrom) ? DateTime.MinValue : DateTime.FromOADate(filter.DateFrom);
            var to = IsOpenBound(filter.DateTo) ? DateTime.MaxValue : DateTime.FromOADate(filter.DateTo);
            IEnumerable<AuditRecord> records;
            lock (_auditRecords)
            {
                records = _auditRecords.ToList();
            }

            records = records.Where(x =>
                (filter.Events.Count == 0 || filter.Events.Contains((int)x.EventType))
                && (filter.Classes.Count == 0 || filter.Classes.Contains((int)GetAuditObjectClass(x.EventType)))
                && (filter.Resources.Count == 0 || filter.Resources.Contains(x.ObjectId) || filter.Resources.Contains(x.TargetId))
                && (filter.Servers.Count == 0 || filter.Servers.Contains(x.ServerId))
                && (filter.Users.Count == 0 || GetAuditObjectClass(x.EventType) != AuditData.AuditObjectClass.Server && filter.Users.Contains(x.ObjectId))
                && x.Time >= from && x.Time <= to);
            records = filter.OrderBy == AuditData.AuditRecordsOrder.TimeAsc ? records.OrderBy(x => x.Id) : records.OrderByDescending(x => x.Id);
            if (filter.RecordLimit > 0)
                records = records.Take(filter.RecordLimit);
            result.AuditRecords.AddRange(records);
            return result;
        }
    }
}
