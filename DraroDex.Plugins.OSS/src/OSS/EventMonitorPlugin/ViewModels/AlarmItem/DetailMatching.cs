/*
 * Carries one matching detail for display: an image source, a base64 thumbnail text, a detail
 * string, a matching list id and a category, all as plain properties without change notification.
 * Dispose only marks the object disposed and releases nothing.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    public class DetailMatching : IDisposable
    {
        #region IDisposable Support

        private bool _DisposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                _DisposedValue = true;
            }
        }


        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        public ImageSource BitmapItemSource { get; set; }

        public string DetailString { get; set; }

        public string Base64Thumbnail { get; set; }
        public string MatchingListID { get; set;}

        public string Category { get; set; }
    }
}
