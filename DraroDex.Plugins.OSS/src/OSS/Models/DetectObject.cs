/*
 * Holds one detected object for a WPF view: its image, selection and icon flags, and the face and
 * upper-body regions and scores, stored as strings. Only the properties with backing fields raise
 * PropertyChanged when they are set. The auto-properties change without notice, so a bound view
 * sees only the values they held when it was bound. Dispose clears the image, the border colour
 * and the face data one time, and a flag guards against a second run.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace DraroDex.Plugins.OSS.Models
{
    public class DetectObject : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged and does nothing when no one has subscribed. CallerMemberName
        /// would supply the caller's name, but the setters here pass nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Counterpart of OnPropertyChanged for the PropertyChanging event, and likewise a no-op
        /// with no subscribers.
        /// </summary>
        protected void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        private bool _IsSelected;
        /// <summary>
        /// Like the other notifying setters, this one raises PropertyChanged on every assignment,
        /// even when the value is unchanged, so listeners can get repeated notifications.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        private ImageSource _FaceImage = null;
        public ImageSource FaceImage
        {
            get
            {
                return _FaceImage;
            }
            set
            {
                _FaceImage = value;
                OnPropertyChanged(nameof(FaceImage));
            }
        }

        private string _BorderBackgroudColor;
        public string BorderBackgroudColor
        {
            get
            {
                return _BorderBackgroudColor;
            }
            set
            {
                _BorderBackgroudColor = value;
                OnPropertyChanged(nameof(BorderBackgroudColor));
            }
        }

        private bool _IsPlusIcon = false;
        public bool IsPlusIcon
        {
            get
            {
                return _IsPlusIcon;
            }
            set
            {
                _IsPlusIcon = value; OnPropertyChanged(nameof(IsPlusIcon));
            }
        }

        private bool _IsEmptyIcon = false;
        public bool IsEmptyIcon
        {
            get
            {
                return _IsEmptyIcon;
            }
            set
            {
                _IsEmptyIcon = value; OnPropertyChanged(nameof(IsEmptyIcon));
            }
        }

            private bool _IsDetectFaceItem = false;
        public bool IsDetectFaceItem
        {
            get
            {
                return _IsDetectFaceItem;
            }
            set
            {
                _IsDetectFaceItem = value;
                OnPropertyChanged(nameof(IsDetectFaceItem));
            }
        }

        private bool _IsShowDeleteFaceMenuItem = false;
        /// <summary>
        /// The public name IsShowDetleteFaceMenuItem differs from its backing field. The setter
        /// raises nameof of the property itself, so bindings that use this spelling still update.
        /// </summary>
        public bool IsShowDetleteFaceMenuItem
        {
            get
            {
                return _IsShowDeleteFaceMenuItem;
            }
            set
            {
                _IsShowDeleteFaceMenuItem = value;
                OnPropertyChanged(nameof(IsShowDetleteFaceMenuItem));
            }
        }
        /// <summary>
        /// From here down the members are auto-properties with no change notification, so
        /// reassigning them after binding does not refresh the view.
        /// </summary>
        public bool IsRepresentiveImage { get; set; }
        public bool IsRegisteredFaceItem { get; set; }
        public string ImageId { get; set; } = null;
        public string Base64DetectFaceItem { get; set; } = null;
        /// <summary>
        /// Face and upper-body geometry and the scores are strings, so callers must parse them
        /// before doing arithmetic. The face fields start as null.
        /// </summary>
        public string FaceCoordinateX { get; set; } = null;
        public string FaceCoordinateY { get; set; } = null;
        public string FaceWidth { get; set; } = null;
        public string FaceHeight { get; set; } = null;
        public string PhotoSimilarity { get; set; }
        public string Score { get; set; }
        public string UpshotScore { get; set; } = null;
        public string Upperbody1CoordinateX { get; set; }
        public string Upperbody1CoordinateY { get; set; }
        public string Upperbody1Width { get; set; }
        public string Upperbody1Height { get; set; }
        /// <summary>
        /// Unlike the geometry strings, these are doubles and default to 0.
        /// </summary>
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        #region "IDisposable Support"


        /// <summary>
        /// Set after the first Dispose(bool) call so that later calls do nothing.
        /// </summary>
        private bool _Disposed = false;

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                // Clearing happens only on the Dispose() path. FaceImage and BorderBackgroudColor
                // are reset through their setters, so bound views get PropertyChanged and see
                // null.
                if (disposing)
                {
                    FaceImage = null;
                    BorderBackgroudColor = null;
                    ImageId = null;
                    Base64DetectFaceItem = null;
                    FaceCoordinateX = null;
                    FaceCoordinateY = null;
                    FaceWidth = null;
                    FaceHeight = null;
                }
                _Disposed = true;
            }
        }

        /// <summary>
        /// Always passes true, so the image, the colour and the face strings are released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion "IDisposable Support"



    }
}
