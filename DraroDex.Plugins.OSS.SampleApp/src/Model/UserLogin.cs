/*
 * Holds a user's name, permission flags, playback start, language and accessible cameras as
 * settable properties, with a disposal pattern that only records disposal in a private flag.
 */
using System;
using System.Collections.Generic;

namespace DraroDex.Plugins.OSS.SampleApp.Model
{
    public class UserLogin : IDisposable
    {
        public string UserName { get; set; }

        public bool AllowFaceWatchlist { get; set; }

        public bool AllowPeopleWatchlist { get; set; }

        public bool AllowVehicleWatchlist { get; set; }

        public int StartPlaybackTime { get; set; }

        public bool AllowPlugin { get; set; }

        public bool IsAdmin { get; set; }

        public List<string> AccessCameras { get; set; }

        public string Language { get; set; }

        #region IDisposable Support
        private bool _DisposedValue = false;
        /// <summary>
        /// The flag is set on the first call with disposing true. Calls with false, or after
        /// disposal, do nothing, and no resources are released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    _DisposedValue = true;
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
