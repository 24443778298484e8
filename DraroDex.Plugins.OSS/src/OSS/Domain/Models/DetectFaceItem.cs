/*
 * Represents one face tile in a face list for WPF binding. The image, border colour, selection
 * flag and icon flags raise PropertyChanged with their property names. The image id, base64 data
 * and face box strings are plain auto-properties with no notification. Dispose(true) clears the
 * image, the colour and the text fields once; later calls do nothing.
 */
using System.ComponentModel;
using System.Windows.Media;
using DraroDex.Plugins.OSS.Common.Utitlity;

namespace DraroDex.Plugins.OSS.Domain.Models
{
    public class DetectFaceItem : INotifyPropertyChanged, System.IDisposable
    {
        #region
        private bool _IsSelected;
        private ImageSource _FaceImage;
        private string _BorderBackgroudColor;
        private bool _IsPlusIcon;
        private bool _IsEmptyIcon;
        private bool _IsDetectFaceItem;
        private bool _IsShowDeleteFaceMenuItem;
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Callers pass the property name as a literal. It must match the public property name
        /// exactly, or bindings will not refresh.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsSelected
        {
            get { return _IsSelected; }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public ImageSource FaceImage
        {
            get { return _FaceImage; }
            set
            {
                _FaceImage = value;
                OnPropertyChanged("FaceImage");
            }
        }

        public string BorderBackgroudColor
        {
            get { return _BorderBackgroudColor; }
            set
            {
                _BorderBackgroudColor = value;
                OnPropertyChanged("BorderBackgroudColor");
            }
        }

        public bool IsPlusIcon
        {
            get { return _IsPlusIcon; }
            set
            {
                _IsPlusIcon = value;
                OnPropertyChanged("IsPlusIcon");
            }
        }

        public bool IsEmptyIcon
        {
            get { return _IsEmptyIcon; }
            set
            {
                _IsEmptyIcon = value;
                OnPropertyChanged("IsEmptyIcon");
            }
        }

        public bool IsDetectFaceItem
        {
            get { return _IsDetectFaceItem; }
            set
            {
                _IsDetectFaceItem = value;
                OnPropertyChanged("IsDetectFaceItem");
            }
        }

        /// <summary>
        /// The name raised here is this property's own name, not the backing field's name, because
        /// bindings listen for the property name.
        /// </summary>
        public bool IsShowDetleteFaceMenuItem
        {
            get { return _IsShowDeleteFaceMenuItem; }
            set
            {
                _IsShowDeleteFaceMenuItem = value;
                OnPropertyChanged("IsShowDetleteFaceMenuItem");
            }
        }

        /// <summary>
        /// These plain properties raise no PropertyChanged, so a view bound to them does not update
        /// if they change after binding.
        /// </summary>
        public bool IsRepresentiveImage { get; set; }
        public bool IsRegisteredFaceItem { get; set; }
        public string ImageId { get; set; }
        public string Base64DetectFaceItem { get; set; }
        /// <summary>
        /// The face box is kept as strings, so any arithmetic on it needs parsing first.
        /// </summary>
        public string FaceCoordinateX { get; set; }
        public string FaceCoordinateY { get; set; }
        public string FaceWidth { get; set; }
        public string FaceHeight { get; set; }

        private bool _Disposed = false;

        /// <summary>
        /// FaceImage and BorderBackgroudColor are cleared through their properties, so
        /// PropertyChanged is raised and bindings see null. The boolean flags keep their values.
        /// With disposing false, only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
                if (disposing)
                {
                    this.FaceImage = null;
                    this.BorderBackgroudColor = null;
                    this.ImageId = null;
                    this.Base64DetectFaceItem = null;
                    this.FaceCoordinateX = null;
                    this.FaceCoordinateY = null;
                    this.FaceWidth = null;
                    this.FaceHeight = null;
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
