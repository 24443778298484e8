using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DraroDex.Plugins.OSS.Domain.Request.Models;

namespace DraroDex.Plugins.OSS.EventMonitorPlugin.ViewModels.AlarmItem
{
    /// <summary>
    /// Alarm row for a vehicle event. It holds match tooltips, cameras, vehicle type and colour,
    /// and the detected vehicle's thumbnail box.
    /// </summary>
    public class VehicleAlarmEventItem : AlarmEventItem
    {
        private ObservableCollection<DetailVehicleMatchingItem> _ItemContentTooltips;
        private bool _IsShowTooltip;
        private bool _DisposedValue;

        /// <summary>
        /// Replacing the whole collection raises a notice. Adding or removing items is reported by
        /// the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<DetailVehicleMatchingItem> ItemContentTooltips
        {
            get
            {
                return _ItemContentTooltips;
            }
            set
            {
                _ItemContentTooltips = value;
                OnPropertyChanged("ItemContentTooltips");
            }
        }
        public bool IsShowTooltip
        {
            get
            {
                return _IsShowTooltip;
            }
            set
            {
                _IsShowTooltip = value;
                OnPropertyChanged("IsShowTooltip");
            }
        }

        /// <summary>
        /// Cameras, the list name, the thumbnail key and the vehicle fields are plain
        /// auto-properties that raise no change notice. Set them before the row is bound.
        /// </summary>
        public List<CameraSectionItem> Cameras { get; set; }
        public string MatchingListName { get; set; }

        /// <summary>
        /// The vehicle thumbnail
        /// </summary>
        public string Thumbnailkey { get; set; }
        public string VehicleType { get; set; }
        public string VehicleColor { get; set; }
        public string Diretion { get; set; }
        public string Other { get; set; }
        public string DayNight { get; set; }

        public VehicleDetectThumbnail VehicleImage { get; set; }

        /// <summary>
        /// Only the flag is set. The tooltips, cameras and thumbnail keep their references, so a
        /// caller that wants them released must do it itself.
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
            Dispose(true);
        }
    }

    /// <summary>
    /// Position and size of the detected vehicle inside the image named by ImageId. All four values
    /// are strings, so parse them before any arithmetic.
    /// </summary>
    public class VehicleDetectThumbnail : IDisposable
    {
        /// <summary>
        /// ImageID detected
        /// Gets or sets the Alert the image identifier.
        /// </summary>
        /// <value>The Alert the image identifier.</value>
        public string ImageId { get; set; }

        /// <summary>
        /// The thumbnail
        /// </summary>
        public string ThumbnailKey { get; set; }

        /// <summary>
        /// Gets or sets the vehicle coordinate x.
        /// </summary>
        /// <value>The vehicle coordinate x.</value>
        public string VehicleCoordinateX { get; set; }

        /// <summary>
        /// Gets or sets the vehicle coordinate y.
        /// </summary>
        /// <value>The vehicle coordinate y.</value>
        public string VehicleCoordinateY { get; set; }

        /// <summary>
        /// Gets or sets the width of the vehicle.
        /// </summary>
        /// <value>The width of the vehicle.</value>
        public string VehicleWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the vehicle.
        /// </summary>
        /// <value>The height of the vehicle.</value>
        public string VehicleHeight { get; set; }
        private bool _DisposedValue;

        /// <summary>
        /// Only marks the object as disposed; the string properties keep their values.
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
            Dispose(true);
        }
    }
}
