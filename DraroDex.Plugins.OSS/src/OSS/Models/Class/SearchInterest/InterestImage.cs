/*
 * Bindable state for one camera in an area-of-interest search: its id, a snapshot, the canvas it
 * is drawn on, the drawn areas, the capture ratio mode and a check value. Each of these raises a
 * change notice when set through its property, so a bound view refreshes; DragAreaActiveCell and
 * CameraName are plain auto-properties and raise none.
 */
using DraroDex.Plugins.OSS.ViewModels;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.Models.Class.SearchInterest
{
    public class InterestImage : ViewModelBase, IDisposable
    {
        private Canvas _CanvasImage;
        private string _CameraID;
        private BitmapSource _Snapshot;
        /// <summary>
        /// Starts as an empty list so Areas is not null on a new instance; adding areas inside the
        /// list raises no notice, only replacing the list does.
        /// </summary>
        private List<DrawArea> _Areas = new List<DrawArea>();
        private ImageCaptureMode _RatiosType;
        /// <summary>
        /// bool? can hold null as well as true and false, as a three-state check box binding needs;
        /// it starts false.
        /// </summary>
        private bool? _IsChecked = false;

        public Canvas CanvasImage
        {
            get => _CanvasImage;
            set
            {
                _CanvasImage = value;
                OnPropertyChanged(nameof(CanvasImage));
            }
        }

        public string CameraID
        {
            get => _CameraID;
            set
            {
                _CameraID = value;
                OnPropertyChanged(nameof(CameraID));
            }
        }
        public BitmapSource Snapshot
        {
            get { return _Snapshot; }
            set
            {
                _Snapshot = value;
                OnPropertyChanged(nameof(Snapshot));
            }
        }
        public List<DrawArea> Areas
        {
            get => _Areas;
            set
            {
                _Areas = value;
                OnPropertyChanged(nameof(Areas));
            }
        }

        public ImageCaptureMode RatiosType
        {
            get => _RatiosType;
            set
            {
                _RatiosType = value;
                OnPropertyChanged(nameof(RatiosType));
            }
        }

        /// <summary>
        /// Plain auto-property, so changing it raises no change notice.
        /// </summary>
        public string DragAreaActiveCell { get; set; }

        /// <summary>True while the camera is chosen in the search; its areas then narrow the search.</summary>
        public bool? IsChecked
        {
            get => _IsChecked;
            set
            {
                _IsChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        /// <summary>The camera's name as the camera list shows it.</summary>
        public string CameraName { get; set; }
    }
}
