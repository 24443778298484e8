using System;
using System.Collections.Generic;

namespace CentralServer
{
    /// <summary>
    /// Reading a server's audit journal: which records (<see cref="AuditRecordsFilter"/>), from
    /// which database, and what comes back.
    /// </summary>
    public static class AuditData
    {
        public enum AuditRecordsOrder
        {
            TimeAsc,
            TimeDesc,
        }

        /// <summary>
        /// The journal read: the server's current one or its archive.
        /// </summary>
        public enum SourceDatabase
        {
            Current,
            Archive,
        }

        /// <summary>
        /// Kinds of object an audit record is about.
        /// </summary>
        public enum AuditObjectClass
        {
            Server = 1,
            User = 2,
            Resource = 3,
        }

        /// <summary>
        /// Which records to read. Empty lists do not restrict; a bound given as the zero or the
        /// invalid OLE time leaves that end of the period open.
        /// </summary>
        [Serializable]
        public class AuditRecordsFilter
        {
            /// <summary>Event types (<see cref="Audit.EventType"/> values).</summary>
            public List<int> Events { get; set; } = new List<int>();

            /// <summary>Object classes (<see cref="AuditObjectClass"/> values) the journal holds records of.</summary>
            public List<int> Classes { get; set; } = new List<int>();

            public List<int> Resources { get; set; } = new List<int>();

            public List<int> Servers { get; set; } = new List<int>();

            public List<int> Users { get; set; } = new List<int>();

            /// <summary>Start of the period, as an OLE automation date.</summary>
            public double DateFrom { get; set; }

            /// <summary>End of the period, as an OLE automation date.</summary>
            public double DateTo { get; set; }

            public AuditRecordsOrder OrderBy { get; set; }

            /// <summary>Most records returned; 0 for no limit.</summary>
            public int RecordLimit { get; set; }
        }

        [Serializable]
        public class AuditRecordsResult
        {
            public List<Audit.AuditRecord> AuditRecords { get; set; } = new List<Audit.AuditRecord>();
        }
    }
}
