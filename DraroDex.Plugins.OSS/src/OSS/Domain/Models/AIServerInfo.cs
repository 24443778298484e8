/*
 * Describes one AI server as a serializable set of strings: its identity, address, ports,
 * credentials, version fields and status. Disposing only marks the object and frees nothing.
 */
using System;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    [Serializable]
    public class AIServerInfo : IDisposable
    {
        private bool _Disposed;

        public string SystemType { get; set; }
        public string ServerID { get; set; }
        public string ServerName { get; set; }
        public string IPAddress { get; set; }
        public string CommunicationMode { get; set; }
        public string HTTPPortClient { get; set; }
        public string HTTPSPortClient { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string NotificationPort { get; set; }
        public string RegVersion { get; set; }
        public string GetVersion { get; set; }
        public string Status { get; set; }


        /// <summary>
        /// The flag is set once, and the disposing argument is never consulted.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                _Disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }

}
