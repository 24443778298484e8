/*
 * Keeps a vehicle-relation thumbnail and the first vehicle's box as a bindable object with its own
 * change notification and disposal. The constructor and Resetconfig set the same starting state:
 * the car_sedan resource image passed through BaseViewModel.BitmapToImageSource, no Base64 image,
 * and empty coordinate strings. Of its public properties, Newtonsoft.Json serializes only
 * Base64RelationThumbnaiItem and IsSearchByImage.
 */
using DraroDex.Plugins.OSS.Domain.Models;
using DraroDex.Plugins.OSS.Properties;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media.Imaging;

namespace DraroDex.Plugins.OSS.ViewModels.FeatureParam
{
    public class VehicleRelationThumbnailItem : IDisposable, INotifyPropertyChanged
    {
        private BitmapImage _RelationThumbnaiItem;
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

        /// <summary>
        /// The BitmapImage is excluded from JSON, and nothing here keeps it in step with the Base64
        /// string, so each must be set separately.
        /// </summary>
        [JsonIgnore]
        public BitmapImage RelationThumbnaiItem
        {
            get { return _RelationThumbnaiItem; }
            set
            {
                _RelationThumbnaiItem = value;
                OnPropertyChanged(nameof(RelationThumbnaiItem));
            }
        }

        /// <summary>
        /// An auto-property, so assigning it raises no PropertyChanged. It is null after
        /// construction, after Resetconfig and after Dispose.
        /// </summary>
        public string Base64RelationThumbnaiItem { get; set; }

        [JsonIgnore]
        public string Vehicle1CoordinateX { get; set; }

        [JsonIgnore]
        public string Vehicle1CoordinateY { get; set; }

        [JsonIgnore]
        public string Vehicle1Width { get; set; }

        [JsonIgnore]
        public string Vehicle1Height { get; set; }

        /// <summary>
        /// Starts false. Neither Resetconfig nor Dispose touches it, so a reset keeps the current
        /// search mode.
        /// </summary>
        private bool _IsSearchByImage = false;
        public bool IsSearchByImage
        {
            get { return _IsSearchByImage; }
            set
            {
                _IsSearchByImage = value;
                OnPropertyChanged(nameof(IsSearchByImage));
            }
        }


        public VehicleRelationThumbnailItem()
        {
            RelationThumbnaiItem = BaseViewModel.BitmapToImageSource(Properties.Resources.car_sedan);
            Base64RelationThumbnaiItem = null;
            Vehicle1CoordinateX = string.Empty;
            Vehicle1CoordinateY = string.Empty;
            Vehicle1Width = string.Empty;
            Vehicle1Height = string.Empty;
        }

        /// <summary>
        /// Returns the item to its constructed state and calls BitmapToImageSource again each time.
        /// Only the image setter notifies bound views. The Base64 and coordinate fields change
        /// silently.
        /// </summary>
        public void Resetconfig()
        {
            RelationThumbnaiItem = BaseViewModel.BitmapToImageSource(Resources.car_sedan);
            Base64RelationThumbnaiItem = null;
            Vehicle1CoordinateX = string.Empty;
            Vehicle1CoordinateY = string.Empty;
            Vehicle1Width = string.Empty;
            Vehicle1Height = string.Empty;
        }

        #region IDisposable Support

        private bool _DisposedValue;
        /// <summary>
        /// The flag makes repeated calls do nothing. References are released only when disposing is
        /// true, as Dispose() passes. Nulling RelationThumbnaiItem goes through its setter, so
        /// listeners see a final PropertyChanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_DisposedValue)
            {
                if (disposing)
                {

                    Base64RelationThumbnaiItem = null;
                    RelationThumbnaiItem = null;
                    Vehicle1CoordinateX = null;
                    Vehicle1CoordinateY = null;
                    Vehicle1Width = null;
                    Vehicle1Height = null;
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
