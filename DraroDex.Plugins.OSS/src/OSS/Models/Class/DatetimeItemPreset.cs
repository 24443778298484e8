/*
 * Holds a date range as two DateTime values, both DateTime.MinValue until set. Nothing here orders
 * or validates them.
 */
using System;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class DatetimeItemPreset : IDisposable
    {
        public DateTime DateFrom { get; set; }

        public DateTime DateTo { get; set; }

        #region IDisposable Support       
        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this._DisposedValue)
            {
                if (disposing)
                {
                    // Resets both dates to default, which is DateTime.MinValue. A later Dispose
                    // sees the flag and skips this.
                    this.DateFrom = default(DateTime);
                    this.DateTo = default(DateTime);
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
