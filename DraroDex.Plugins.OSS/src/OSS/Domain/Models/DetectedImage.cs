/*
 * Holds one detected image for display. Only DetectedImageSource raises PropertyChanged. The image
 * type, the base64 data and the two sets of box values (XMin/YMin/Width/Height and the Coordinate
 * ones) raise nothing, so they must be set before binding for a view to show them.
 */
using System.Windows.Media;
using System.ComponentModel;
using DraroDex.Plugins.OSS.Common.Utitlity;
using DraroDex.Plugins.OSS.Common;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class DetectedImage : INotifyPropertyChanged, System.IDisposable
    {
        private ImageSource _DetectedImageSource;
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public ImageSource DetectedImageSource
        {
            get { return _DetectedImageSource; }
            set
            {
                _DetectedImageSource = value;
                OnPropertyChanged("DetectedImageSource");
            }
        }

        public Constants.SystemType ImageType { get; set; }
        public string Base64Image { get; set; }     
        public double XMin { get; set; }
        public double YMin { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public double CoordinateX { get; set; }
        public double CoordinateY { get; set; }
        public double CoordinateWidth { get; set; }
        public double CoordinateHeight { get; set; }

        private bool _Disposed = false;

        /// <summary>
        /// Clears the bound image, which raises PropertyChanged so bindings see null, and clears
        /// the base64 text. The numeric box values keep their values. Repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
                if (disposing)
                {
                    this.DetectedImageSource = null;
                    this.Base64Image = null;
                }

                this._Disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
