/*
 * Bindable preset entry showing a title, content text, color items and a thumbnail image, with a
 * flag telling whether it has content. Each property setter raises PropertyChanged with its own
 * name. The constructor starts ColorItems as an empty collection. Disposal releases the color
 * items and clears the text fields.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DraroDex.Plugins.OSS.Models.Class
{
    public class SettingPresetItem:INotifyPropertyChanged,IDisposable
    {
        bool _HasContent;
        string _Title;
        string _ContentText;
        ObservableCollection<ColorContentItem> _ColorItems;
        System.Windows.Media.ImageSource _ImageThumbnail;
        bool _DisposedValue;

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool HasContent
        {
            get { return _HasContent; }
            set
            {
                _HasContent = value;
                OnPropertyChanged("HasContent");
            }
        }

        public string Title
        {
            get { return _Title; }
            set 
            {
                _Title = value;
                OnPropertyChanged("Title");
            }
        }

        public string ContentText
        {
            get { return _ContentText; }
            set 
            {
                _ContentText = value;
                OnPropertyChanged("ContentText");
            }
        }

        public ObservableCollection<ColorContentItem> ColorItems
        {
            get { return _ColorItems; }
            set 
            {
                _ColorItems = value;
                OnPropertyChanged("ColorItems");
            }
        }
        public System.Windows.Media.ImageSource ImageThumbnail
        {
            get { return _ImageThumbnail; }
            set
            {
                _ImageThumbnail = value;
                OnPropertyChanged("ImageThumbnail");
            }
        }

        public SettingPresetItem()
        {
            _ColorItems = new ObservableCollection<ColorContentItem>();
        }

        /// <summary>
        /// On the first call with disposing true, this method sets Title and ContentText to null
        /// and disposes each color item. It then clears ColorItems and sets it to null. Those
        /// setters raise PropertyChanged for Title, ContentText and ColorItems, so bound views are
        /// notified during disposal. HasContent and ImageThumbnail are left unchanged. Later calls
        /// do nothing because _DisposedValue is already true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    Title = null;
                    ContentText = null;
                    if (ColorItems != null)
                    {
                        foreach(var item in ColorItems)
                        {
                            item.Dispose();
                        }
                        ColorItems.Clear();
                        ColorItems = null;
                    }
                }

                _DisposedValue = true;
            }
        }

        #region IDisposable メンバー

        /// <summary>
        /// Always passes true, so managed color items are released whenever a caller disposes this
        /// object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        #endregion
    }
}
