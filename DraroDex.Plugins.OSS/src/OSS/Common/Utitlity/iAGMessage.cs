/*
 * Holds one API message: its id, API and server names, session and list ids, app type, and untyped
 * request and response objects.
 */
using System;
using System.Collections.Concurrent;
using System.Text;

namespace DraroDex.Plugins.OSS.Common.Utitlity
{
    public class iAGMessage
    {
        public Guid MessageId { get; set; }
        public string ApiName { get; set; }
        public string ServerName { get; set; }
        public string SessionId { get; set; }
        public string MatchingListId { get; set; }
        public string GroupId { get; set; } //for RSearch
        public string PlateListID { get; set; } //for PlateList
        public string AppType { get; set; }
        public object Request { get; set; }
        public object Response { get; set; }

        /// <summary>
        /// ConcurrentDictionary lets several threads add and read log builders by key at once.
        /// </summary>
        public ConcurrentDictionary<string, StringBuilder> LogGetThumbnailForMultiThread { get; set; }
    }
}
