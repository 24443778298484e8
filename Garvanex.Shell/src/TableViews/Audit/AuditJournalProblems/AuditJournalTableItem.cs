using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CentralServer.Audit;
using Garvanex.Data.AuditRecords;
using Garvanex.Infrastructure.Extensions;
using Garvanex.Shell.Helpers;

namespace Garvanex.Shell.Views.TableViews.Audit.AuditJournalProblems
{
    /// <summary>
    /// One record of an audit journal with its fields as text: the first field the record's event shows
    /// is its result, the others ("caption: value") its details.
    /// </summary>
    public class AuditJournalTableItem : TableItem
    {
        public AuditJournalTableItem(AuditRecord record, string server, IFormatterHelper helper)
        {
            Record = record;
            Server = server;
            var formatter = GetFormatter(record.EventType);
            var names = formatter.FormatNames(record);
            var values = formatter.FormatValues(record, helper);
            var fields = names.Where(x => !string.IsNullOrEmpty(values[x.Key])).Select(x => (Caption: x.Value, Text: values[x.Key])).ToList();
            Result = fields.Select(x => x.Text).FirstOrDefault();
            Details = string.Join("; ", fields.Skip(1).Select(x => x.Caption + ": " + x.Text));
        }

        public AuditRecord Record { get; }

        public long Id => Record.Id;

        public DateTime DateTime => Record.Time.FromServerToUiTime();

        public string Server { get; }

        public string Event => Record.EventType.GetEnumDisplayName();

        public string Result { get; }

        public string Details { get; }

        /// <summary>
        /// The format of the <see cref="EventTypeFormat"/> member named as the event; the default format for an
        /// event without one.
        /// </summary>
        private static IAuditRecordFormatter GetFormatter(EventType eventType)
        {
            var field = typeof(EventTypeFormat).GetField(eventType.ToString(), BindingFlags.Public | BindingFlags.Static);
            IEnumerable<AuditRecordFieldFormatAttribute> attributes = field?.GetCustomAttributes<AuditRecordFieldFormatAttribute>().ToList();
            return attributes != null && attributes.Any() ? new AttributedAuditRecordFormatter(attributes) : (IAuditRecordFormatter)new DefaultAuditRecordFormatter();
        }
    }
}
