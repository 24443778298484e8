/*
 * Serializable view model for one server node in the camera search, holding its name, ID,
 * connection and expanded state, type and an observable list of its cameras. Its three-state check
 * value is forwarded to subscribers by server name, unless AllowSelectServerItem is cleared, which
 * lets the checkbox be set without raising that event.
 */
using System;
using System.Collections.ObjectModel;
using static DraroDex.Plugins.OSS.Common.Constants;

namespace DraroDex.Plugins.OSS.ViewModels.CameraSearch
{
    [Serializable]
    public class ServerViewModel : ViewModelBase
    {
        /// <summary>
        /// The event's backing field is not serialized, so handlers are not written out with the
        /// server.
        /// </summary>
        [field: NonSerialized]
        public event OnHandleSelectCameraItemByServerEventHandler OnHandleSelectCameraItemByServer;
        public delegate void OnHandleSelectCameraItemByServerEventHandler(string serverName, bool status);
        private string _ServerName;
        public string ServerName
        {
            get
            {
                return _ServerName;
            }
            set
            {
                _ServerName = value;
                OnPropertyChanged("ServerName");
            }
        }
        private string _ServerId;
        public string ServerId
        {
            get
            {
                return _ServerId;
            }
            set
            {
                _ServerId = value;
                OnPropertyChanged("ServerId");
            }
        }

        private bool _IsConnected;
        public bool IsConnected
        {
            get
            {
                return _IsConnected;
            }
            set
            {
                _IsConnected = value;
                OnPropertyChanged("IsConnected");
            }
        }

        private bool _IsExpanded;
        public bool IsExpanded
        {
            get
            {
                return _IsExpanded;
            }
            set
            {
                _IsExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        private ObservableCollection<CameraViewModel> _CameraInfo;
        public ObservableCollection<CameraViewModel> CameraInfo
        {
            get
            {
                return _CameraInfo;
            }
            set
            {
                _CameraInfo = value;
                OnPropertyChanged("CameraInfo");
            }
        }

        private bool? _IsServerChecked;
        public bool? IsServerChecked
        {
            get
            {
                return _IsServerChecked;
            }
            set
            {
                _IsServerChecked = value;
                // The event fires before PropertyChanged. Assigning null while
                // AllowSelectServerItem is true throws InvalidOperationException, because .Value
                // is read on an empty nullable; with the flag false, null is stored and only
                // PropertyChanged is raised.
                if (AllowSelectServerItem)
                {
                    OnHandleSelectCameraItemByServer?.Invoke(_ServerName, _IsServerChecked.Value);
                }
                OnPropertyChanged("IsServerChecked");
            }
        }

        public ServerType ServerType { get; set; }
        /// <summary>
        /// Defaults to true, so a new server forwards checkbox changes until this is cleared.
        /// </summary>
        public bool AllowSelectServerItem { get; set; } = true;

        public ServerViewModel()
        {
            // Writing the backing field directly gives a new server an empty camera list without
            // raising PropertyChanged.
            if (_CameraInfo == null)
            {
                _CameraInfo = new ObservableCollection<CameraViewModel>();
            }
        }
    }

}
