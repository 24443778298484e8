/*
 * Selection record for one camera. It holds the server and camera ids and names, an ActiveCells
 * string, and a Constants.ImageCaptureMode value kept in the property named HorizontalCells.
 */
using System;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class CameraItemSelectPreset : IDisposable
    {


        public string ServerID { get; set; }

        public string CameraID { get; set; }

        public string ServerName { get; set; }

        public string CameraName { get; set; }

        public string ActiveCells { get; set; }

        public ImageCaptureMode HorizontalCells { get; set; }

        #region IDisposable Support
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
                // Only the four id and name strings are cleared, and only on the first call.
                // ActiveCells and HorizontalCells keep their values.
                if (disposing)
                {
                    this.ServerID = null;
                    this.CameraID = null;
                    this.ServerName = null;
                    this.CameraName = null;
                }
            }
            this._DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
