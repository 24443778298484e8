/*
 * Holds the face thumbnail used for a relation search, together with its Base64 copy, the face box
 * coordinates as strings and an IsSearchByImage flag. The constructor and Resetconfig put in the
 * same defaults: a placeholder face icon, no Base64 data and empty coordinates. Only the image and
 * IsSearchByImage raise PropertyChanged.
 */
using DraroDex.Plugins.OSS.Common;
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Models.Class;
using DraroDex.Plugins.OSS.Properties;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureParam
{
    public class FaceRelationThumbnailItem : IDisposable, INotifyPropertyChanged
    {

        private BitmapImage _RelationThumbnaiItem;


        /// <summary>
        /// The image and the coordinates are excluded from JSON, so a serialized item keeps only
        /// the Base64 text and the IsSearchByImage flag.
        /// </summary>
        [JsonIgnore]
        public BitmapImage RelationThumbnaiItem
        {
            get => _RelationThumbnaiItem;
            set
            {
                _RelationThumbnaiItem = value;
                OnPropertyChanged();
            }
        }

        public string Base64RelationThumbnaiItem { get; set; }

        [JsonIgnore]
        public string FaceCoordinateX { get; set; }

        [JsonIgnore]
        public string FaceCoordinateY { get; set; }

        [JsonIgnore]
        public string FaceWidth { get; set; }

        [JsonIgnore]
        public string FaceHeight { get; set; }
        private bool _IsSearchByImage;
        public bool IsSearchByImage
        {
            get => _IsSearchByImage; set
            {
                _IsSearchByImage = value;
                OnPropertyChanged();
            }
        }

        public FaceRelationThumbnailItem()
        {
            RelationThumbnaiItem = BaseViewModel.BitmapToImageSource(DraroDex.Plugins.OSS.Properties.Resources.FaceIcon);
            Base64RelationThumbnaiItem = null;
            FaceCoordinateX = string.Empty;
            FaceCoordinateY = string.Empty;
            FaceWidth = string.Empty;
            FaceHeight = string.Empty;
        }

        /// <summary>
        /// Restores the constructor defaults but leaves IsSearchByImage as it is. Because
        /// RelationThumbnaiItem is set through its property, bound views see the placeholder again.
        /// </summary>
        public void Resetconfig()
        {
            RelationThumbnaiItem = BaseViewModel.BitmapToImageSource(DraroDex.Plugins.OSS.Properties.Resources.FaceIcon);
            Base64RelationThumbnaiItem = null;
            FaceCoordinateX = string.Empty;
            FaceCoordinateY = string.Empty;
            FaceWidth = string.Empty;
            FaceHeight = string.Empty;
        }
        #region Dispose

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        private bool _DisposedValue = false;

        /// <summary>
        /// The first call with disposing true clears every field. Nulling RelationThumbnaiItem
        /// raises PropertyChanged, so bindings drop the image. Later calls do nothing once
        /// _DisposedValue is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {
                    Base64RelationThumbnaiItem = null;
                    RelationThumbnaiItem = null;
                    FaceCoordinateX = null;
                    FaceCoordinateY = null;
                    FaceWidth = null;
                    FaceHeight = null;

                }
            }
            _DisposedValue = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

    }

}
