/*
 * Backs one alarm preset entry in a settings view: a title, content text, a thumbnail image and a
 * flag telling whether content is present. Each setter stores the value and then passes the
 * property name to OnPropertyChanged. Dispose() calls Dispose(true), which resets Title and
 * ContentText through their setters at most once, while HasContent and ImageThumbnail keep their
 * values.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    public class SettingAlarmPresetItem : ViewModelBase, IDisposable
    {
        private bool _DisposedValue;
        private bool _HasContent;
        private string _Title;
        private string _ContentText;
        /// <summary>
        /// ImageSource is the WPF image type from System.Windows.Media, so a view can bind to the
        /// thumbnail directly.
        /// </summary>
        private ImageSource _ImageThumbnail;

        public bool HasContent
        {
            get
            {
                return _HasContent;
            }
            set
            {
                _HasContent = value;
                OnPropertyChanged("HasContent");
            }
        }

        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        public string ContentText
        {
            get
            {
                return _ContentText;
            }
            set
            {
                _ContentText = value;
                OnPropertyChanged("ContentText");
            }
        }

        public ImageSource ImageThumbnail
        {
            get
            {
                return _ImageThumbnail;
            }
            set
            {
                _ImageThumbnail = value;
                OnPropertyChanged("ImageThumbnail");
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    Title = null;
                    ContentText = null;
                }

                // Marks the object as disposed, so later calls leave the properties untouched.
                _DisposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
