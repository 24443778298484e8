/*
 * Holds one camera's connection details, the AI server names tied to it and its capability list.
 * It builds a browser address from those values on request. Disposing only records that it
 * happened and releases nothing.
 */
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.Domain.Models
{    
    [Serializable]
    public class AICameraInfo : IDisposable
    {
        private bool _DisposedValue;

        public string ServerIP { get; set; }
        public string ServerID { get; set; }
        public string ServerName { get; set; }
        public string AIServerName { get; set; }
        public List<string> AIServerNames { get; set; } = new List<string>();
        public string CameraID { get; set; }
        public string CameraIP { get; set; }
        public string CameraModel { get; set; }
        public string CameraBrand { get; set; }
        public string CameraName { get; set; }
        public string HTTPPort { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public List<String> Capability { get; set; }
        public string CommunicationMode { get; set; }
        public string WebAccessLink { get { return CommunicationMode + "://" + FullIPAddress; } }
        public string FullIPAddress
        {
            get
            {
                // The match is on exact strings, so "80" and "0" drop the port while a value such
                // as "080" is still appended after a colon.
                if ("80".Equals(HTTPPort) || "0".Equals(HTTPPort))
                {
                    return CameraIP;
                }
                else
                {
                    return CameraIP + ":" + HTTPPort;
                }
            }
        }


        /// <summary>
        /// The flag is set only on the first call, and the disposing argument is not read.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}
